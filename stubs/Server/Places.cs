// Stand-in for the address lookup service the availability screen calls (Google Places autocomplete and Geocoding: maps/api/place/autocomplete/json?input=
// and maps/api/geocode/json?address=), served under /maps/ from the addresses and coordinates in places.json.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalroTro.Server
{
    public static class Places
    {
        static readonly JArray All = JArray.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "places.json")));

        /// <summary>An autocomplete answers the addresses that contain the input; a geocode the location of the address. A blank input is an invalid request, no match is ZERO_RESULTS, as the real service answers.</summary>
        public static string Handle(string path, NameValueCollection query, out int status)
        {
            status = 200;
            if (path.EndsWith("/place/autocomplete/json"))
            {
                var input = query["input"];
                if (string.IsNullOrEmpty(input)) return JsonConvert.SerializeObject(new { predictions = new object[0], status = "INVALID_REQUEST" });
                var predictions = All.Where(p => ((string)p["address"]).IndexOf(input, StringComparison.OrdinalIgnoreCase) >= 0).Select(p => new { description = (string)p["address"] }).ToList();
                return JsonConvert.SerializeObject(new { predictions, status = predictions.Count > 0 ? "OK" : "ZERO_RESULTS" });
            }
            if (path.EndsWith("/geocode/json"))
            {
                var results = All.Where(p => string.Equals((string)p["address"], query["address"], StringComparison.OrdinalIgnoreCase))
                    .Select(p => new { formatted_address = (string)p["address"], geometry = new { location = new { lat = (double)p["lat"], lng = (double)p["lng"] } } }).ToList();
                return JsonConvert.SerializeObject(new { results, status = results.Count > 0 ? "OK" : "ZERO_RESULTS" });
            }
            status = 404;
            return JsonConvert.SerializeObject(new { status = "NOT_FOUND" });
        }
    }
}
