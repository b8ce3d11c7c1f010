/*
 * Drives the mouse list, details dialog, add, edit and delete pages against PageTest's in-process
 * API. Records are seeded over HTTP into the mices collection. Mouse builds the body that every
 * test seeds, with one picture URL that the Browse and Edit checks look for.
 */
namespace CYDAREL.Admin.Tests;

public class MiceTests : PageTest
{
    private static object Mouse(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 49.5, Sensor_type = "Optical", Backlight = true,
        Description = "Light mouse", ImageUrls = new[] { "https://localhost:7010/api/Images/m.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("mices", Mouse("Viper", "Razer"));
        await Seed("mices", Mouse("G Pro", "Logitech"));
        Open("/mices");
        WaitForText("Logitech");

        // Mixed-case input still keeps the matching row and drops the other, so the search ignores
        // case.
        Search("vIp");
        WaitForNoText("Logitech");
        Assert.Single(Rows());

        ClickCell("Viper");
        WaitForText("Sensor type: Optical");
        // The boolean Backlight field appears as Yes in the dialog.
        WaitForText("Backlight: Yes");
        WaitForText("https://localhost:7010/api/Images/m.png");
        WaitForText("Light mouse");
    }

    [Fact]
    public async Task Add()
    {
        Open("/mices");
        Click("Create");
        WaitForUri("/mices/add");

        Fill("Name", "Viper");
        Fill("Brand name", "Razer");
        Fill("Price", "49.5");
        Toggle("Backlight");
        Click("Save");

        WaitForText("Mice added successfully!");
        WaitForUri("/mices");
        WaitForText("Razer");
        // Each test instance starts its own API with no records, so the record added here is
        // expected under id 1.
        var stored = await Stored("mices", 1);
        Assert.True((bool)stored!["Backlight"]!);
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("mices", Mouse("Viper", "Razer"));
        Open("/mices");
        WaitForText("Viper");

        ClickAction("Viper", 0);
        WaitForUri($"/mices/edit/{id}");
        // Waiting for the seeded name in the Name field makes sure the record has loaded before
        // the new name is typed over it.
        AppView.WaitForAssertion(() => Assert.Equal("Viper", Field("Name").GetAttribute("value")));
        Fill("Name", "Viper V2");
        Click("Save");

        WaitForText("Mice updated successfully!");
        WaitForUri("/mices");
        WaitForText("Viper V2");
        // The edit form must send the seeded picture back unchanged.
        Assert.Equal("https://localhost:7010/api/Images/m.png", (string)(await Stored("mices", id))!["ImageUrls"]![0]!);
    }

    [Fact]
    public Task Delete() => DeleteThroughList("mices", "/mices", Mouse("Viper", "Razer"), "Viper",
        "Mice successfully deleted!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("mices", "/mices", Mouse("Viper", "Razer"), "Viper",
        "Mice not found!", "/mices/edit", "Mice not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("mices", "/mices", Mouse("Viper", "Razer"), "Viper",
        "Some problem with the server", "/mices/edit", "/mices/add");
}
