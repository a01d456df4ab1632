/*
 * Gives Newtonsoft.Json a typed shape for a location lookup document. RootProperties holds a
 * single-position geometry and a PropertiesInfo with grid indices, several string links and a
 * relativeLocation. PropertiesInfo and RelativeLocationProperties refer to each other, so one
 * class describes both the outer record and the nearby place's city, state, distance and bearing.
 * Fields missing at either level keep their defaults, null or 0. The top-level members hold one
 * instance of each nested type and are not filled by the nested classes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.Models
{
    public class WeatherModel
    {
        public GeometryProperties Geometry { get; set; }
        public DistanceProperties Distance { get; set; }
        public BearingProperties Bearing { get; set; }
        public PropertiesInfo Properties { get; set; }
        public RelativeLocationProperties RelativeLocation { get; set; }
        public RootProperties Root { get; set; }
        public class GeometryProperties
        {
            public string type { get; set; }
            /// <summary>
            /// One flat list of numbers for a single position, unlike the three-level coordinates
            /// in the forecast models.
            /// </summary>
            public List<double>? coordinates { get; set; }
        }

        public class DistanceProperties
        {
            public double value { get; set; }
            public string unitCode { get; set; }
        }

        public class BearingProperties
        {
            /// <summary>
            /// Bearing is an int while distance is a double, so bearing expects a whole number.
            /// </summary>
            public int value { get; set; }
            public string unitCode { get; set; }
        }

        public class PropertiesInfo
        {
            public string city { get; set; }
            public string state { get; set; }
            public DistanceProperties distance { get; set; }
            public BearingProperties bearing { get; set; }
            [Newtonsoft.Json.JsonProperty("@id")]
            public string Id { get; set; }
            [Newtonsoft.Json.JsonProperty("@type")]
            public string Type { get; set; }
            public string cwa { get; set; }
            public string forecastOffice { get; set; }
            public string gridId { get; set; }
            /// <summary>
            /// gridX and gridY are whole-number indices that go with gridId.
            /// </summary>
            public int gridX { get; set; }
            public int gridY { get; set; }
            public string forecast { get; set; }
            public string forecastHourly { get; set; }
            public string forecastGridData { get; set; }
            public string observationStations { get; set; }
            /// <summary>
            /// This link is recursive: the nested properties object is again a PropertiesInfo, and
            /// its own relativeLocation is usually absent and stays null.
            /// </summary>
            public RelativeLocationProperties? relativeLocation { get; set; }
            public string forecastZone { get; set; }
            public string county { get; set; }
            public string fireWeatherZone { get; set; }
            public string timeZone { get; set; }
            public string radarStation { get; set; }
        }

        public class RelativeLocationProperties
        {
            public string type { get; set; }
            public GeometryProperties? geometry { get; set; }
            public PropertiesInfo properties { get; set; }
        }

        public class RootProperties
        {
            [Newtonsoft.Json.JsonProperty("@context")]
            public List<object> Context { get; set; }
            public string id { get; set; }
            public string type { get; set; }
            public GeometryProperties geometry { get; set; }
            public PropertiesInfo properties { get; set; }
        }
    }
}
