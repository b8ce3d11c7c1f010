extern alias Api;

using System.Net.Http.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace CYDAREL.Admin.Tests;

/// <summary>
/// Shared setup: the whole app (router, layout and its MudBlazor providers) rendered by bUnit,
/// with the pages' HttpClient sent to the API stand-in hosted in-process.
/// </summary>
public abstract class PageTest : IAsyncLifetime
{
    protected const string Api = "https://localhost:7010/api/";

    private readonly WebApplicationFactory<Api::Program> api = new();
    protected readonly BunitContext Ctx = new();
    protected readonly HttpClient Http;
    protected IRenderedComponent<App> AppView = null!;

    protected PageTest()
    {
        Http = new HttpClient(api.Server.CreateHandler());
        Ctx.JSInterop.Mode = JSRuntimeMode.Loose;
        Ctx.Services.AddMudServices();
        Ctx.Services.AddSingleton(Http);
    }

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync()
    {
        await Ctx.DisposeAsync();
        Http.Dispose();
        await api.DisposeAsync();
    }

    protected NavigationManager Nav => Ctx.Services.GetRequiredService<NavigationManager>();

    /// <summary>Starts the app and goes to the given address.</summary>
    protected IRenderedComponent<App> Open(string path)
    {
        AppView = Ctx.Render<App>();
        Nav.NavigateTo(path);
        return AppView;
    }

    /// <summary>Stores a record in the stand-in and answers its id.</summary>
    protected async Task<int> Seed(string collection, object record)
    {
        var response = await Http.PostAsJsonAsync(Api + collection, record);
        response.EnsureSuccessStatusCode();
        var stored = await response.Content.ReadFromJsonAsync<Dictionary<string, object>>();
        return int.Parse(stored!.First(p => p.Key.Equals("id", StringComparison.OrdinalIgnoreCase)).Value.ToString()!);
    }

    /// <summary>Waits until the app's markup holds the text.</summary>
    protected void WaitForText(string text) => AppView.WaitForAssertion(() => Assert.Contains(text, AppView.Markup));
}
