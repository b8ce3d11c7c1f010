extern alias Api;

using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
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
    /// <summary>The requests that the stand-in has answered, as "METHOD path".</summary>
    protected readonly System.Collections.Concurrent.ConcurrentQueue<string> Requests = new();
    /// <summary>When it answers a request, the answer stands in for the stand-in's.</summary>
    protected Func<HttpRequestMessage, HttpResponseMessage?>? Intercept;

    protected PageTest()
    {
        BunitContext.DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        Http = new HttpClient(new Recorder(this) { InnerHandler = api.Server.CreateHandler() });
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
        var response = await Http.PostAsJsonAsync(Api + collection, record, System.Text.Json.JsonSerializerOptions.Default);
        response.EnsureSuccessStatusCode();
        var stored = await response.Content.ReadFromJsonAsync<Dictionary<string, object>>();
        return int.Parse(stored!.First(p => p.Key.Equals("id", StringComparison.OrdinalIgnoreCase)).Value.ToString()!);
    }


    /// <summary>The stored record, or null when the stand-in has none with that id.</summary>
    protected async Task<JsonObject?> Stored(string collection, int id)
    {
        var response = await Http.GetAsync($"{Api}{collection}/{id}");
        if (response.StatusCode == HttpStatusCode.NotFound)
            return null;
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!.AsObject();
    }

    protected async Task Remove(string collection, int id) => (await Http.DeleteAsync($"{Api}{collection}/{id}")).EnsureSuccessStatusCode();

    /// <summary>Waits until the app's markup holds the text.</summary>
    protected void WaitForText(string text) => AppView.WaitForAssertion(() => Assert.Contains(text, AppView.Markup));

    protected void WaitForNoText(string text) => AppView.WaitForAssertion(() => Assert.DoesNotContain(text, AppView.Markup));

    protected void WaitForUri(string path) => AppView.WaitForAssertion(() => Assert.EndsWith(path, Nav.Uri, StringComparison.OrdinalIgnoreCase));

    /// <summary>The table's body rows.</summary>
    protected List<string> Rows() => AppView.FindAll("tbody tr.mud-table-row").Select(r => r.TextContent).ToList();

    /// <summary>Types in the list's Search field, which some pages mark with a placeholder and some with a label.</summary>
    protected void Search(string text) => (AppView.FindAll("input[placeholder='Search']").FirstOrDefault() ?? Field("Search")).Change(text);

    /// <summary>Clicks the table cell that shows the text, which opens the details dialog.</summary>
    protected void ClickCell(string text) => WaitFor(() => AppView.FindAll("tbody td").First(td => td.TextContent.Trim() == text)).Click();

    /// <summary>Clicks the edit (0) or delete (1) button of the row that holds the text.</summary>
    protected void ClickAction(string rowText, int button) => WaitFor(() => AppView.FindAll("tbody tr.mud-table-row")
        .First(r => r.TextContent.Contains(rowText)).QuerySelectorAll("td[data-label='Action'] button")[button]).Click();

    protected void Click(string text) => WaitFor(() => AppView.FindAll("button").Last(b => b.TextContent.Trim().Equals(text, StringComparison.OrdinalIgnoreCase))).Click();

    /// <summary>The input of the form field with that label.</summary>
    protected IElement Field(string label) => WaitFor(() => AppView.FindAll(".mud-input-control")
        .First(c => c.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input, textarea")!);

    protected void Fill(string label, string value) => Field(label).Change(value);

    /// <summary>Flips the switch with that label.</summary>
    protected void Toggle(string label)
    {
        var input = WaitFor(() => AppView.FindAll("label.mud-switch").First(l => l.TextContent.Trim() == label).QuerySelector("input")!);
        input.Change(!input.HasAttribute("checked"));
    }

    /// <summary>Picks the files in the page's file input.</summary>
    protected void Pick(int count) =>
        WaitFor(() => AppView.FindComponent<InputFile>()).UploadFiles(Enumerable.Range(1, count)
            .Select(i => InputFileContent.CreateFromBinary([137, 80, 78, 71, (byte)i], $"picture{i}.png", contentType: "image/png")).ToArray());

    private T WaitFor<T>(Func<T> find)
    {
        T found = default!;
        AppView.WaitForAssertion(() => found = find());
        return found;
    }

    /// <summary>The delete job: No keeps the record; Yes removes it from the stand-in and its row from the table.</summary>
    protected async Task DeleteThroughList(string collection, string list, object record, string row, string deleted)
    {
        var id = await Seed(collection, record);
        Open(list);
        WaitForText(row);

        ClickAction(row, 1);
        Click("No");
        Assert.NotNull(await Stored(collection, id));
        Assert.Single(Rows());

        ClickAction(row, 1);
        Click("Yes");
        WaitForText(deleted);
        AppView.WaitForAssertion(() => Assert.Empty(Rows()));
        Assert.Null(await Stored(collection, id));
    }

    /// <summary>Deleting from the list, and saving on the Edit page, a record that is already gone.</summary>
    protected async Task GoneRecord(string collection, string list, object record, string row, string deleteMessage, string edit, string saveMessage)
    {
        var id = await Seed(collection, record);
        Open(list);
        WaitForText(row);
        await Remove(collection, id);
        ClickAction(row, 1);
        Click("Yes");
        WaitForText(deleteMessage);

        var other = await Seed(collection, record);
        Nav.NavigateTo($"{edit}/{other}");
        AppView.WaitForAssertion(() => Assert.Equal(row, Field("Name").GetAttribute("value")));
        await Remove(collection, other);
        Click("Save");
        WaitForText(saveMessage);
    }

    /// <summary>Waits until the stand-in has answered the requests, then lets the page take the answer.</summary>
    protected async Task WaitForRequests(string request, int count = 1)
    {
        AppView.WaitForAssertion(() => Assert.Equal(count, Requests.Count(r => r == request)));
        await Task.Delay(200);
    }

    /// <summary>From now on the API answers every change (POST, PUT, DELETE) with that status.</summary>
    protected void Answer(HttpStatusCode status) => Intercept = request => request.Method == HttpMethod.Get ? null : new HttpResponseMessage(status);

    /// <summary>From now on the API can't be reached for a change.</summary>
    protected void Unreachable() => Intercept = request => request.Method == HttpMethod.Get ? null : throw new HttpRequestException("Failed to fetch");

    /// <summary>Clears the messages shown, clicks the button and waits for the message.</summary>
    protected void ClickFor(string button, string message)
    {
        var snackbar = Ctx.Services.GetRequiredService<MudBlazor.ISnackbar>();
        AppView.InvokeAsync(snackbar.Clear).Wait();
        WaitForNoText(message);
        Click(button);
        WaitForText(message);
    }

    /// <summary>Picks a picture one byte over the size limit, then a small one.</summary>
    protected void PickOversize(int limit) => WaitFor(() => AppView.FindComponent<InputFile>()).UploadFiles(
        InputFileContent.CreateFromBinary(new byte[limit + 1], "large.png", contentType: "image/png"),
        InputFileContent.CreateFromBinary([137, 80, 78, 71], "small.png", contentType: "image/png"));

    /// <summary>
    /// Deleting from the list (where a delete message is given), and saving on the Edit and Add pages,
    /// while the API can't be reached or refuses the data: each shows its message, and the pages keep
    /// what was typed.
    /// </summary>
    protected async Task FailedRequests(string collection, string list, object record, string row, string? deleteMessage,
        params string[] pages)
    {
        var id = await Seed(collection, record);
        Open(list);
        WaitForText(row);
        if (deleteMessage != null)
        {
            Unreachable();
            ClickAction(row, 1);
            ClickFor("Yes", deleteMessage);
            Assert.Single(Rows());
        }

        foreach (var path in pages)
        {
            var page = path.EndsWith("/edit") ? $"{path}/{id}" : path;
            Intercept = null;
            Nav.NavigateTo(page);
            if (page != path)
                AppView.WaitForAssertion(() => Assert.Equal(row, Field("Name").GetAttribute("value")));
            Fill("Name", "Changed");
            Unreachable();
            ClickFor("Save", "Some problem with the server");
            Answer(HttpStatusCode.BadRequest);
            ClickFor("Save", "Informations isn't valid");
            Answer(HttpStatusCode.InternalServerError);
            ClickFor("Save", "Some problem with the server");
            WaitForUri(page);
            Assert.Equal("Changed", Field("Name").GetAttribute("value"));
        }
        Intercept = null;
        Assert.Equal(row, (string)(await Stored(collection, id))!["Name"]!);
        Assert.Single(JsonNode.Parse(await Http.GetStringAsync(Api + collection))!.AsArray());
    }

    private class Recorder(PageTest test) : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var response = test.Intercept?.Invoke(request) ?? await base.SendAsync(request, cancellationToken);
            await response.Content.LoadIntoBufferAsync(cancellationToken);
            test.Requests.Enqueue($"{request.Method} {request.RequestUri!.AbsolutePath}");
            return response;
        }
    }
}
