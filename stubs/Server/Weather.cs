// Stand-in for the public weather service the dashboards call (api.weather.gov): points/{lat},{lon} and the day/night and
// hourly forecasts it points to, for the table of points in weather.json; a point not in the table is outside its area (404).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ZalroTro.Server
{
    public class Weather
    {
        readonly JArray points;

        public Weather(string path) { points = (JArray)JObject.Parse(File.ReadAllText(path))["points"]; }

        /// <summary>One GET under /weather/: points/{lat},{lon}, gridpoints/{id}/forecast or gridpoints/{id}/forecast/hourly.</summary>
        public string Handle(string path, string origin, out int status)
        {
            status = 200;
            var parts = path.Split('/');
            var at = parts[0] == "points" && parts.Length == 2
                ? parts[1].Split(',').Select(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : double.NaN).ToArray() : null;
            // A point is in the table when it is within 0.1 degree of a table point's latitude and longitude.
            var point = at?.Length == 2 ? points.FirstOrDefault(p => Math.Abs((double)p["latitude"] - at[0]) <= 0.1 && Math.Abs((double)p["longitude"] - at[1]) <= 0.1)
                : parts[0] == "gridpoints" && parts.Length >= 3 && parts[2] == "forecast" ? points.FirstOrDefault(p => (string)p["id"] == parts[1]) : null;
            if (point == null)
            {
                status = 404;
                return new JObject { ["title"] = "Data Unavailable For Requested Point", ["status"] = 404, ["detail"] = "No forecast for /" + path }.ToString();
            }
            if (at != null)
            {
                var forecast = origin + "/weather/gridpoints/" + point["id"] + "/forecast";
                return new JObject { ["properties"] = new JObject { ["forecast"] = forecast, ["forecastHourly"] = forecast + "/hourly" } }.ToString();
            }
            return Forecast((JArray)point["week"], parts.Length > 3 && parts[3] == "hourly").ToString();
        }

        /// <summary>The week's periods from the current one on: days 6:00-18:00 and nights 18:00-6:00 (the table's week starts
        /// with a day), or each hour from this hour on to the end of the same periods, with the values of the period it falls in.</summary>
        static JObject Forecast(JArray week, bool hourly)
        {
            var now = DateTime.Now;
            var start = now.Date.AddHours(now.Hour < 6 ? -6 : now.Hour < 18 ? 6 : 18);
            var first = now.Hour >= 6 && now.Hour < 18 ? 0 : 1;
            var step = hourly ? 1 : 12;
            var periods = new JArray();
            for (var t = hourly ? now.Date.AddHours(now.Hour) : start; t < start.AddHours(12 * week.Count); t = t.AddHours(step))
            {
                var k = (int)(t - start).TotalHours / 12;
                var p = week[(first + k) % week.Count];
                var day = (first + k) % 2 == 0;
                periods.Add(new JObject
                {
                    ["number"] = periods.Count + 1,
                    ["name"] = hourly ? "" : day && k == 0 ? "Today" : !day && k < 2 ? "Tonight" : t.DayOfWeek + (day ? "" : " Night"),
                    ["startTime"] = t.ToString("yyyy-MM-dd'T'HH:mm:sszzz"), ["endTime"] = t.AddHours(step).ToString("yyyy-MM-dd'T'HH:mm:sszzz"),
                    ["isDaytime"] = day, ["temperature"] = p["temperature"], ["temperatureUnit"] = "F", ["temperatureTrend"] = null,
                    ["windSpeed"] = p["windSpeed"], ["windDirection"] = p["windDirection"], ["shortForecast"] = p["shortForecast"],
                    ["detailedForecast"] = hourly ? "" : $"{p["shortForecast"]}, with a {(day ? "high" : "low")} near {p["temperature"]}. {p["windDirection"]} wind {p["windSpeed"]}.",
                });
            }
            return new JObject { ["properties"] = new JObject { ["units"] = "us", ["generatedAt"] = now.ToString("yyyy-MM-dd'T'HH:mm:sszzz"), ["periods"] = periods } };
        }
    }
}
