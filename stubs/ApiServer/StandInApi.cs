// Stand-in for the two web APIs the app calls and that can't be reached here: the locations API
// (earth911.getFamilies, getMaterials, searchLocations, getLocationDetails) and the address
// autocomplete (json?input=...). It answers from data.json, bound to 127.0.0.1.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class StandInApi
{
    const double EarthRadiusMiles = 3958.8;

    public static void Main(string[] args)
    {
        Build(args).Run();
    }

    /// <summary>
    /// The server, listening where --urls says (e.g. http://127.0.0.1:5080).
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.Create(args);
        var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
        var families = data["families"].AsArray();
        var materials = data["materials"].AsArray();
        var locations = data["locations"].AsArray();
        var addresses = data["addresses"].AsArray();

        app.MapGet("/earth911.getFamilies", (HttpRequest request) => Answer(request, families));
        app.MapGet("/earth911.getMaterials", (HttpRequest request) => Answer(request, materials));

        app.MapGet("/earth911.searchLocations", (HttpRequest request) =>
        {
            var query = request.Query;
            if (!double.TryParse(query["latitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude) ||
                !double.TryParse(query["longitude"], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude) ||
                string.IsNullOrEmpty(query["material_id"]))
                return Results.BadRequest(new { error = "latitude, longitude and material_id are required" });

            var found = locations
                .Where(l => l["materials"].AsArray().Any(m => (string)m == query["material_id"]))
                .Select(l => new JsonObject
                {
                    ["location_id"] = (string)l["location_id"],
                    ["description"] = (string)l["description"],
                    ["latitude"] = (double)l["latitude"],
                    ["longitude"] = (double)l["longitude"],
                    ["distance"] = Math.Round(Miles(latitude, longitude, (double)l["latitude"], (double)l["longitude"]), 2)
                });
            return Answer(request, new JsonArray(found.ToArray<JsonNode>()));
        });

        app.MapGet("/earth911.getLocationDetails", (HttpRequest request) =>
        {
            var location = locations.FirstOrDefault(l => (string)l["location_id"] == request.Query["location_id"]);
            if (location == null)
                return Results.NotFound(new { error = "location not found" });

            var detail = location.DeepClone().AsObject();
            detail["materials"] = new JsonArray(detail["materials"].AsArray()
                .Select(id => materials.First(m => (string)m["material_id"] == (string)id))
                .Select(m => (JsonNode)new JsonObject { ["material_id"] = (string)m["material_id"], ["description"] = (string)m["description"] })
                .ToArray());
            return Answer(request, detail);
        });

        app.MapGet("/json", (HttpRequest request) =>
        {
            if (string.IsNullOrEmpty(request.Query["key"]))
                return Results.Json(new { status = "REQUEST_DENIED", predictions = new object[0] }, statusCode: 403);

            string input = request.Query["input"];
            var predictions = addresses
                .Where(a => !string.IsNullOrEmpty(input) && ((string)a["description"]).Contains(input, StringComparison.OrdinalIgnoreCase))
                .Select(a => a.DeepClone())
                .ToArray();
            return Results.Json(new JsonObject
            {
                ["status"] = predictions.Length > 0 ? "OK" : "ZERO_RESULTS",
                ["predictions"] = new JsonArray(predictions)
            });
        });

        return app;
    }

    static IResult Answer(HttpRequest request, JsonNode result)
    {
        if (string.IsNullOrEmpty(request.Query["api_key"]))
            return Results.Json(new { error = "api_key is required" }, statusCode: 403);

        return Results.Json(new JsonObject
        {
            ["num_results"] = result is JsonArray list ? list.Count : 1,
            ["result"] = result.DeepClone()
        });
    }

    /// <summary>
    /// Great-circle distance in miles (haversine).
    /// </summary>
    static double Miles(double latitude1, double longitude1, double latitude2, double longitude2)
    {
        double Radians(double degrees) => degrees * Math.PI / 180;
        var dLatitude = Radians(latitude2 - latitude1);
        var dLongitude = Radians(longitude2 - longitude1);
        var a = Math.Pow(Math.Sin(dLatitude / 2), 2) +
                Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(dLongitude / 2), 2);
        return 2 * EarthRadiusMiles * Math.Asin(Math.Sqrt(a));
    }
}
