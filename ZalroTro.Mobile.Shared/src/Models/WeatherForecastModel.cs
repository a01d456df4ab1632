/*
 * Gives Newtonsoft.Json a typed shape for a forecast document, with the same nesting as
 * WeatherForecastHourlyModel. It differs in three ways: timestamps are DateTime, temperatureTrend
 * is a string and the update time is named updateTime. RootProperties describes the whole
 * document, WeatherProperties holds the periods list and an elevation, and the top-level members
 * hold one instance of each nested type.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.Models
{
    public class WeatherForecastModel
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
            /// <summary>
            /// A DateTime has no offset field, so the offset in a timestamp is not kept in the
            /// value. Code comparing these times with the hourly model's DateTimeOffset values must
            /// allow for that.
            /// </summary>
            public DateTime startTime { get; set; }
            public DateTime endTime { get; set; }
            public bool isDaytime { get; set; }
            public int temperature { get; set; }
            public string temperatureUnit { get; set; }
            public string temperatureTrend { get; set; }
            public string windSpeed { get; set; }
            public string windDirection { get; set; }
            public string icon { get; set; }
            public string shortForecast { get; set; }
            public string detailedForecast { get; set; }
        }

        public class WeatherProperties
        {
            public DateTime updated { get; set; }
            public string units { get; set; }
            public string forecastGenerator { get; set; }
            public DateTime generatedAt { get; set; }
            /// <summary>
            /// The hourly model has no updateTime member, so this key binds only in this model.
            /// </summary>
            public DateTime updateTime { get; set; }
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
