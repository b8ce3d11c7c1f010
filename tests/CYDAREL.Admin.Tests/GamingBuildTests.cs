/*
 * Runs the gaming-build admin pages end to end. Pictures are uploaded with an explicit Upload
 * click, with a limit of ten files. One test feeds the details and edit pages a JSON null body to
 * check that they still render.
 */
namespace CYDAREL.Admin.Tests;

public class GamingBuildTests : PageTest
{
    private static object Build(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 2500.0, CPU = "Ryzen 7", GPU = "RTX 4080", Case = "H9",
        Description = "Strong", ImageUrls = new[] { "https://localhost:7010/api/Images/g.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("gamingBuilds", Build("Titan", "Cydarel"));
        await Seed("gamingBuilds", Build("Falcon", "Origin"));
        Open("/gamingBuilds");
        WaitForText("Origin");

        // tit matches Titan only. Neither Falcon nor its brand Origin contains it.
        Search("tit");
        WaitForNoText("Origin");
        Assert.Single(Rows());

        ClickCell("Titan");
        WaitForText("CPU: Ryzen 7");
        WaitForText("GPU: RTX 4080");
        WaitForText("https://localhost:7010/api/Images/g.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/gamingBuilds");
        Click("Create");
        WaitForUri("/gamingBuilds/add");
        WaitForText("Add new Gaming build");

        Fill("Name", "Titan");
        Fill("Brand name", "Cydarel");
        Fill("GPU", "RTX 4080");
        Pick(1);
        WaitForText("picture1.png");
        // The single picked file is sent only when Upload is clicked.
        Click("Upload");
        WaitForText("Upload successful: https://localhost:7010/api/Images/");
        Click("Save");

        WaitForText("Gaming build saved successfully!");
        WaitForUri("/gamingBuilds");
        ClickCell("Titan");
        WaitForText("GPU: RTX 4080");
        // The first URL stored on record 1 must appear in the details view.
        WaitForText((string)(await Stored("gamingBuilds", 1))!["ImageUrls"]![0]!);
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("gamingBuilds", Build("Titan", "Cydarel"));
        Open("/gamingBuilds");
        WaitForText("Titan");

        ClickAction("Titan", 0);
        WaitForUri($"/gamingBuilds/edit/{id}");
        AppView.WaitForAssertion(() => Assert.Equal("H9", Field("Case").GetAttribute("value")));
        Fill("CPU", "Ryzen 9");
        Click("Save");

        WaitForText("Gaming build updated successfully!");
        WaitForUri("/gamingBuilds");
        ClickCell("Titan");
        WaitForText("CPU: Ryzen 9");
        // Changing the CPU must not drop or duplicate the seeded picture.
        Assert.Single((await Stored("gamingBuilds", id))!["ImageUrls"]!.AsArray());
    }

    [Fact]
    public Task Delete() => DeleteThroughList("gamingBuilds", "/gamingBuilds", Build("Titan", "Cydarel"), "Titan",
        "GamingBuilds deleted successfully!");

    [Fact]
    public Task RecordAlreadyGone() => GoneRecord("gamingBuilds", "/gamingBuilds", Build("Titan", "Cydarel"), "Titan",
        "GamingBuilds not found!", "/gamingBuilds/edit", "Gaming build not found. Please try again!");

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("gamingBuilds", "/gamingBuilds", Build("Titan", "Cydarel"), "Titan",
        "Something went wrong!", "/gamingBuilds/edit");

    [Fact]
    public void RefusedPictures()
    {
        Open("/gamingBuilds/add");
        // Eleven files exceed the limit of ten.
        Pick(11);
        WaitForText("Error: Attempting to upload 11 files, but only 10 are allowed!");
        // 30 * 1024 * 1024 = 31,457,280 bytes. The listed small.png still fails on Upload, and no
        // upload request may be recorded.
        PickOversize(30 * 1024 * 1024);
        WaitForText("small.png");
        Click("Upload");
        WaitForText("Error during file upload: ");
        Assert.DoesNotContain(Requests, r => r.Contains("Upload"));
    }

    [Fact]
    public async Task EmptyAnswerForDetails()
    {
        var id = await Seed("gamingBuilds", Build("Titan", "Cydarel"));
        // Answers a request whose path ends in the seeded id with a default 200 response whose
        // body is the JSON literal null. With id 1, /api/gamingBuilds/1 matches but
        // /api/gamingBuilds/11 does not.
        Intercept = request => request.RequestUri!.AbsolutePath.EndsWith($"/{id}")
            ? new HttpResponseMessage { Content = new StringContent("null", System.Text.Encoding.UTF8, "application/json") } : null;
        Open("/gamingBuilds");
        ClickCell("Titan");
        // The details view must still render its labels, such as MotherBoard, with no values.
        WaitForText("MotherBoard:");
        Nav.NavigateTo($"/gamingBuilds/edit/{id}");
        // The edit form must still render its Save button after the same null answer.
        WaitForText("Save");
    }
}
