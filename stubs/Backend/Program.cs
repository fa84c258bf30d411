// Stand-in for the app's backend, its search service and geocoder: one server on 127.0.0.1 over a JSON document store.
using System.Globalization;
using System.Text.Json.Nodes;
using RenneZo.Backend;

// Command line: [port] [--urls http://127.0.0.1:port] [--data file] [--content file] [--blob url] [--blob-key key]
// [--env EnvironmentType] [--token-minutes n]
string Option(string name, string fallback)
{
    var i = Array.IndexOf(args, "--" + name);
    return i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;
}
var port = args.FirstOrDefault(a => int.TryParse(a, out _)) ?? "5080";
var blob = Option("blob", "http://127.0.0.1:10000/devstoreaccount1").TrimEnd('/');
var env = Option("env", "p");
var store = new Store(Option("data", Path.Combine(Path.GetTempPath(), "rennezo-backend.json")));
var content = Store.Parse(File.ReadAllText(Option("content", Path.Combine(AppContext.BaseDirectory, "content.json"))));
var queryKey = Convert.ToHexString(Guid.NewGuid().ToByteArray());

var builder = WebApplication.CreateSlimBuilder();
builder.WebHost.UseUrls(Option("urls", "http://127.0.0.1:" + port));
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
var api = new Api(store, content, TimeSpan.FromMinutes(double.Parse(Option("token-minutes", "60"), CultureInfo.InvariantCulture)));

// One request at a time: the store's documents are changed in place.
var gate = new SemaphoreSlim(1);
app.Use(async (context, next) =>
{
    await gate.WaitAsync();
    try
    {
        await next();
    }
    catch (FilterException ex)
    {
        context.Response.StatusCode = 400;
        await context.Response.WriteAsJsonAsync(new { error = new { code = "", message = ex.Message } });
    }
    finally
    {
        gate.Release();
    }
});

// The config list: the entry for the app's environment points every address at this server and at Azurite.
app.MapGet("/api/config/getconfigsettings", (HttpContext c) =>
{
    var self = c.Request.Scheme + "://" + c.Request.Host;
    return Api.Doc(new JsonArray(new JsonObject
    {
        ["EnvironmentType"] = env,
        ["ApiBaseUrl"] = self + "/api/",
        ["AzureApiUrl"] = self + "/geocode/json?",
        ["AzureSubscriptionKey"] = "",
        ["CdnBaseUrl"] = self + "/cdn",
        ["ContainerName"] = "",
        ["DeepLinkUrlBase"] = self + "/link/",
        ["FileStorageUrl"] = blob + "/",
        ["ListHubTrackingUrl"] = self + "/listhub/tracker",
        ["ListingIndex"] = Api.ListingIndex,
        ["UserProfileIndex"] = Api.ProfileIndex,
        ["QueryApiKey"] = queryKey,
        ["SearchServiceName"] = self,
        ["StorageAccount"] = blob[(blob.LastIndexOf('/') + 1)..],
        ["StorageKey"] = Option("blob-key", "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw=="),
        ["SyncfusionLicenseKey"] = "",
        ["WebAppUrl"] = self + "/web/",
        ["zipLogixFormSSOUrl"] = "",
        ["ProfessionalSearchMileRadius"] = "5",
        ["AgentSearchMileRadius"] = "5"
    }));
});

// Search: the Azure Search REST call the search client sends (api-key checked as the service does).
app.MapPost("/indexes/{index}/docs/search", async (HttpContext c, string index) =>
{
    if (c.Request.Headers["api-key"] != queryKey)
    {
        return Results.StatusCode(403);
    }
    var docs = api.IndexDocs(index);
    if (docs == null)
    {
        return Results.NotFound();
    }
    var searchable = index == Api.ListingIndex
        ? new[] { "addressLine", "apt", "city", "stateProvince", "zipCode5", "externalListingId" }
        : new[] { "firstName", "lastName", "displayName", "emailId" };
    return Api.Doc(Search.Run(docs, await Api.Body(c), searchable));
});

app.MapGet("/geocode/json", (HttpContext c) => Api.Doc(api.Geocode(c.Request.Query["address"].ToString())));

app.MapGet("/listhub/tracker", (HttpContext c) =>
{
    var hit = new JsonObject(Store.Options);
    foreach (var q in c.Request.Query)
    {
        hit[q.Key] = q.Value.ToString();
    }
    store.Put("listhubEvents", hit);
    return Results.Json("ok");
});

// For tests only: put documents (payments, addresses, third-party data) into a collection, and read one back (the outbox).
app.MapPost("/test/{collection}", async (HttpContext c, string collection) =>
{
    var body = Store.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync());
    foreach (var doc in body is JsonArray a ? a.Select(n => n.AsObject()).ToList() : new List<JsonObject> { body.AsObject() })
    {
        doc.Parent?.AsArray().Remove(doc);
        store.Put(collection, doc);
    }
    return Results.Ok();
});
app.MapGet("/test/{collection}", (string collection) => Api.Doc(new JsonArray(store.All(collection).Select(d => d.Copy()).ToArray())));

api.Map(app);
app.Run();
