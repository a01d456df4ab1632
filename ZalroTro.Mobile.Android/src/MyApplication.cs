using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Tools;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The application: it tracks the activity stack and saves uncaught Java exceptions from the start.
    /// </summary>
    [Application]
    public class MyApplication : Application
    {
        public MyApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterActivityLifecycleCallbacks(new ActivityStackManager());
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = new JavaExceptionHandler();
        }

        /// <summary>
        /// Ends the server session and finishes every activity but Login and the splash, so Login is on
        /// top again. When Login is gone too, the app starts over at the splash.
        /// </summary>
        public static void LogoutAndRestartApp()
        {
            ThreadPool.QueueUserWorkItem(async _ => await LogoutSessionTask.Logout().ConfigureAwait(false));

            ActivityStackManager.Instance?.EmptyStack();

            var login = Login.loginContext;
            if (login == null || login.IsFinishing || login.IsDestroyed)
            {
                var intent = new Intent(Context, typeof(SplashActivity));
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                Context.StartActivity(intent);
            }
        }
    }
}
