/*
 * Tests the mouse pad list, details dialog, add, edit and delete pages against the in-process API.
 * Records are seeded into the mousepads collection, and Pad builds each one with a single picture
 * URL.
 */
namespace CYDAREL.Admin.Tests;

public class MousePadTests : PageTest
{
    private static object Pad(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 19.0, Dimensions = "450x400", Material = "Cloth",
        Description = "Soft", ImageUrls = new[] { "https://localhost:7010/api/Images/p.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("mousepads", Pad("Goliathus", "Razer"));
        await Seed("mousepads", Pad("G640", "Logitech"));
        Open("/mousepads");
        WaitForText("G640");

        // A lower-case fragment still matches, so the search ignores case and matches part of the
        // name.
        Search("goli");
        WaitForNoText("G640");
        Assert.Single(Rows());

        ClickCell("Goliathus");
        WaitForText("Material: Cloth");
        WaitForText("Dimensions: 450x400");
        WaitForText("https://localhost:7010/api/Images/p.png");
        WaitForText("Soft");
    }

    [Fact]
    public async Task Add()
    {
        Open("/mousepads");
        Click("Create");
        WaitForUri("/mousepads/add");

        Fill("Name", "Goliathus");
        Fill("Brand name", "Razer");
        Fill("Price", "19.5");
        Fill("Material", "Cloth");
        Click("Save");

        WaitForText("MousePad added successfully!");
        // WaitForUri compares without regard to case, so this matches the list path however its
        // letters are cased.
        WaitForUri("/mousePads");
        WaitForText("Goliathus");
        // The typed text 19.5 must reach the API as the number 19.5, on the first record of a
        // fresh API, id 1.
        Assert.Equal(19.5, (double)(await Stored("mousepads", 1))!["Price"]!);
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("mousepads", Pad("Goliathus", "Razer"));
        Open("/mousepads");
        WaitForText("Goliathus");

        ClickAction("Goliathus", 0);
        WaitForUri($"/mousepads/edit/{id}");
        // Waiting for the seeded Material value means the form has loaded before it is changed.
        AppView.WaitForAssertion(() => Assert.Equal("Cloth", Field("Material").GetAttribute("value")));
        Fill("Material", "Glass");
        Click("Save");

        WaitForText("Mouse pad updated successfully!");
        WaitForUri("/mousepads");
        ClickCell("Goliathus");
        WaitForText("Material: Glass");
        // The record must keep exactly its one seeded picture after the edit.
        Assert.Single((await Stored("mousepads", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("mousepads", "/mousepads", Pad("Goliathus", "Razer"), "Goliathus",
        "Mousepad successfully deleted!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("mousepads", "/mousepads", Pad("Goliathus", "Razer"), "Goliathus",
        "Mousepad not found!", "/mousepads/edit", "Mouse pad not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("mousepads", "/mousepads", Pad("Goliathus", "Razer"), "Goliathus",
        "Some problem with the server", "/mousepads/edit", "/mousePads/add");
}
