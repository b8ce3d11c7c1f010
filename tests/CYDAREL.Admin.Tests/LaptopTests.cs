/*
 * Runs the laptop admin pages end to end. Browse, Add and Edit check labelled values in the
 * details view, and the rest uses the inherited delete, missing-record and failed-request
 * scenarios.
 */
namespace CYDAREL.Admin.Tests;

public class LaptopTests : PageTest
{
    private static object Laptop(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 1999.0, Processor = "i9", Video_card = "RTX 4070", Wi_Fi = "6E",
        Description = "Portable", ImageUrls = new[] { "https://localhost:7010/api/Images/l.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("laptops", Laptop("Blade 15", "Razer"));
        await Seed("laptops", Laptop("ROG Zephyrus", "Asus"));
        Open("/laptops");
        WaitForText("Asus");

        Search("blade");
        WaitForNoText("Asus");
        Assert.Single(Rows());

        ClickCell("Blade 15");
        WaitForText("Processor: i9");
        // Wi_Fi is expected to be labelled Wi-fi, not just with the underscore replaced.
        WaitForText("Wi-fi: 6E");
        WaitForText("https://localhost:7010/api/Images/l.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/laptops");
        Click("Create");
        WaitForUri("/laptops/add");

        Fill("Name", "Blade 15");
        Fill("Brand name", "Razer");
        Fill("Video card", "RTX 4070");
        Click("Save");

        WaitForText("Laptop added successfully!");
        WaitForUri("/laptops");
        ClickCell("Blade 15");
        WaitForText("Video card: RTX 4070");
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("laptops", Laptop("Blade 15", "Razer"));
        Open("/laptops");
        WaitForText("Blade 15");

        ClickAction("Blade 15", 0);
        WaitForUri($"/laptops/edit/{id}");
        AppView.WaitForAssertion(() => Assert.Equal("i9", Field("Processor").GetAttribute("value")));
        // Screen is not in the seeded record, so the edit must add it.
        Fill("Screen", "240Hz");
        Click("Save");

        WaitForText("Laptop updated successfully!");
        WaitForUri("/laptops");
        ClickCell("Blade 15");
        WaitForText("Screen: 240Hz");
        // The single seeded picture must survive the edit.
        Assert.Single((await Stored("laptops", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("laptops", "/laptops", Laptop("Blade 15", "Razer"), "Blade 15",
        "Laptop successfully deleted!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("laptops", "/laptops", Laptop("Blade 15", "Razer"), "Blade 15",
        "Laptop not found!", "/laptops/edit", "Laptop not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("laptops", "/laptops", Laptop("Blade 15", "Razer"), "Blade 15",
        "Some problem with the server", "/laptops/edit", "/laptops/add");
}
