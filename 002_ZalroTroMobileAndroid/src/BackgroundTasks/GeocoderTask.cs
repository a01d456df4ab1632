using Android.Locations;
using Android.Util;
using Org.Json;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    /// <summary>
    /// Holds no members.
    /// </summary>
    public class GeocoderTask
    {
    }
}
