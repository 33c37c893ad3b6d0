// Stand-in for the backend hosts the apps call. One HTTPS listener on 127.0.0.1:443 serves every
// host name of data/hosts.txt and hands each request to the stand-in of that host: Helium (app and
// blob versions), Oxygen (OAuth2 sign-in), Potassium (registration, general mobile app, cerium,
// diagnostics, service bus), SAS generation, the SignalR 2 hub (Iron), the map look-ups, the event
// hub, and the blob hosts, whose requests go on to Azurite.
// Usage: Servers <folder of stubs/servers>; stubs/servers/start runs it with the certificate it makes.
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Servers;

var root = Path.GetFullPath(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory());
var paths = new Paths(root);
var hosts = Hosts.Load(Path.Combine(paths.Data, "hosts.txt"));

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = root, Args = Array.Empty<string>() });
builder.Logging.ClearProviders();
builder.Logging.AddSimpleConsole(o => { o.SingleLine = true; o.TimestampFormat = "HH:mm:ss "; });
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    var certificate = X509Certificate2.CreateFromPemFile(Path.Combine(paths.Certs, "server.crt"), Path.Combine(paths.Certs, "server.key"));
    kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(certificate));
});

var store = new Store(Path.Combine(paths.State, "state.json"));
var tokens = new Tokens(Path.Combine(paths.State, "token-secret"));
var sms = new Sms(Path.Combine(paths.State, "sms.txt"));
var otps = new Otps(sms);
var blobs = new BlobAccounts(Path.Combine(paths.State, "blob-accounts"), "http://127.0.0.1:10000");

var app = builder.Build();

// A probe for stubs/servers/start: which stand-in serves the host asked for (the blob hosts answer
// only once Azurite does).
app.MapGet("/_stub/health", async (HttpContext context) =>
{
    var service = hosts.ServiceOf(context.Request.Host.Host);
    if (service == null)
        return Results.NotFound("no stand-in serves " + context.Request.Host.Host);
    if (service == "blob" && !await blobs.IsUpAsync())
        return Results.StatusCode(503);
    return Results.Text(service + " " + context.Request.Host.Host + "\n");
});

Helium.Map(app.MapGroup("").RequireHost(hosts.Of("helium")), paths);
Oxygen.Map(app.MapGroup("").RequireHost(hosts.Of("oxygen")), paths, store, tokens);
Potassium.Map(app.MapGroup("").RequireHost(hosts.Of("potassium")), paths, store, tokens, otps, blobs);
SasGeneration.Map(app.MapGroup("").RequireHost(hosts.Of("sas")), tokens, blobs);
EventHub.Map(app.MapGroup("").RequireHost(hosts.Of("eventhub")), blobs);
Iron.Map(app.MapGroup("").RequireHost(hosts.Of("iron")));
Maps.Map(app.MapGroup("").RequireHost(hosts.Of("places")), app.MapGroup("").RequireHost(hosts.Of("geocoder")), paths);
BlobProxy.Map(app.MapGroup("").RequireHost(hosts.Of("blob")), blobs);

// The workflow packages go into the blob store as soon as Azurite answers.
_ = Task.Run(() => WorkflowPackages.UploadAsync(paths, blobs));

Console.WriteLine($"Stand-in servers listening on https://127.0.0.1:443 for {hosts.All.Count} host names.");
app.Run();
