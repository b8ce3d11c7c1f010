/*
 * Runs the cooler admin pages end to end. On this page, picking pictures starts the upload at
 * once, with a limit of five files. Add and Edit wait for the MultiUpload request before saving,
 * then read the stored record back to check the saved picture URLs. One long test walks the
 * missing-record, refused-picture, unreachable-server and failed-load paths in sequence. Between
 * its steps it changes the shared Intercept hook, so the order of those steps matters.
 */
namespace CYDAREL.Admin.Tests;

public class CoolerTests : PageTest
{
    private static object Cooler(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 99.0, Type = "Tower", Socket = "AM5", Bearing_type = "Fluid",
        Description = "Cool", ImageUrls = new[] { "https://localhost:7010/api/Images/c.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("cooler", Cooler("NH-D15", "Noctua"));
        await Seed("cooler", Cooler("Dark Rock", "be quiet!"));
        Open("/cooler");
        WaitForText("Dark Rock");

        // noc matches only the brand Noctua, leaving one row.
        Search("noc");
        WaitForNoText("Dark Rock");
        Assert.Single(Rows());

        ClickCell("NH-D15");
        WaitForText("Socket: AM5");
        // Unlike the other pages' labels, this one is expected with the underscore kept.
        WaitForText("Bearing_type: Fluid");
        WaitForText("https://localhost:7010/api/Images/c.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/cooler");
        Click("Create");
        WaitForUri("/cooler/add");

        Fill("Name", "NH-D15");
        Fill("Brand name", "Noctua");
        Fill("Socket", "AM5");
        Pick(2);
        // No Upload button is clicked, so picking two files must send the request by itself.
        // Saving only after it is seen lets the save carry the returned URLs.
        await WaitForRequests("POST /api/Images/MultiUpload");
        Click("Save");

        WaitForText("Cooler added successfully!");
        WaitForUri("/cooler");
        ClickCell("NH-D15");
        WaitForText("Socket: AM5");
        // The record saved by this form is expected to be the first in the collection, so it is
        // read back as id 1.
        var pictures = (await Stored("cooler", 1))!["ImageUrls"]!.AsArray();
        Assert.Equal(2, pictures.Count);
        WaitForText((string)pictures[1]!);
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("cooler", Cooler("NH-D15", "Noctua"));
        Open("/cooler");
        WaitForText("NH-D15");

        ClickAction("NH-D15", 0);
        WaitForUri($"/cooler/edit/{id}");
        WaitForText("Edit this Cooler");
        AppView.WaitForAssertion(() => Assert.Equal("Tower", Field("Type").GetAttribute("value")));
        Fill("Socket", "LGA1700");
        Click("Save");

        WaitForText("Cooler updated successfully!");
        WaitForUri("/cooler");
        ClickCell("NH-D15");
        WaitForText("Socket: LGA1700");
        // A save that picked no new files must keep the seeded picture URL.
        WaitForText("https://localhost:7010/api/Images/c.png");

        ClickAction("NH-D15", 0);
        AppView.WaitForAssertion(() => Assert.Equal("LGA1700", Field("Socket").GetAttribute("value")));
        Pick(1);
        await WaitForRequests("POST /api/Images/MultiUpload");
        Click("Save");
        // Waits for the second PUT of this test, which is the save after picking one file.
        await WaitForRequests("PUT /api/Cooler", 2);
        var pictures = (await Stored("cooler", id))!["ImageUrls"]!.AsArray();
        // Picking one file must have replaced the stored list with a single URL, and fetching that
        // URL must return exactly these bytes.
        Assert.Equal([137, 80, 78, 71, 1], await Http.GetByteArrayAsync((string)Assert.Single(pictures)!));
    }

    [Fact]
    public Task Delete() => DeleteThroughList("cooler", "/cooler", Cooler("NH-D15", "Noctua"), "NH-D15",
        "Cooler deleted successfully!");

    [Fact]
    public async Task RecordGoneRefusedPicturesAndFailedLoad()
    {
        await GoneRecord("cooler", "/cooler", Cooler("NH-D15", "Noctua"), "NH-D15",
            "Cooler not found!", "/cooler/edit", "Failed to update cooler. Status code: NotFound");

        // Six files exceed the limit of five and are refused with a message.
        Pick(6);
        WaitForText("Error: Attempting to upload 6 files, but only 5 are allowed!");
        // 5 * 1024 * 1024 = 5,242,880 bytes. The message names the file large.png.
        PickOversize(5 * 1024 * 1024);
        WaitForText("Failed to upload file: large.png - ");
        Unreachable();
        Pick(1);
        WaitForText("Error: Failed to fetch");
        // After Unreachable, saving is expected to report a server problem.
        ClickFor("Save", "Some problem with the server");
        Nav.NavigateTo("/cooler/add");
        Pick(6);
        // On the add page the same three errors are read from the ul.text-danger list.
        AppView.WaitForAssertion(() => Assert.Contains("Error: Attempting to upload 6 files", AppView.Find("ul.text-danger").TextContent));
        PickOversize(5 * 1024 * 1024);
        AppView.WaitForAssertion(() => Assert.Contains("Failed to upload file: large.png - ", AppView.Find("ul.text-danger").TextContent));
        Pick(1);
        AppView.WaitForAssertion(() => Assert.Contains("Error: Failed to fetch", AppView.Find("ul.text-danger").TextContent));
        // No recorded request may name an upload endpoint, so every refused or failed pick in this
        // test must stop before reaching the server.
        Assert.DoesNotContain(Requests, r => r.Contains("Upload"));

        Intercept = null;
        // Record 99 is expected not to exist, so the page reports the NotFound status of the load
        // and returns to the list.
        Nav.NavigateTo("/cooler/edit/99");
        WaitForText("Failed to load cooler. Status code: NotFound");
        WaitForUri("/cooler");
        // Throws a network-style exception for any path ending in /98. The edit page must turn it
        // into the server-problem message and go back to the list.
        Intercept = request => request.RequestUri!.AbsolutePath.EndsWith("/98") ? throw new HttpRequestException("Failed to fetch") : null;
        Nav.NavigateTo("/cooler/edit/98");
        WaitForText("Some problem with the server");
        WaitForUri("/cooler");
    }

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("cooler", "/cooler", Cooler("NH-D15", "Noctua"), "NH-D15",
        "Something went wrong!", "/cooler/add");
}
