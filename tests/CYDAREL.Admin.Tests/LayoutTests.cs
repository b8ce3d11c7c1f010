/*
 * Renders the home page and the main layout directly, without the router, then checks the
 * carousel's pictures and the menu's links. Each test gets its own bUnit context, which the
 * constructor sets up and DisposeAsync disposes.
 */
using Bunit;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Pages.Home;
using Microsoft.AspNetCore.Components;
using MudBlazor.Services;
using Xunit;

namespace CYDAREL.Admin.Tests;

public class LayoutTests : IAsyncLifetime
{
    private readonly BunitContext ctx = new();

    public LayoutTests()
    {
        // Loose mode makes MudBlazor's JavaScript calls return defaults instead of failing the
        // render.
        ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        ctx.Services.AddMudServices();
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync() => await ctx.DisposeAsync();

    [Fact]
    public void HomeCarouselShowsItsFivePictures()
    {
        var home = ctx.Render<Home>();

        var sources = new HashSet<string>();
        // Each of the five indicators is clicked in turn, and the image sources go into a set, so
        // a picture shown twice would leave fewer than five.
        for (var i = 1; i <= 5; i++)
        {
            home.Find($"button[aria-label='Index {i}']").Click();
            sources.UnionWith(home.FindAll("img").Select(img => img.GetAttribute("src")!));
        }

        Assert.Equal(5, sources.Count);
        Assert.Contains("https://localhost:7010/api/Images/9c9274b3-1042-4ab3-a8cb-2e779b8909d3.jpg", sources);
    }

    [Fact]
    public void MenuLinksToEveryListPage()
    {
        var layout = ctx.Render<MainLayout>(p => p.Add(x => x.Body, (RenderFragment)(b => b.AddContent(0, "body"))));

        var links = layout.FindAll("a.mud-nav-link").Select(a => a.GetAttribute("href")).ToList();
        string[] lists = ["monitors", "mousepads", "mices", "rams", "drives", "tablesforgamers", "gamingBuilds",
            "powersupplies", "cooler", "headphones", "housings", "keyboards", "armchairs", "laptops"];
        // Skip(1) leaves the first menu link out. The rest must match the list pages one for one
        // and in this order.
        Assert.Equal(lists, links.Skip(1));
    }
}
