/*
 * Covers the monitor pages against the in-process API, including the second add page at
 * /monitors/addd and the picture-upload rules of both add pages. Pick supplies small files whose
 * last byte is their index, so stored picture URLs can be matched to the picked files.
 * PickOversize supplies one file over the size limit plus a small one.
 */
namespace CYDAREL.Admin.Tests;

public class MonitorTests : PageTest
{
    private static object Monitor(string name, string brand) => new
    {
        Name = name, BrandName = brand, Price = 199.0, Diagonal = "27\"", Matrix_type = "IPS", Screen_type = "Flat",
        HDR = true, Description = "Bright", ImageUrls = new[] { "https://localhost:7010/api/Images/s.png" },
    };

    [Fact]
    public async Task Browse()
    {
        await Seed("monitors", Monitor("Odyssey", "Samsung"));
        await Seed("monitors", Monitor("UltraGear", "LG"));
        Open("/monitors");
        WaitForText("UltraGear");

        // Upper-case input still finds the seeded monitor, so the search ignores case.
        Search("SAMS");
        WaitForNoText("UltraGear");
        Assert.Single(Rows());

        ClickCell("Odyssey");
        WaitForText("Diagonal: 27\"");
        WaitForText("Matrix type: IPS");
        WaitForText("Screen type: Flat");
        WaitForText("HDR: True");
        WaitForText("https://localhost:7010/api/Images/s.png");
    }

    [Fact]
    public async Task Add()
    {
        Open("/monitors");
        Click("Create");
        WaitForUri("/monitors/add");

        Fill("Name", "Odyssey");
        Fill("Brand name", "Samsung");
        Toggle("HDR");
        Pick(2);
        // Once two pictures are picked, the file input becomes disabled; this waits for that
        // before saving.
        AppView.WaitForAssertion(() => Assert.True(AppView.Find("input[type=file]").HasAttribute("disabled")));
        Click("Save");

        WaitForText("Monitor added successfully!");
        WaitForUri("/monitors");
        ClickCell("Odyssey");
        WaitForText("HDR: True");
        var pictures = (await Stored("monitors", 1))!["ImageUrls"]!.AsArray();
        Assert.Equal(2, pictures.Count);
        // The second stored URL serves the bytes of the second picked file, ending in 2, so both
        // order and content survive the upload.
        Assert.Equal([137, 80, 78, 71, 2], await Http.GetByteArrayAsync((string)pictures[1]!));
        WaitForText((string)pictures[1]!);
    }

    [Fact]
    public async Task SecondAddPageSavesThePictures()
    {
        Open("/monitors/addd");
        Fill("Name", "Odyssey");
        Pick(2);
        // Waits for both upload requests plus 200 ms, so the page holds both picture URLs before
        // Save.
        await WaitForRequests("POST /api/UploadImages", 2);
        Click("Save");

        WaitForText("Monitor added successfully!");
        Assert.Equal(2, (await Stored("monitors", 1))!["ImageUrls"]!.AsArray().Count);
    }

    [Fact]
    public async Task Edit()
    {
        var id = await Seed("monitors", Monitor("Odyssey", "Samsung"));
        Open("/monitors");
        WaitForText("Odyssey");

        ClickAction("Odyssey", 0);
        WaitForUri($"/monitors/edit/{id}");
        AppView.WaitForAssertion(() => Assert.Equal("IPS", Field("Matrix type").GetAttribute("value")));
        Fill("Name", "Odyssey G7");
        // Guarantee period is absent from the seeded record, and flipping it must store
        // Guarantee_period as true.
        Toggle("Guarantee period");
        Click("Save");

        WaitForText("Monitor updated successfully!");
        WaitForUri("/monitors");
        WaitForText("Odyssey G7");
        var stored = (await Stored("monitors", id))!;
        Assert.True((bool)stored["Guarantee_period"]!);
        Assert.Equal("https://localhost:7010/api/Images/s.png", (string)stored["ImageUrls"]![0]!);
    }

    [Fact]
    public Task Delete() => DeleteThroughList("monitors", "/monitors", Monitor("Odyssey", "Samsung"), "Odyssey",
        "Monitor successfully deleted!");

    [Fact]
    public async Task RecordGoneAndRefusedPictures()
    {
        await GoneRecord("monitors", "/monitors", Monitor("Odyssey", "Samsung"), "Odyssey",
            "Monitor not found!", "/monitors/edit", "Monitor not found. Please try again!");

        // The add page allows 10 files and /monitors/addd allows 5. Both count checks reject the
        // pick before sending anything, as the assertion after them confirms.
        Nav.NavigateTo("/monitors/add");
        Pick(11);
        WaitForText("Error: Attempting to upload 11 files, but only 10 are allowed!");
        Nav.NavigateTo("/monitors/addd");
        Pick(6);
        WaitForText("Error: Attempting to upload 6 files, but only 5 are allowed!");
        Assert.DoesNotContain(Requests, r => r.Contains("Upload"));

        // Still on /monitors/addd, an oversize pick shows the failure for the large file and
        // records one upload request. The same pick on /monitors/add brings the total to two.
        PickOversize(5 * 1024 * 1024);
        WaitForText("Failed to upload file: large.png - ");
        await WaitForRequests("POST /api/UploadImages");
        Nav.NavigateTo("/monitors/add");
        PickOversize(5 * 1024 * 1024);
        WaitForText("Failed to upload file: large.png - ");
        await WaitForRequests("POST /api/UploadImages", 2);

        // From here every non-GET call throws, so each add page reports the first picked file with
        // the thrown message.
        Unreachable();
        Nav.NavigateTo("/monitors/addd");
        Pick(1);
        WaitForText("Failed to upload file: picture1.png - Failed to fetch");
        Nav.NavigateTo("/monitors/add");
        Pick(1);
        WaitForText("Failed to upload file: picture1.png - Failed to fetch");
    }

    [Fact]
    public Task UnreachableOrRefusingApi() => FailedRequests("monitors", "/monitors", Monitor("Odyssey", "Samsung"), "Odyssey",
        "Some problem with the server", "/monitors/edit", "/monitors/add", "/monitors/addd");
}
