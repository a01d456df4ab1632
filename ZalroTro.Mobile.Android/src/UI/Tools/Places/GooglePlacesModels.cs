/*
 * Plain data classes whose lower-case property names mirror the JSON keys of Google geocoding and
 * place autocomplete responses, so a JSON deserializer can fill them by name. GeoCodeJSONClass is
 * the geocoding root: a status plus results, each with address components, a formatted address and
 * geometry. GoogleMapPlaceClass is the autocomplete root: a status plus predictions with their
 * matched substrings and terms.
 */
using System.Collections.Generic;

namespace ZalroTro.Mobile.Android.UI.Tools.Places
{
    public class AddressComponent
    {
        public string long_name { get; set; }
        public string short_name { get; set; }
        public List<string> types { get; set; }
    }

    /// <summary>
    /// This is the north-east corner of a result's bounds, in degrees of latitude and longitude.
    /// </summary>
    public class Northeast
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Southwest
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Bounds
    {
        public Northeast northeast { get; set; }
        public Southwest southwest { get; set; }
    }

    public class Location
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    /// <summary>
    /// Northeast2 and Southwest2 have the same shape as Northeast and Southwest, but are used only
    /// for the viewport.
    /// </summary>
    public class Northeast2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Southwest2
    {
        public double lat { get; set; }
        public double lng { get; set; }
    }

    public class Viewport
    {
        public Northeast2 northeast { get; set; }
        public Southwest2 southwest { get; set; }
    }

    public class Geometry
    {
        public Bounds bounds { get; set; }
        public Location location { get; set; }
        /// <summary>
        /// location_type and status stay raw strings as returned, with no enum mapping.
        /// </summary>
        public string location_type { get; set; }
        public Viewport viewport { get; set; }
    }

    public class Result
    {
        public List<AddressComponent> address_components { get; set; }
        public string formatted_address { get; set; }
        public Geometry geometry { get; set; }
        public string place_id { get; set; }
        public List<string> types { get; set; }
    }

    public class GeoCodeJSONClass
    {
        public List<Result> results { get; set; }
        public string status { get; set; }
    }

    public class Prediction
    {
        public string description { get; set; }
        public string id { get; set; }
        public List<MatchedSubstring> matched_substrings { get; set; }
        public string place_id { get; set; }
        public string reference { get; set; }
        public List<Term> terms { get; set; }
        public List<string> types { get; set; }
    }

    public class GoogleMapPlaceClass
    {
        public List<Prediction> predictions { get; set; }
        public string status { get; set; }
    }

    /// <summary>
    /// The offset and length locate matched text within the prediction's description. For example,
    /// offset 0 and length 4 cover its first four characters.
    /// </summary>
    public class MatchedSubstring
    {
        public int length { get; set; }
        public int offset { get; set; }
    }

    /// <summary>
    /// Offset is where this term's value starts within the description.
    /// </summary>
    public class Term
    {
        public int offset { get; set; }
        public string value { get; set; }
    }
}
