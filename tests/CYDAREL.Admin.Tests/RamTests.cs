/*
 * Tests the RAM pages, whose list lives at /rams while their records live in the ram API
 * collection. Seed, Stored and the shared jobs therefore take ram, and navigation takes /rams.
 * Besides list, dialog, add, edit and delete, the tests check the add page's picture upload, which
 * sends all picked files in one MultiUpload request.
 */
namespace CYDAREL.Admin.Tests;

public class RamTests : PageTest
{
    private static object Ram(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 89.0, Capacity = "32GB", Memory_frequency = "6000", Technologies = "XMP",
        Timings = "CL30", Backlight = true, Description = "Fast", ImageUrls = new[] { "https://localhost:7010/api/Images/r.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("ram", Ram("Trident Z5", "G.Skill"));
        await Seed("ram", Ram("Vengeance", "Corsair"));
        Open("/rams");
        WaitForText("Corsair");

        Search("trident");
        WaitForNoText("Corsair");
        Assert.Single(Rows());

        ClickCell("Trident Z5");
        WaitForText("Capacity: 32GB");
        WaitForText("Memory Frequency: 6000");
        WaitForText("https://localhost:7010/api/Images/r.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/rams");
        Click("Create");
        WaitForUri("/rams/add");

        Fill("Name", "Trident Z5");
        Fill("Brand name", "G.Skill");
        Toggle("Backlight");
        Pick(2);
        // A single MultiUpload request carries both picked files. Waiting for it lets the page
        // store the URLs before Save.
        await WaitForRequests("POST /api/Images/MultiUpload");
        Click("Save");

        WaitForText("RAM added successfully!");
        WaitForUri("/rams");
        ClickCell("Trident Z5");
        var pictures = (await Stored("ram", 1))!["ImageUrls"]!.AsArray();
        Assert.Equal(2, pictures.Count);
        WaitForText((string)pictures[0]!);
        // The first stored URL serves the first picked file, whose last byte is 1.
        Assert.Equal([137, 80, 78, 71, 1], await Http.GetByteArrayAsync((string)pictures[0]!));
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("ram", Ram("Trident Z5", "G.Skill"));
        Open("/rams");
        WaitForText("Trident Z5");

        ClickAction("Trident Z5", 0);
        WaitForUri($"/rams/edit/{id}");
        // The heading confirms that the edit form is shown, and the Timings value confirms that
        // the record has loaded.
        WaitForText("Edit this RAM");
        AppView.WaitForAssertion(() => Assert.Equal("CL30", Field("Timings").GetAttribute("value")));
        Fill("Capacity", "64GB");
        Click("Save");

        WaitForText("RAM updated successfully!");
        WaitForUri("/rams");
        ClickCell("Trident Z5");
        WaitForText("Capacity: 64GB");
        Assert.Single((await Stored("ram", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("ram", "/rams", Ram("Trident Z5", "G.Skill"), "Trident Z5",
        "RAM successfully deleted!");

    [Fact]
    public async Task RecordGoneAndRefusedPictures()
    {
        await GoneRecord("ram", "/rams", Ram("Trident Z5", "G.Skill"), "Trident Z5",
            "RAM not found!", "/rams/edit", "RAM not found. Please try again!");

        Nav.NavigateTo("/rams/add");
        // Six files exceed the five allowed. The oversize pick that follows fails as well, and
        // neither sends an upload request.
        Pick(6);
        WaitForText("Error: Attempting to upload 6 files, but only 5 are allowed!");
        PickOversize(5 * 1024 * 1024);
        WaitForText("Failed to upload file: large.png - ");
        // With changes unreachable, the pick shows the thrown message. The throw happens before
        // Recorder enqueues anything, so the assertion below still finds no upload request.
        Unreachable();
        Pick(1);
        WaitForText("Error: Failed to fetch");
        Assert.DoesNotContain(Requests, r => r.Contains("Upload"));
    }

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("ram", "/rams", Ram("Trident Z5", "G.Skill"), "Trident Z5",
        "Some problem with the server", "/rams/edit", "/rams/add");
}
