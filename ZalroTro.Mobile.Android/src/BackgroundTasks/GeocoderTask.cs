using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Locations;
using Android.Util;
using Org.Json;
using ZalroTro.Mobile.Android.UI.Tools.Locations;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    /// <summary>
    /// Turns coordinates into an address with the platform geocoder.
    /// </summary>
    public class GeocoderTask
    {
        /// <summary>
        /// The address lines of the nearest place, or null when the geocoder finds none or fails.
        /// </summary>
        public static async Task<string> PlatformGetPlacemarksAsync(double latitude, double longitude)
        {
            try
            {
                var addresses = await new Geocoder(Application.Context).GetFromLocationAsync(latitude, longitude, 1).ConfigureAwait(false);
                var address = addresses?.FirstOrDefault();
                return address == null ? null : LocationListenerSingleton.Addr2Str(address);
            }
            catch (Java.IO.IOException)
            {
                return null;
            }
        }
    }
}
