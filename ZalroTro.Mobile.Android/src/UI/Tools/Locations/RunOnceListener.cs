using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Locations;
using Android.OS;
using Android.Runtime;

namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
    /// <summary>
    /// Hands the first location it receives to the callback and then disposes itself.
    /// </summary>
    public class RunOnceListener : Activity, ILocationListener, IDisposable
    {
        private readonly Action<Location> onLocationReceived;
        private bool disposed = false;

        public RunOnceListener(Action<Location> onLocationReceived)
        {
            this.onLocationReceived = onLocationReceived;
        }

        protected RunOnceListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void OnLocationChanged(Location location)
        {
            // The callback runs before disposal is queued, on the thread that delivered the
            // location.
            onLocationReceived(location);

            // keep disposal of this object off the main thread,
            // or else we get a crash from Java
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                // don't know why, but if we dispose of this
                // object "immediately", the GNSS provider stays on
                await Task.Delay(250).ConfigureAwait(false);
                // Skips a second Dispose when the object was already disposed elsewhere during the
                // delay.
                if (!disposed)
                {
                    Dispose();
                }
            });
        }

        // Below are methods that should be implemented as per the needs of the app,
        // here we are not performing any operation on provider enabled/disabled events.

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Set before base disposal so a queued dispose that has not run yet sees it and does
            // nothing.
            disposed = true;

            base.Dispose(disposing);
        }
    }
}
