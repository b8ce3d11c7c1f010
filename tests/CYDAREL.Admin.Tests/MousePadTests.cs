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
        WaitForUri("/mousePads");
        WaitForText("Goliathus");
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
        AppView.WaitForAssertion(() => Assert.Equal("Cloth", Field("Material").GetAttribute("value")));
        Fill("Material", "Glass");
        Click("Save");

        WaitForText("Mouse pad updated successfully!");
        WaitForUri("/mousepads");
        ClickCell("Goliathus");
        WaitForText("Material: Glass");
        Assert.Single((await Stored("mousepads", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public async Task Delete()
    {
        var id = await Seed("mousepads", Pad("Goliathus", "Razer"));
        Open("/mousepads");
        WaitForText("Goliathus");

        ClickAction("Goliathus", 1);
        Click("No");
        Assert.NotNull(await Stored("mousepads", id));

        ClickAction("Goliathus", 1);
        Click("Yes");
        WaitForText("Mousepad successfully deleted!");
        AppView.WaitForAssertion(() => Assert.Empty(Rows()));
        Assert.Null(await Stored("mousepads", id));
    }

    [Fact]
    public async Task RecordAlreadyGone()
    {
        var id = await Seed("mousepads", Pad("Goliathus", "Razer"));
        Open("/mousepads");
        WaitForText("Goliathus");
        await Remove("mousepads", id);
        ClickAction("Goliathus", 1);
        Click("Yes");
        WaitForText("Mousepad not found!");

        var other = await Seed("mousepads", Pad("G640", "Logitech"));
        Nav.NavigateTo($"/mousepads/edit/{other}");
        AppView.WaitForAssertion(() => Assert.Equal("G640", Field("Name").GetAttribute("value")));
        await Remove("mousepads", other);
        Click("Save");
        WaitForText("Mouse pad not found. Please try again!");
    }
}
