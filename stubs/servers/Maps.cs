// Stand-in for the map look-ups the apps call, over the places of data/places.json:
//   places.services.example/places/v1/autosuggest?q=&result_types=&size=&in=&app_id=&app_code=
//       the HERE Places auto-suggest reply that 002's SyretiaSearchbar and
//       HerePlacesAutocompleteControlViewModel read: {"results":[{title, vicinity ("<br/>" between
//       lines), position [lat, lng], …}]}, the places whose name or address holds every word
//       typed, nearest to "in" first
//   maps.googleapis.com/maps/api/geocode/json?latlng=lat,lng&key=…
//       the Google reverse geocoder reply that 036 GeocoderHelper reads: the nearest place within
//       25 km, as address_components (street_number, route, sublocality, locality,
//       administrative_area_level_1, country, postal_code) and formatted_address
using System.Globalization;
using System.Text.Json.Nodes;

namespace Servers;

/// <summary>
/// Reads data/places.json afresh on each request and answers both look-ups from it. Auto-suggest
/// keeps places whose title or address contains every typed word as a plain case-insensitive
/// substring, so a query with no words gives no results. Reverse geocoding gives only the single
/// nearest place within 25 km.
/// </summary>
public static class Maps
{
    public static void Map(RouteGroupBuilder places, RouteGroupBuilder geocoder, Paths paths)
    {
        places.MapGet("/places/v1/autosuggest", (HttpContext context) =>
        {
            var query = context.Request.Query;
            if (string.IsNullOrEmpty(query["app_id"]) || string.IsNullOrEmpty(query["app_code"]))
                return Results.Text(new JsonObject { ["message"] = "app_id and app_code are required" }.ToJsonString(Json.Out), "application/json", statusCode: 401);
            var words = ((string)query["q"] ?? string.Empty).Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            var size = int.TryParse(query["size"], out var n) && n > 0 ? n : 10;
            var (nearLat, nearLng) = Point(((string)query["in"] ?? string.Empty).Split(';')[0]);
            var results = Places(paths)
                .Where(p => words.Length > 0 && words.All(w => (Title(p) + " " + Address(p)).Contains(w, StringComparison.OrdinalIgnoreCase)))
                .OrderBy(p => nearLat == null ? 0 : Distance(nearLat.Value, nearLng.Value, Lat(p), Lng(p)))
                .Take(size)
                .Select(p => (JsonNode)new JsonObject
                {
                    ["title"] = Title(p),
                    ["highlightedTitle"] = Title(p),
                    ["vicinity"] = Street(p) + "<br/>" + Locality(p),
                    ["highlightedVicinity"] = Street(p) + "<br/>" + Locality(p),
                    ["position"] = new JsonArray(Lat(p), Lng(p)),
                    ["category"] = (string)p["category"],
                    ["resultType"] = "place",
                    ["type"] = "urn:nlp-types:place",
                    ["id"] = (string)p["id"],
                })
                .ToArray();
            return Results.Text(new JsonObject { ["results"] = new JsonArray(results) }.ToJsonString(Json.Out), "application/json");
        });

        geocoder.MapGet("/maps/api/geocode/json", (HttpContext context) =>
        {
            var query = context.Request.Query;
            if (string.IsNullOrEmpty(query["key"]))
                return Results.Text(new JsonObject { ["results"] = new JsonArray(), ["status"] = "REQUEST_DENIED", ["error_message"] = "You must use an API key." }.ToJsonString(Json.Out), "application/json");
            var (lat, lng) = Point(query["latlng"]);
            if (lat == null)
                return Results.Text(new JsonObject { ["results"] = new JsonArray(), ["status"] = "INVALID_REQUEST" }.ToJsonString(Json.Out), "application/json");
            var nearest = Places(paths)
                .Select(p => (Place: p, Km: Distance(lat.Value, lng.Value, Lat(p), Lng(p))))
                .Where(p => p.Km <= 25)
                .OrderBy(p => p.Km)
                .Select(p => p.Place)
                .FirstOrDefault();
            if (nearest == null)
                return Results.Text(new JsonObject { ["results"] = new JsonArray(), ["status"] = "ZERO_RESULTS" }.ToJsonString(Json.Out), "application/json");

            var address = nearest["address"];
            // Every component carries "political" and the same long and short name, and a missing
            // field gives an empty name rather than leaving the component out, unlike Google's
            // geocoder, where short_name can be an abbreviation such as a country code.
            JsonNode Component(string key, string type) => new JsonObject
            {
                ["long_name"] = (string)address[key] ?? string.Empty,
                ["short_name"] = (string)address[key] ?? string.Empty,
                ["types"] = new JsonArray(type, "political"),
            };
            var result = new JsonObject
            {
                ["address_components"] = new JsonArray(
                    Component("streetNumber", "street_number"), Component("route", "route"), Component("suburb", "sublocality"),
                    Component("city", "locality"), Component("province", "administrative_area_level_1"),
                    Component("country", "country"), Component("postalCode", "postal_code")),
                ["formatted_address"] = Street(nearest) + ", " + Locality(nearest) + ", " + (string)address["postalCode"] + ", " + (string)address["country"],
                ["geometry"] = new JsonObject
                {
                    ["location"] = new JsonObject { ["lat"] = Lat(nearest), ["lng"] = Lng(nearest) },
                    ["location_type"] = "ROOFTOP",
                },
                ["types"] = new JsonArray("street_address"),
            };
            return Results.Text(new JsonObject { ["results"] = new JsonArray(result), ["status"] = "OK" }.ToJsonString(Json.Out), "application/json");
        });
    }

    private static IEnumerable<JsonNode> Places(Paths paths) => paths.ReadData("places.json").AsArray();

    private static string Title(JsonNode p) => (string)p["title"];

    private static string Street(JsonNode p) => $"{p["address"]["streetNumber"]} {p["address"]["route"]}".Trim();

    private static string Locality(JsonNode p) => $"{p["address"]["suburb"]}, {p["address"]["city"]}";

    private static string Address(JsonNode p) => Street(p) + " " + Locality(p) + " " + (string)p["address"]["province"];

    private static double Lat(JsonNode p) => (double)p["position"][0];

    private static double Lng(JsonNode p) => (double)p["position"][1];

    private static (double?, double?) Point(string text)
    {
        var parts = (text ?? string.Empty).Split(',');
        if (parts.Length == 2
            && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
            && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
            return (lat, lng);
        return (null, null);
    }

    /// <summary>Great-circle distance in km.</summary>
    private static double Distance(double lat1, double lng1, double lat2, double lng2)
    {
        double Radians(double d) => d * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Radians(lat2 - lat1) / 2), 2)
                + Math.Cos(Radians(lat1)) * Math.Cos(Radians(lat2)) * Math.Pow(Math.Sin(Radians(lng2 - lng1) / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }
}
