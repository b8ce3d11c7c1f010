/*
 * Runs the headphone admin pages end to end. Pictures are uploaded with an explicit Upload click,
 * with a limit of ten files. Details labels are field names with the underscores shown as spaces.
 * The delete, missing-record and failed-request cases are run by inherited helpers.
 */
namespace CYDAREL.Admin.Tests;

public class HeadphonesTests : PageTest
{
    private static object Headphones(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 129.0, Headphone_type = "Over-ear", Sound_card = "USB", Backlight = "RGB",
        Description = "Loud", ImageUrls = new[] { "https://localhost:7010/api/Images/h.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("headphones", Headphones("Cloud II", "HyperX"));
        await Seed("headphones", Headphones("Arctis 7", "SteelSeries"));
        Open("/headphones");
        WaitForText("SteelSeries");

        // hyper matches the brand HyperX only.
        Search("hyper");
        WaitForNoText("SteelSeries");
        Assert.Single(Rows());

        ClickCell("Cloud II");
        // Headphone_type is expected to be shown as Headphone type, and likewise for the next two
        // fields.
        WaitForText("Headphone type: Over-ear");
        WaitForText("Sound card: USB");
        WaitForText("Backlight: RGB");
        WaitForText("https://localhost:7010/api/Images/h.png");
        WaitForText("Loud");
    }

    [Fact]
    public async Task Add()
    {
        Open("/headphones");
        Click("Create");
        WaitForUri("/headphones/add");

        Fill("Name", "Cloud II");
        Fill("Brand name", "HyperX");
        // The form field is addressed as Sound_card, while the details view shows Sound card.
        Fill("Sound_card", "USB");
        Pick(2);
        WaitForText("picture2.png");
        Click("Upload");
        WaitForText("Upload successful: https://localhost:7010/api/Images/");
        Click("Save");

        WaitForText("Headphones saved successfully!");
        WaitForUri("/headphones");
        ClickCell("Cloud II");
        WaitForText("Sound card: USB");
        var pictures = (await Stored("headphones", 1))!["ImageUrls"]!.AsArray();
        WaitForText((string)pictures[1]!);
        // Both stored URLs are listed in order, joined by a comma and a space.
        Assert.Contains($"Upload successful: {pictures[0]}, {pictures[1]}", AppView.Markup);
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("headphones", Headphones("Cloud II", "HyperX"));
        Open("/headphones");
        WaitForText("Cloud II");

        ClickAction("Cloud II", 0);
        WaitForUri($"/headphones/edit/{id}");
        AppView.WaitForAssertion(() => Assert.Equal("Over-ear", Field("Headphone_type").GetAttribute("value")));
        // Weight is not in the seeded record, so the edit adds a new field that must then appear
        // in the details.
        Fill("Weight", "300g");
        Click("Save");

        WaitForText("Headphones updated successfully!");
        WaitForUri("/headphones");
        ClickCell("Cloud II");
        WaitForText("Weight: 300g");
        // The picture list must still hold the one seeded URL.
        Assert.Single((await Stored("headphones", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("headphones", "/headphones", Headphones("Cloud II", "HyperX"), "Cloud II",
        "Headphones deleted successfully!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("headphones", "/headphones", Headphones("Cloud II", "HyperX"), "Cloud II",
        "Headphones not found!", "/headphones/edit", "Headphones not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("headphones", "/headphones", Headphones("Cloud II", "HyperX"), "Cloud II",
        "Something went wrong!", "/headphones/edit");

    [Fact]
    public void RefusedPictures()
    {
        Open("/headphones/add");
        // Eleven files exceed the limit of ten.
        Pick(11);
        WaitForText("Error: Attempting to upload 11 files, but only 10 are allowed!");
        // 30 * 1024 * 1024 = 31,457,280 bytes. The listed small.png must still fail on Upload
        // without an upload request being recorded.
        PickOversize(30 * 1024 * 1024);
        WaitForText("small.png");
        Click("Upload");
        WaitForText("Error during file upload: ");
        Assert.DoesNotContain(Requests, r => r.Contains("Upload"));
    }
}
