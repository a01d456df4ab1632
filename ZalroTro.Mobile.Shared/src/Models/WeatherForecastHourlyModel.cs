/*
 * Gives Newtonsoft.Json a typed shape for a forecast document. RootProperties describes the whole
 * document: a geometry, and properties whose periods list holds one PeriodProperties per entry.
 * WeatherProperties reuses ElevationProperties and PeriodProperties. The top-level members hold
 * one instance of each nested type, and nothing here parses or checks values. Times use
 * DateTimeOffset, so the offset written in each timestamp is kept.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.Models
{
    public class WeatherForecastHourlyModel
    {
        public string Type { get; set; }
        public GeometryProperties Geometry { get; set; }
        public ElevationProperties Elevation { get; set; }
        public PeriodProperties Period { get; set; }
        public WeatherProperties Properties { get; set; }
        public RootProperties Root { get; set; }
        public class GeometryProperties
        {
            public string type { get; set; }
            /// <summary>
            /// Three nesting levels of numbers. It stays null when the key is absent from the JSON.
            /// </summary>
            public List<List<List<double>>>? coordinates { get; set; }
        }

        public class ElevationProperties
        {
            public double value { get; set; }
            public string unitCode { get; set; }
        }

        public class PeriodProperties
        {
            public int number { get; set; }
            public string name { get; set; }
            public DateTimeOffset startTime { get; set; }
            public DateTimeOffset endTime { get; set; }
            public bool isDaytime { get; set; }
            public int temperature { get; set; }
            public string temperatureUnit { get; set; }
            /// <summary>
            /// Typed as object so that whatever JSON value appears, including null, binds here;
            /// WeatherForecastModel types the same field as string.
            /// </summary>
            public Object temperatureTrend { get; set; }
            public string windSpeed { get; set; }
            public string windDirection { get; set; }
            public string icon { get; set; }
            public string shortForecast { get; set; }
            public string detailedForecast { get; set; }
        }

        public class WeatherProperties
        {
            public DateTimeOffset updated { get; set; }
            public string units { get; set; }
            public string forecastGenerator { get; set; }
            public DateTimeOffset generatedAt { get; set; }
            public DateTimeOffset upDateTimeOffset { get; set; }
            public string validTimes { get; set; }
            public ElevationProperties elevation { get; set; }
            /// <summary>
            /// Stays null when the key is absent; otherwise it keeps the order of the JSON array.
            /// </summary>
            public List<PeriodProperties>? periods { get; set; }
        }

        public class RootProperties
        {
            [Newtonsoft.Json.JsonProperty("@context")]
            public List<object> Context { get; set; }
            public string type { get; set; }
            public GeometryProperties geometry { get; set; }
            public WeatherProperties properties { get; set; }
        }
    }
}
