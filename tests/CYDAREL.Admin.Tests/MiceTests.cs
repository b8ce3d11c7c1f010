using Xunit;

namespace CYDAREL.Admin.Tests;

public class MiceTests : PageTest
{
    [Fact]
    public async Task ListShowsStoredMice()
    {
        await Seed("mices", new { Name = "Viper", BrandName = "Razer", Price = 49.5 });
        await Seed("mices", new { Name = "G Pro", BrandName = "Logitech", Price = 99.0 });

        Open("/mices");

        WaitForText("Viper");
        WaitForText("Logitech");
    }
}
