/*
 * Runs the keyboard list, details and add form end to end. The failed-request checks cover the add
 * route, with null passed where other pages give a list error message.
 */
namespace CYDAREL.Admin.Tests;

public class KeyboardTests : PageTest
{
    [Fact]
    public async Task Browse()
    {
        await Seed("keyboards", new
        {
            Name = "Huntsman", BrandName = "Razer", Price = 149.0, Switch_type = "Optical", Palm_rest = true,
            Description = "Clicky", ImageUrls = new[] { "https://localhost:7010/api/Images/k.png" },
        });
        // This record holds only name, brand and price, yet the list must still render it.
        await Seed("keyboards", new { Name = "K70", BrandName = "Corsair", Price = 129.0 });
        Open("/keyboards");
        WaitForText("Corsair");

        // HUNTS matches Huntsman case-insensitively, so the Corsair row disappears.
        Search("HUNTS");
        WaitForNoText("Corsair");
        Assert.Single(Rows());

        ClickCell("Huntsman");
        WaitForText("Switch type: Optical");
        WaitForText("Palm rest: Yes");
        WaitForText("https://localhost:7010/api/Images/k.png");
        WaitForText("Clicky");
    }

    [Fact]
    public async Task Add()
    {
        Open("/keyboards");
        Click("Create");
        WaitForUri("/keyboards/add");

        Fill("Name", "Huntsman");
        Fill("Brand name", "Razer");
        Fill("Number of keys", "104");
        // One toggle on a new record must save Yes.
        Toggle("Cable laying");
        Click("Save");

        WaitForText("Keyboard added successfully!");
        WaitForUri("/keyboards");
        ClickCell("Huntsman");
        WaitForText("Number of keys: 104");
        WaitForText("Cable laying: Yes");
    }

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("keyboards", "/keyboards", new { Name = "K70", BrandName = "Corsair" }, "K70",
        null, "/keyboards/add");
}
