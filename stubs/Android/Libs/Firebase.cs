// Stand-in for Firebase (Firebase.Iid / Firebase.Messaging): a registration token per run; messages arrive as the host's `push` starts the app's messaging service, which hands each to HandleIntent.
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        public long CreationTime => 0;
        public string Id => null;
        /// <summary>The registration token Firebase gives this app (a new one each run).</summary>
        public string Token { get; } = "fcm-" + System.Guid.NewGuid().ToString("N");
    }

    public class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }

        public override IBinder OnBind(Intent intent) => null;
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(Bundle data) { Data = data; }
        public Bundle Data { get; }
    }

    public class FirebaseMessagingService : Service
    {
        /// <summary>An incoming push intent: its extras become the message.</summary>
        public virtual void HandleIntent(Intent intent)
        {
            if (intent?.Extras != null) OnMessageReceived(new RemoteMessage(intent.Extras));
        }

        public virtual void OnMessageReceived(RemoteMessage message) { }

        static readonly object deliveries = new object();

        /// <summary>As on a device, deliveries are handled one at a time on a worker thread, after which the service stops.</summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Looper.RunInBackground(() => { lock (deliveries) HandleIntent(intent); AndroidHost.Post(StopSelf); });
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent) => null;
    }
}
