/*
 * Receives Firebase message intents. When the extras carry both "ID" and "message", it stores an
 * alert record and posts a custom-layout system notification before passing the intent to the base
 * handler. NotificationHelper picks a path by OS version: API 26 and later register a channel and
 * use a builder, while older systems use the legacy Notification constructor. Both paths end in
 * CreateNotificationUI, which chooses an ID, fills the remote views, attaches a pending intent to
 * PushNotificationStartActivity and notifies. Each entry point runs inside CatchAndLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Firebase.Messaging;
using ZalroTro.Mobile.Android.UI.Views;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.DataAccess;
namespace ZalroTro.Mobile.Android.UI.Tools.PushNotification
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFcmFirebaseListenerService : FirebaseMessagingService
    {
        private static readonly CatchLogger logger = new CatchLogger(nameof(MyFcmFirebaseListenerService));

        // Both keys must be present for the custom alert. The "ID" extra is stored as the user
        // name, with a fixed title and alert type 0. base.HandleIntent runs whether or not the
        // keys exist.
        public override void HandleIntent(Intent intent)
        {
            logger.CatchAndLog($"{nameof(MyFcmFirebaseListenerService)}.{nameof(HandleIntent)}", new { intent = intent.Serializable() }, () =>
            {
                if (intent.Extras?.ContainsKey("ID") == true && intent.Extras?.ContainsKey("message") == true)
                {
                    var title = "Push Notification";
                    var messageText = intent.Extras.GetString("message");
                    var alertType = 0;
                    var userName = intent.Extras.GetString("ID");

                    NotificationHelper.SaveAlert(title, messageText, alertType, userName);
                    NotificationHelper.ShowBanner(title, messageText);
                }

                base.HandleIntent(intent);
            });
        }

        // This adds only logging around the base implementation.
        public override void OnMessageReceived(RemoteMessage message)
        {
            logger.CatchAndLog($"{nameof(MyFcmFirebaseListenerService)}.{nameof(OnMessageReceived)}", new { message }, () => base.OnMessageReceived(message));
        }
    }

    public static class NotificationHelper
    {
        private static readonly string ZALROTRO_CHANNEL = "zalroTro.mobile";
        private static readonly int NOTIFY_ID = 1000;
        /// <summary>
        /// -1 means the counter for API 22 and earlier has not been seeded yet.
        /// </summary>
        private static int NotificationIDForOlderDevices = -1;
        /// <summary>
        /// This evaluates to 55 and serves as the shared ID once too many notifications are active.
        /// </summary>
        public static int MaxNotificationId { get { return MinNotificationId + 50; } }

        public static int MinNotificationId { get { return 5; } }

        /// <summary>
        /// The default empty handler keeps the event non-null unless a caller assigns null.
        /// SaveAlert raises it with a null sender.
        /// </summary>
        public static EventHandler ReceivedNotification { get; set; } = (a, b) => { };

        /// <summary>
        /// The record is stored before the event fires, so subscribers that reload alerts see the
        /// new one.
        /// </summary>
        public static void SaveAlert(string title, string desc, int alertType, string userName)
        {
            DataContext.AddAlertRecord(title, desc, alertType, userName);
            ReceivedNotification?.Invoke(null, new EventArgs());
        }

        public static void ShowBanner(string title, string desc)
        {
            int osBuildVersion = (int)Build.VERSION.SdkInt;

            if (osBuildVersion < (int)BuildVersionCodes.O)
                CreateNotificationPre26(title, desc);
            else
                CreateNotificationAndChannel(title, desc);
        }


        /// <summary>
        /// The channel is registered on every call with the same ID, high importance, vibration and
        /// public lock-screen visibility. Android treats re-creating an existing channel with its
        /// original values as no change.
        /// </summary>
        private static void CreateNotificationAndChannel(string title, string messageText)
        {
            var notificationChannelName = "Urgent";
            var importance = NotificationImportance.High;

            //*** For Android 8.0 (Oreo API=26)
            //Make Channels if on higher OS version; otherwise wont see notifications (ios doesnt need this step)
            NotificationManager notificationManager = Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;
            NotificationChannel notificationChannel = new NotificationChannel(ZALROTRO_CHANNEL, notificationChannelName, importance);
            notificationChannel.EnableVibration(true);
            notificationChannel.LockscreenVisibility = NotificationVisibility.Public;
            notificationManager.CreateNotificationChannel(notificationChannel);

            RemoteViews contentView = new RemoteViews(Application.Context.PackageName, Resource.Layout.PushNotification);

            Notification.Builder builder = new Notification.Builder(Application.Context, ZALROTRO_CHANNEL)
                .SetContentTitle(title)
                .SetSmallIcon(Resource.Drawable.ic_fc_app_logo)
                .SetContentText(messageText)
                .SetCustomContentView(contentView)
                .SetChannelId(ZALROTRO_CHANNEL);

            CreateNotificationUI(title, messageText, builder.Build(), contentView);
        }

        private static void CreateNotificationPre26(string title, string desc)
        {
            // Deprecated in API 26
            Notification notification = new Notification(Resource.Drawable.ic_fc_app_logo, title, Java.Lang.JavaSystem.CurrentTimeMillis());
            RemoteViews contentView = new RemoteViews(Application.Context.PackageName, Resource.Layout.PushNotification);
            CreateNotificationUI(title, desc, notification, contentView);
        }

        private static void CreateNotificationUI(string title, string messageText, Notification notification, RemoteViews contentView)
        {
            NotificationManager notificationManager = Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;
            int notificationID;

            // On API 22 and earlier, IDs come from a static counter seeded once from the highest
            // stored alert record, or 100 if there is none. A maximum of 37 gives IDs 37, 38 and
            // so on, and the counter resets only when the process restarts.
            if ((Build.VERSION.SdkInt <= BuildVersionCodes.LollipopMr1))
            { //Below OS version Android Marshmallow - This is a temp fix for now
                if (NotificationIDForOlderDevices == -1)
                {
                    NotificationIDForOlderDevices = DataContext.GetMaxAlertRecord() ?? 100;
                }
                notificationID = NotificationIDForOlderDevices++;
            }
            else
            {
                var activeNotifications = notificationManager.GetActiveNotifications();
                notificationID = NextId(activeNotifications);
                // With 48 or more active notifications, the new one uses ID 55 with a generic
                // message and auto-cancel. Later overflow notifications replace it instead of
                // stacking. The count includes every active notification, not only those numbered
                // 5 to 55.
                if (activeNotifications.Count() >= 48)
                {
                    notificationID = MaxNotificationId;//recycle
                    messageText = "You have more Zalrotro notifications. Please log into the app to see them.";
                    notification.Flags = notification.Flags | NotificationFlags.AutoCancel;
                }
            }

            // The shown text, which may be the overflow text, travels to the opened activity as
            // the "Message" extra.
            Intent resultIntent = new Intent(Application.Context, typeof(PushNotificationStartActivity));
            resultIntent.PutExtra("Message", messageText);
            contentView.SetImageViewResource(Resource.Id.notificationIcon, Resource.Drawable.ic_fc_notification_icon);
            contentView.SetTextViewText(Resource.Id.notificationTitle, title);
            contentView.SetTextViewText(Resource.Id.notificationDesc, messageText);
            
            // setting launch activity after click on notification
            PendingIntent pResultIntent = PendingIntent.GetActivity(Application.Context, notificationID, resultIntent, PendingIntentFlags.UpdateCurrent);
            contentView.SetOnClickPendingIntent(Resource.Id.notificationDesc, pResultIntent);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
            {
                notification.BigContentView = contentView;
            }

            notification.ContentView = contentView;
            notification.Defaults = NotificationDefaults.Sound;
            notification.ContentIntent = pResultIntent;

            notificationManager.Notify(notificationID, notification);
        }
        /// <summary>
        /// This returns the lowest unused ID counting up from 5. Active IDs 5, 6 and 8 give 7, and
        /// no active notifications gives 5.
        /// </summary>
        private static int NextId(IEnumerable<global::Android.Service.Notification.StatusBarNotification> notes)
        {
            if (!notes.Any())
            {
                return MinNotificationId;
            }

            var id = MinNotificationId;
            while (notes.Any(n => n.Id == id))
            {
                id = id + 1;
            }
            return id;
        }
    }
}
