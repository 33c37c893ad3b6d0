// Stand-in for Helium, the version service (019 HeliumClient, 034 VersionCheckingService and
// VersionedBlobService, 033 CarbonModelDownloader): GET /api/appversion/{guid} answers from
// data/helium.json for an app (its product platform id), a settings blob (its StoreUrl serves the
// settings JSON, GET /api/blob/{id}/{version}) or a workflow package (its RecommendedVersion names
// the blob to download). Versions go out as {"_Major","_Minor","_Build","_Revision"} objects, -1
// for a part not given. An id it does not know gets a null body, which the client reports as an
// invalid product id. The file is read on every request, so an edit takes effect at once.
using System.Text.Json.Nodes;

namespace Servers;

public static class Helium
{
    public static void Map(RouteGroupBuilder group, Paths paths)
    {
        group.MapGet("/api/appversion/{id}", (string id, HttpContext context) =>
        {
            if (!Guid.TryParse(id, out var guid))
                return Results.BadRequest("not a guid: " + id);
            var data = paths.ReadData("helium.json");
            var expiry = DateTime.UtcNow.Date.AddDays(data["infoValidDays"]?.GetValue<int>() ?? 7);
            var origin = "https://" + context.Request.Host.Value;

            var entry = Find(data["apps"], "productPlatformId", guid);
            if (entry != null)
                return Answer(guid, (string)entry["latest"], (string)entry["recommended"], (string)entry["minimum"], expiry,
                    (string)entry["storeUrl"], (bool?)entry["isDownloadable"] ?? true, (string)entry["appName"], (string)entry["platform"]);

            entry = Find(data["settings"], "id", guid);
            if (entry != null)
            {
                var version = (string)entry["version"];
                return Answer(guid, version, version, version, expiry, $"{origin}/api/blob/{Json.Id(guid)}/{version}", true, (string)entry["name"], "Any");
            }

            entry = Find(data["packages"], "id", guid);
            if (entry != null)
            {
                var versions = entry["versions"].AsObject().Select(p => Version.Parse(p.Key)).OrderBy(v => v).ToList();
                return Answer(guid, versions.Last().ToString(), (string)entry["recommended"], versions.First().ToString(), expiry,
                    null, true, (string)entry["name"], "Any");
            }

            return Results.Text("null", "application/json");
        });

        // The settings blob at the StoreUrl given above: the settings JSON as the file holds it,
        // "$type" first (034 VersionedBlob reads it with Newtonsoft's TypeNameHandling.Auto).
        group.MapGet("/api/blob/{id}/{version}", (string id, string version) =>
        {
            var entry = Guid.TryParse(id, out var guid) ? Find(paths.ReadData("helium.json")["settings"], "id", guid) : null;
            if (entry == null || (string)entry["version"] != version)
                return Results.NotFound();
            Console.WriteLine($"Helium: settings blob {entry["name"]} {version} read at its StoreUrl");
            return Results.Text(File.ReadAllText(Path.Combine(paths.Data, (string)entry["file"])), "application/json");
        });
    }

    private static JsonNode Find(JsonNode list, string key, Guid id) =>
        list?.AsArray().FirstOrDefault(e => Guid.TryParse((string)e[key], out var g) && g == id);

    private static IResult Answer(Guid id, string latest, string recommended, string minimum, DateTime expiry, string storeUrl,
        bool isDownloadable, string appName, string platform)
    {
        var body = new JsonObject
        {
            ["ProductPlatformId"] = Json.Id(id),
            ["LatestVersion"] = VersionObject(latest),
            ["RecommendedVersion"] = VersionObject(recommended),
            ["MinimumVersion"] = VersionObject(minimum),
            ["InfoExpiryDate"] = expiry.ToString("yyyy-MM-ddTHH:mm:ssZ"),
            ["StoreUrl"] = storeUrl,
            ["IsDownloadable"] = isDownloadable,
            ["AppName"] = appName,
            ["Platform"] = platform,
        };
        return Results.Text(body.ToJsonString(Json.Out), "application/json");
    }

    /// <summary>"1.2.0" → {"_Major":1,"_Minor":2,"_Build":0,"_Revision":-1}.</summary>
    private static JsonObject VersionObject(string text)
    {
        var version = Version.Parse(text);
        return new JsonObject
        {
            ["_Major"] = version.Major,
            ["_Minor"] = version.Minor,
            ["_Build"] = version.Build,
            ["_Revision"] = version.Revision,
        };
    }
}
