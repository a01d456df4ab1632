/*
 * Adapts a C# delegate to the Google Maps map-ready callback, so a GoogleMap can be handled with a
 * lambda.
 */
using System;
using Android.Gms.Maps;
using Android.Runtime;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class GmapReady : Java.Lang.Object, IOnMapReadyCallback
    {
        private readonly Action<GoogleMap> onReady;

        public GmapReady(Action<GoogleMap> onReady)
        {
            this.onReady = onReady;
        }

        protected GmapReady(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {
                // A null delegate is skipped. Any exception the delegate throws is caught and
                // written to the console rather than passed back into the Java callback.
                onReady?.Invoke(googleMap);
            }
            catch (Exception e)
            {
                Console.WriteLine("$lala => " + e);
            }
        }
    }
}
