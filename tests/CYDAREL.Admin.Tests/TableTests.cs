/*
 * Tests the gaming table pages against the in-process API, seeding records into the
 * tablesforgamers collection. Table builds each seeded record with Backlight as text rather than a
 * switch value. Browse also checks the list's column order and its heading.
 */
namespace CYDAREL.Admin.Tests;

public class TableTests : PageTest
{
    private static object Table(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 300.0, Max_load_up = "80kg", Table_adjustment = "Electric", Backlight = "RGB",
        Description = "Wide", ImageUrls = new[] { "https://localhost:7010/api/Images/t.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("tablesforgamers", Table("Magnus", "Secretlab"));
        await Seed("tablesforgamers", Table("Battlestation", "Arozzi"));
        Open("/tablesforgamers");
        WaitForText("Arozzi");
        // Columns run id, brand name, name, price and action. The first row must start with id 1,
        // then brand, then name.
        Assert.Equal(["id", "Brand name", "Name", "Price", "Action"], AppView.FindAll("thead th").Select(th => th.TextContent.Trim()));
        Assert.Equal(["1", "Secretlab", "Magnus"], AppView.FindAll("tbody tr")[0].QuerySelectorAll("td").Take(3).Select(td => td.TextContent.Trim()));
        Assert.Contains("Tables for gamers", AppView.Markup);

        // Upper-case input still finds the first seeded table, so the search ignores case.
        Search("MAGN");
        WaitForNoText("Arozzi");
        Assert.Single(Rows());

        ClickCell("Magnus");
        WaitForText("Table Adjustment: Electric");
        // Backlight holds text here, so the dialog shows it exactly as stored.
        WaitForText("Backlight: RGB");
        WaitForText("https://localhost:7010/api/Images/t.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/tablesforgamers");
        Click("Create");
        WaitForUri("/tablesforgamers/add");

        Fill("Name", "Magnus");
        Fill("Brand name", "Secretlab");
        // Fields are found by their exact label text, here Max Load up.
        Fill("Max Load up", "80kg");
        Click("Save");

        WaitForText("Table added successfully!");
        WaitForUri("/tablesforgamers");
        ClickCell("Magnus");
        WaitForText("Max Load up: 80kg");
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("tablesforgamers", Table("Magnus", "Secretlab"));
        Open("/tablesforgamers");
        WaitForText("Magnus");

        ClickAction("Magnus", 0);
        WaitForUri($"/tablesforgamers/edit/{id}");
        // The seeded Max Load up value in the field shows the record has loaded before any change.
        AppView.WaitForAssertion(() => Assert.Equal("80kg", Field("Max Load up").GetAttribute("value")));
        // Weight is absent from the seeded record. Filling it must still save, and the value must
        // show in the dialog.
        Fill("Weight", "40kg");
        Click("Save");

        WaitForText("Table updated successfully!");
        WaitForUri("/tablesforgamers");
        ClickCell("Magnus");
        WaitForText("Weight: 40kg");
        // The edit must keep the single seeded picture.
        Assert.Single((await Stored("tablesforgamers", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("tablesforgamers", "/tablesforgamers", Table("Magnus", "Secretlab"), "Magnus",
        "Table successfully deleted!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("tablesforgamers", "/tablesforgamers", Table("Magnus", "Secretlab"), "Magnus",
        "Table not found!", "/tablesforgamers/edit", "Table not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("tablesforgamers", "/tablesforgamers", Table("Magnus", "Secretlab"), "Magnus",
        "Some problem with the server", "/tablesforgamers/edit", "/tablesforgamers/add");
}
