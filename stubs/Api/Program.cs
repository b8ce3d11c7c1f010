// Stand-in for the shop's backend, which is not part of this code: a small in-memory REST API
// that serves what the admin pages call under /api. Records and pictures live for the life of
// the process.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddCors();
var app = builder.Build();
app.UseCors(cors => cors.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod());

string[] names = ["monitors", "mousepads", "mices", "ram", "drives", "tablesforgamers", "gamingBuilds",
    "powersupplies", "cooler", "headphones", "housings", "keyboards", "armchairs", "laptops"];
var collections = names.ToDictionary(name => name, _ => new SortedDictionary<int, JsonObject>(), StringComparer.OrdinalIgnoreCase);
var nextIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
var images = new ConcurrentDictionary<string, byte[]>();
var contentTypes = new FileExtensionContentTypeProvider();

string? IdKey(JsonObject record) => record.Select(p => p.Key).FirstOrDefault(k => k.Equals("id", StringComparison.OrdinalIgnoreCase));

async Task<JsonObject?> ReadObject(HttpRequest request)
{
    try
    {
        return await JsonNode.ParseAsync(request.Body) as JsonObject;
    }
    catch (System.Text.Json.JsonException)
    {
        return null;
    }
}

async Task<List<string>> StoreImages(HttpRequest request)
{
    var form = await request.ReadFormAsync();
    var urls = new List<string>();
    foreach (var file in form.Files.GetFiles("file"))
    {
        var name = Guid.NewGuid() + Path.GetExtension(file.FileName);
        using var bytes = new MemoryStream();
        await file.CopyToAsync(bytes);
        images[name] = bytes.ToArray();
        urls.Add($"{request.Scheme}://{request.Host}/api/Images/{name}");
    }
    return urls;
}

app.MapPost("/api/Images/MultiUpload", async (HttpRequest request) =>
    request.HasFormContentType ? Results.Ok(await StoreImages(request)) : Results.BadRequest());

app.MapPost("/api/UploadImages", async (HttpRequest request) =>
{
    var urls = request.HasFormContentType ? await StoreImages(request) : [];
    return urls.Count == 1 ? Results.Text(urls[0]) : Results.BadRequest();
});

app.MapGet("/api/Images/{name}", (string name) =>
    images.TryGetValue(name, out var bytes)
        ? Results.File(bytes, contentTypes.TryGetContentType(name, out var type) ? type : "application/octet-stream")
        : Results.NotFound());

app.MapGet("/api/{collection}", (string collection) =>
{
    if (!collections.TryGetValue(collection, out var records))
        return Results.NotFound();
    lock (records)
        return Results.Text(new JsonArray(records.Values.Select(r => r.DeepClone()).ToArray()).ToJsonString(), "application/json");
});

app.MapGet("/api/{collection}/{id:int}", (string collection, int id) =>
{
    if (!collections.TryGetValue(collection, out var records))
        return Results.NotFound();
    lock (records)
        return records.TryGetValue(id, out var record) ? Results.Text(record.ToJsonString(), "application/json") : Results.NotFound();
});

app.MapPost("/api/{collection}", async (string collection, HttpRequest request) =>
{
    if (!collections.TryGetValue(collection, out var records))
        return Results.NotFound();
    var record = await ReadObject(request);
    if (record == null)
        return Results.BadRequest();
    lock (records)
    {
        var key = IdKey(record) ?? "id";
        nextIds[collection] = nextIds.GetValueOrDefault(collection) + 1;
        record[key] = nextIds[collection];
        records[nextIds[collection]] = record;
        return Results.Text(record.ToJsonString(), "application/json");
    }
});

app.MapPut("/api/{collection}", async (string collection, HttpRequest request) =>
{
    if (!collections.TryGetValue(collection, out var records))
        return Results.NotFound();
    var changes = await ReadObject(request);
    var key = changes == null ? null : IdKey(changes);
    if (key == null || changes![key] is not JsonValue idValue || !idValue.TryGetValue<int>(out var id))
        return Results.BadRequest();
    lock (records)
    {
        if (!records.TryGetValue(id, out var record))
            return Results.NotFound();
        foreach (var (name, value) in changes.ToList())
        {
            if (name.Equals(key, StringComparison.Ordinal))
                continue;
            var stored = record.Select(p => p.Key).FirstOrDefault(k => k.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (stored != null)
                record.Remove(stored);
            record[name] = value?.DeepClone();
        }
        return Results.Text(record.ToJsonString(), "application/json");
    }
});

app.MapDelete("/api/{collection}/{id:int}", (string collection, int id) =>
{
    if (!collections.TryGetValue(collection, out var records))
        return Results.NotFound();
    lock (records)
        return records.Remove(id) ? Results.Ok() : Results.NotFound();
});

app.Run();

public partial class Program;
