using Android.App;
using Android.OS;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Opened by a tap on a push notification. A running app is only brought back to the front;
    /// otherwise the app starts at the splash. The message itself is already among the alerts.
    /// </summary>
    [Activity(Label = "ZalroTro", NoHistory = true, Theme = "@android:style/Theme.NoDisplay")]
    public class PushNotificationStartActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            var login = Login.loginContext;
            if (login == null || login.IsFinishing || login.IsDestroyed)
            {
                StartActivity(typeof(SplashActivity));
            }

            Finish();
        }
    }
}
