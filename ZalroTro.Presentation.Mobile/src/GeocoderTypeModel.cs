/*
 * Holds which geocoder the app uses. One shared default instance starts set to Google.
 */
namespace ZalroTro.Presentation.Mobile
{
    public class GeocoderTypeModel
    {


        /// <summary>
        /// The static reference cannot be replaced, but its GeocoderType can be changed, and every
        /// reader of CurrentGeocoder then sees the new value.
        /// </summary>
        public static GeocoderTypeModel CurrentGeocoder { get; } = new GeocoderTypeModel() { GeocoderType = Enums.GeocoderType.Google};
        public Enums.GeocoderType GeocoderType { get; set; }
      



    }
}
