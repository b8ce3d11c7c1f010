/*
 * Tests the power supply pages against the in-process API, seeding records into the powersupplies
 * collection. Supply builds each seeded record with power, certificate, form factor and one
 * picture URL, which the Browse dialog and the Edit checks rely on.
 */
namespace CYDAREL.Admin.Tests;

public class PowerSupplyTests : PageTest
{
    private static object Supply(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 150.0, Power = "850W", Certificate = "Gold", Form_factor = "ATX",
        Description = "Quiet", ImageUrls = new[] { "https://localhost:7010/api/Images/ps.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("powersupplies", Supply("RM850x", "Corsair"));
        await Seed("powersupplies", Supply("Focus", "Seasonic"));
        Open("/powersupplies");
        WaitForText("Seasonic");

        // A lower-case fragment of the first name leaves that row alone, so matching ignores case.
        Search("rm8");
        WaitForNoText("Seasonic");
        Assert.Single(Rows());

        ClickCell("RM850x");
        WaitForText("Power: 850W");
        WaitForText("Form Factor: ATX");
        WaitForText("https://localhost:7010/api/Images/ps.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/powersupplies");
        Click("Create");
        WaitForUri("/powersupplies/add");

        Fill("Name", "RM850x");
        Fill("Brand name", "Corsair");
        Fill("Certificate", "Gold");
        Click("Save");

        // WaitForText compares case-sensitively, so the message must start in lower case just as
        // the page shows it.
        WaitForText("power supply added successfully!");
        WaitForUri("/powersupplies");
        // The details dialog must show the Certificate value that was typed.
        ClickCell("RM850x");
        WaitForText("Certificate: Gold");
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("powersupplies", Supply("RM850x", "Corsair"));
        Open("/powersupplies");
        WaitForText("RM850x");

        ClickAction("RM850x", 0);
        WaitForUri($"/powersupplies/edit/{id}");
        // The seeded Power value in the field shows the record has loaded before it is replaced.
        AppView.WaitForAssertion(() => Assert.Equal("850W", Field("Power").GetAttribute("value")));
        Fill("Power", "1000W");
        Click("Save");

        WaitForText("power supply updated successfully!");
        WaitForUri("/powersupplies");
        ClickCell("RM850x");
        WaitForText("Power: 1000W");
        // The edit must keep the single seeded picture.
        Assert.Single((await Stored("powersupplies", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("powersupplies", "/powersupplies", Supply("RM850x", "Corsair"), "RM850x",
        "power supply successfully deleted!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("powersupplies", "/powersupplies", Supply("RM850x", "Corsair"), "RM850x",
        "power supply not found!", "/powersupplies/edit", "power supply not found. Please try again!");

    /// <summary>
    /// Checks the delete failure on the list, then saving failures on the edit page and the add
    /// page.
    /// </summary>
    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("powersupplies", "/powersupplies", Supply("RM850x", "Corsair"), "RM850x",
        "Some problem with the server", "/powersupplies/edit", "/powersupplies/add");
}
