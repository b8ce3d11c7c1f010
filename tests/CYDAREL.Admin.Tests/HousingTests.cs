/*
 * Runs the housing admin pages end to end. These checks cover the long spec list and the boolean
 * Built-in-fans switch, shown as Yes or No. This page uses its own wording for the delete message
 * and the server-failure message.
 */
namespace CYDAREL.Admin.Tests;

public class HousingTests : PageTest
{
    /// <summary>
    /// Built_in_fans is true here, which the details view must show as Built in fans: Yes.
    /// </summary>
    private static object Housing(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 180.0, Motherboard_form_factor = "E-ATX", Size = "Full tower",
        Maximum_cooler_height = "185mm", Maximum_video_card_length = "420mm", Dimensions = "50x24x55",
        Spaces_for_additional_coolers = "10", Possibility_of_installing_liquid_cooling = "360mm",
        Connectors_on_the_front_panel = "USB-C", Case_color = "Black", Built_in_fans = true,
        Description = "Roomy", ImageUrls = new[] { "https://localhost:7010/api/Images/hs.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("housings", Housing("O11", "Lian Li"));
        await Seed("housings", Housing("H9", "NZXT"));
        Open("/housings");
        WaitForText("NZXT");

        Search("lian");
        WaitForNoText("NZXT");
        Assert.Single(Rows());

        ClickCell("O11");
        // Each label is the field name with underscores shown as spaces.
        foreach (var line in new[] { "Motherboard form factor: E-ATX", "Size: Full tower", "Maximum cooler height: 185mm",
            "Maximum video card length: 420mm", "Dimensions: 50x24x55", "Spaces for additional coolers: 10",
            "Possibility of installing liquid cooling: 360mm", "Connectors on the front panel: USB-C", "Case color: Black",
            "Built in fans: Yes", "https://localhost:7010/api/Images/hs.png" })
            WaitForText(line);
    }

    [Fact]
    public async Task Add()
    {
        Open("/housings");
        Click("Create");
        WaitForUri("/housings/add");

        Fill("Name", "O11");
        Fill("Brand name", "Lian Li");
        Fill("Case color", "White");
        // The switch is expected to start off on a new record, so one toggle saves Yes.
        Toggle("Built in fans");
        Click("Save");

        WaitForText("Housing added successfully!");
        WaitForUri("/housings");
        ClickCell("O11");
        WaitForText("Case color: White");
        WaitForText("Built in fans: Yes");
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("housings", Housing("O11", "Lian Li"));
        Open("/housings");
        WaitForText("O11");

        ClickAction("O11", 0);
        WaitForUri($"/housings/edit/{id}");
        WaitForText("Edit this Housing");
        AppView.WaitForAssertion(() => Assert.Equal("Black", Field("Case color").GetAttribute("value")));
        Fill("Case color", "White");
        // The seeded value is true, so one toggle must save No.
        Toggle("Built in fans");
        Click("Save");

        WaitForText("Housing updated successfully!");
        WaitForUri("/housings");
        ClickCell("O11");
        WaitForText("Case color: White");
        WaitForText("Built in fans: No");
        Assert.Single((await Stored("housings", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("housings", "/housings", Housing("O11", "Lian Li"), "O11",
        "Housing successfully deleted!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("housings", "/housings", Housing("O11", "Lian Li"), "O11",
        "Housing not found!", "/housings/edit", "Housing not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("housings", "/housings", Housing("O11", "Lian Li"), "O11",
        "Some problem with the server", "/housings/edit", "/housings/add");
}
