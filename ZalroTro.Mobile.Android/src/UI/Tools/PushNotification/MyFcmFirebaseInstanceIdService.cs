/*
 * Keeps the device's Firebase instance-ID token registered for push notifications. The static
 * constructor records the app version and logs the current instance state once per process. On a
 * token refresh, re-registration happens only when GlobalContext.UserName is non-blank and
 * DataContext already holds a push record for that user. Register stores the token through
 * DataContext.AddPushNotificationRecord and, only when that returns true, sends it with the
 * Android ID and device model to MyClockService.RegisterDeviceForUser.
 */
using Android.App;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using Firebase.Iid;
using System;
using WebService;
using WebService.ZalroTroMobileService;

namespace ZalroTro.Mobile.Android.UI.Tools.PushNotification
{
    /// <summary>
    /// These attributes let Android start the service for the INSTANCE_ID_EVENT intent action.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFcmFirebaseInstanceIdService : FirebaseInstanceIdService
    {
        static readonly CatchLogger logger;
        // Runs once before the type's first use; the app version is set before the logger is
        // created and the first record is written.
        static MyFcmFirebaseInstanceIdService()
        {
            DroidGlobalContext.AppVersion = Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
            logger = new CatchLogger(nameof(MyFcmFirebaseInstanceIdService));

            // Guards against a null FirebaseInstanceId.Instance so the log record can still be
            // built.
            logger.AddDebugRecord(nameof(MyFcmFirebaseInstanceIdService), "Static Constructor", new
            {
                Instance = FirebaseInstanceId.Instance == null ? null : new
                {
                    FirebaseInstanceId.Instance.CreationTime,
                    FirebaseInstanceId.Instance.Id,
                    FirebaseInstanceId.Instance.Token
                }
            });
        }

        // Returns new token or null if it requires a callback
        public static string Token { get => FirebaseInstanceId.Instance.Token; }

        public static void Register() => logger.CatchAndLog($"{nameof(MyFcmFirebaseInstanceIdService)}.{nameof(Register)}", () =>
        {
            var token = FirebaseInstanceId.Instance.Token;
            var res = DataContext.AddPushNotificationRecord(GlobalContext.UserName, token, true);
            if (res)
            {
                // The Android ID read from secure settings, along with Build.Model, identifies
                // this device to the web service.
                var devId = global::Android.Provider.Settings.Secure.GetString(Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
                var ws = new MyClockService();
                ws.RegisterDeviceForUser(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, token, 0, devId, global::Android.OS.Build.Model);
            }
        });

        public override void OnTokenRefresh() => logger.CatchAndLog($"{nameof(MyFcmFirebaseInstanceIdService)}.{nameof(OnTokenRefresh)}",
            new
            {
                FirebaseInstanceId.Instance.CreationTime,
                FirebaseInstanceId.Instance.Id,
                FirebaseInstanceId.Instance.Token,
            }, () =>
            {
                // With no user name, or no existing push record for that user, the refresh only
                // passes through to the base handler.
                if (!String.IsNullOrWhiteSpace(GlobalContext.UserName))
                {
                    if (DataContext.HasPushRecordForUser(GlobalContext.UserName))
                    {
                        MyFcmFirebaseInstanceIdService.Register();
                    }
                }
                // The base handler is called after the re-registration attempt, inside the same
                // logged block.
                base.OnTokenRefresh();
            });
    }
}
