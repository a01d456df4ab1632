using Android.App;
using Android.Content.PM;
using Android.OS;
using ZalroTro.Mobile.Android.UI.Tools;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The launcher. It stays at the bottom of the stack [Splash, Login, Main] and opens Login once;
    /// when it comes back on top with nothing above it, Login has been closed and the app ends.
    /// </summary>
    [Activity(Label = "ZalroTro", MainLauncher = true, Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        private bool loginStarted;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            loginStarted = bundle != null && bundle.GetBoolean(nameof(loginStarted));
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (!loginStarted)
            {
                loginStarted = true;
                StartActivity(typeof(Login));
            }
            else if (ActivityStackManager.Instance == null || ActivityStackManager.Instance.IsOnlySplash)
            {
                Finish();
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutBoolean(nameof(loginStarted), loginStarted);
            base.OnSaveInstanceState(outState);
        }
    }
}
