/*
 * Reports two device conditions for the Android app: whether an active network connection is
 * usable, and whether power saving is on. Both static methods read system services or settings
 * through the application context. Any exception is written to the console and turned into false,
 * so a failed check reads as offline or not saving power instead of surfacing an error.
 */
using ZalroTro.Mobile.Shared.Services;
using ZalroTro.Mobile.Shared.Tools;

namespace ZalroTro.Mobile.Android
{
    public static class AppStatusTools
    {
        /// <summary>
        /// Check if your Application has Internet access
        /// </summary>
        public static bool IsOnline()
        {
            // Starts false so that a failure anywhere in the lookup leaves the result as offline.
            bool OnlineStatus = false;
            try
            {
                var cm = (global::Android.Net.ConnectivityManager)global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.ConnectivityService);
                var netInfo = cm.ActiveNetworkInfo;
                // Offline when there is no active network at all (null), or when one exists but is
                // not both available and connected.
                OnlineStatus = (netInfo != null) && netInfo.IsAvailable && netInfo.IsConnected;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            return OnlineStatus;
        }

        /// <summary>
        /// Check if Power savings are enabled, and if so get the status
        /// </summary>
        public static bool IsPowerSavingMode()
        {
            try
            {
                global::Android.OS.PowerManager powerManager = (global::Android.OS.PowerManager)global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.PowerService);
                // The platform flag is only read on Lollipop and later; on older versions, or when
                // it is off, the check falls through to the settings keys below.
                if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop && powerManager.IsPowerSaveMode)
                {
                    return true;
                }
                // A key that is absent yields null, which never matches "1", so it counts as not
                // enabled.
                var powerSaverStatus = global::Android.Provider.Settings.System.GetString(global::Android.App.Application.Context.ContentResolver, "psm_switch");
                if (powerSaverStatus == "1")
                {
                    return true;
                }
                powerSaverStatus = global::Android.Provider.Settings.System.GetString(global::Android.App.Application.Context.ContentResolver, "user_powersaver_enable");
                if (powerSaverStatus == "1")
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                return false;
            }
        }
    }
}
