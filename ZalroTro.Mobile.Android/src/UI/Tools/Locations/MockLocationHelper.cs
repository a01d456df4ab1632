using System;
using Android.OS;
using Android.Provider;

namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
    /// <summary>
    /// Used for Xamarin to determine if the location created is a mock location
    /// </summary>
    public class MockLocationHelper
    {
        private global::Android.Locations.Location lastMockLocation;
        /// <summary>
        /// History lives in the instance, so the same helper must see successive readings.
        /// </summary>
        private int numGoodReadings;

        public MockLocationHelper()
        {

        }

        /// <summary>
        /// isMockLoc is the caller's flag and is returned unchanged for a null location. Below API
        /// 18, any AllowMockLocation value other than "0" counts as mocked.
        /// </summary>
        public bool IsMockLocation(global::Android.Locations.Location location, bool isMockLoc)
        {
            bool isMockLocation = isMockLoc;

            if (location != null)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr2)
                {
                    isMockLocation = !IsLocationPlausible(location, isMockLocation);
                }
                else
                {
                    isMockLocation = !Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, Settings.Secure.AllowMockLocation).Equals("0");
                }
            }

            return isMockLocation;
        }

        private bool IsLocationPlausible(global::Android.Locations.Location location, bool isMockLoc)
        {
            // Capped at 1,000,000 so a long run of good readings cannot overflow.
            var isMocked = Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr2 && isMockLoc;

            if (isMocked)
            {
                lastMockLocation = location;
                numGoodReadings = 0;
            }
            else
                numGoodReadings = Math.Min(numGoodReadings + 1, 1000000);

            // Twenty consecutive unmocked readings clear the last mock position.
            if (numGoodReadings >= 20) // arbitrary
                lastMockLocation = null;

            if (lastMockLocation == null)
                return true;

            // We only should get here if we got a bad (stationary mocked) reading within the last 20 updates

            // Check that the change is huge, and that the accuracy is high - ie not a stationary Gemini or similar replaying a single fake point.
            var d = location.DistanceTo(lastMockLocation);

            // DistanceTo is in meters, so a reading within 1000 m of the last mock stays flagged.
            if (d > 1000)
                return true; // Moved a long way from a mock provider, assume the user fixed it.
            else
                return false; // Got a mock reading within a short distance of a real mock reading
        }
    }
}
