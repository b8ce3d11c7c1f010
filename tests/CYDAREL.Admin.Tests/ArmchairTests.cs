/*
 * Runs the armchair admin pages end to end against seeded records. Browse checks the
 * case-insensitive search and the details view, and Add and Edit go through the form and check the
 * exact success messages. The delete, missing-record and failed-request scenarios are run by
 * inherited helpers. Those helpers take the collection, the list route, a sample record, the cell
 * text to click and the messages this page is expected to show.
 */
namespace CYDAREL.Admin.Tests;

public class ArmchairTests : PageTest
{
    /// <summary>
    /// Only name and brand vary, so Price 399.0 and Description Comfy are the values the details
    /// view is checked against.
    /// </summary>
    private static object Armchair(string name, string brand) => new { Name = name, BrandName = brand, Price = 399.0, Description = "Comfy" };

    [Fact]
    public async Task Browse()
    {
        await Seed("armchairs", Armchair("Titan Evo", "Secretlab"));
        await Seed("armchairs", Armchair("Embody", "Herman Miller"));
        Open("/armchairs");
        WaitForText("Herman Miller");

        // EVO matches Titan Evo despite the case but matches neither Embody nor Herman Miller, so
        // exactly one row must remain.
        Search("EVO");
        WaitForNoText("Herman Miller");
        Assert.Single(Rows());

        ClickCell("Titan Evo");
        WaitForText("Brand name: Secretlab");
        // The seeded Price 399.0 is expected to display as 399.
        WaitForText("Price: 399");
        WaitForText("Comfy");
    }

    [Fact]
    public async Task Add()
    {
        Open("/armchairs");
        Click("Create");
        WaitForUri("/armchairs/add");

        Fill("Name", "Titan Evo");
        Fill("Brand name", "Secretlab");
        Fill("Price", "399");
        Fill("Description", "Comfy");
        Click("Save");

        WaitForText("Armchair added successfully!");
        WaitForUri("/armchairs");
        ClickCell("Titan Evo");
        WaitForText("Price: 399");
        WaitForText("Comfy");
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("armchairs", Armchair("Titan Evo", "Secretlab"));
        Open("/armchairs");
        WaitForText("Titan Evo");

        // Row action 0 is expected to open the edit route carrying the id that Seed returned.
        ClickAction("Titan Evo", 0);
        WaitForUri($"/armchairs/edit/{id}");
        // Waits until the form shows the stored brand, so the new price is typed into a form
        // already filled from the record.
        AppView.WaitForAssertion(() => Assert.Equal("Secretlab", Field("Brand name").GetAttribute("value")));
        Fill("Price", "449");
        Click("Save");

        WaitForText("Armchair updated successfully!");
        WaitForUri("/armchairs");
        WaitForText("449");
    }

    [Fact]
    public Task Delete() => DeleteThroughList("armchairs", "/armchairs", Armchair("Titan Evo", "Secretlab"), "Titan Evo",
        "Armchairs deleted successfully!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("armchairs", "/armchairs", Armchair("Titan Evo", "Secretlab"), "Titan Evo",
        "Armchairs not found!", "/armchairs/edit", "Armchair not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("armchairs", "/armchairs", Armchair("Titan Evo", "Secretlab"), "Titan Evo",
        "Something went wrong!", "/armchairs/edit", "/armchairs/add");
}
