/*
 * Runs the drive admin pages end to end. Here, picking pictures only lists them, and an explicit
 * Upload click sends them, with a limit of ten files. The test reads the saved record back to
 * match the listed URLs against the success message. The delete, missing-record and failed-request
 * cases are run by inherited helpers.
 */
namespace CYDAREL.Admin.Tests;

public class DriveTests : PageTest
{
    private static object Drive(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 120.0, Interface = "NVMe", Reading_speed = "7000", Volume = "2TB",
        Description = "Quick", ImageUrls = new[] { "https://localhost:7010/api/Images/d.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("drives", Drive("990 Pro", "Samsung"));
        await Seed("drives", Drive("SN850X", "WD"));
        Open("/drives");
        WaitForText("SN850X");

        // samSUNG matches the brand Samsung case-insensitively, so SN850X by WD disappears.
        Search("samSUNG");
        WaitForNoText("SN850X");
        Assert.Single(Rows());

        ClickCell("990 Pro");
        WaitForText("Interface: NVMe");
        WaitForText("Volume: 2TB");
        WaitForText("https://localhost:7010/api/Images/d.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/drives");
        Click("Create");
        WaitForUri("/drives/add");
        WaitForText("Add new Drive");

        Fill("Name", "990 Pro");
        Fill("Brand name", "Samsung");
        Pick(2);
        // The picked file names are listed before anything is sent.
        WaitForText("picture2.png");
        Click("Upload");
        // The success line starts with the image URL base that the upload returns.
        WaitForText("Upload successful: https://localhost:7010/api/Images/");
        Click("Save");

        WaitForText("Drives saved successfully!");
        WaitForUri("/drives");
        ClickCell("990 Pro");
        var pictures = (await Stored("drives", 1))!["ImageUrls"]!.AsArray();
        Assert.Equal(2, pictures.Count);
        WaitForText((string)pictures[1]!);
        // Both returned URLs appear in stored order, joined by a comma and a space.
        Assert.Contains($"Upload successful: {pictures[0]}, {pictures[1]}", AppView.Markup);
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("drives", Drive("990 Pro", "Samsung"));
        Open("/drives");
        WaitForText("990 Pro");

        ClickAction("990 Pro", 0);
        WaitForUri($"/drives/edit/{id}");
        AppView.WaitForAssertion(() => Assert.Equal("2TB", Field("Volume").GetAttribute("value")));
        Fill("Volume", "4TB");
        Click("Save");

        WaitForText("Drives updated successfully!");
        WaitForUri("/drives");
        ClickCell("990 Pro");
        WaitForText("Volume: 4TB");
        // Editing without picking files keeps the single seeded picture.
        Assert.Single((await Stored("drives", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("drives", "/drives", Drive("990 Pro", "Samsung"), "990 Pro",
        "Drives deleted successfully!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("drives", "/drives", Drive("990 Pro", "Samsung"), "990 Pro",
        "Drives not found!", "/drives/edit", "Drives not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("drives", "/drives", Drive("990 Pro", "Samsung"), "990 Pro",
        "Something went wrong!", "/drives/edit");

    [Fact]
    public void RefusedPictures()
    {
        Open("/drives/add");
        // Eleven files exceed the limit of ten.
        Pick(11);
        WaitForText("Error: Attempting to upload 11 files, but only 10 are allowed!");
        // 30 * 1024 * 1024 = 31,457,280 bytes. A file named small.png is still listed, but Upload
        // must fail in the page.
        PickOversize(30 * 1024 * 1024);
        WaitForText("small.png");
        Click("Upload");
        WaitForText("Error during file upload: ");
        // The failure must happen before any upload request is recorded.
        Assert.DoesNotContain(Requests, r => r.Contains("Upload"));
    }
}
