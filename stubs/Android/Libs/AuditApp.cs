// Stand-in for the AuditApp.Android app-store audit library: no store is reachable, so it reports no update.
using System;
using Android.App;

namespace AuditApp.Android
{
    /// <summary>The dialog the audit shows through (title, buttons, chosen button index); the app sets it.</summary>
    public static class AndroidAuditUtils
    {
        public static Action<Activity, string, string[], Action<int>> RealShow { get; set; }
    }

    public class AndroidPlaystoreAudit
    {
        public static AndroidPlaystoreAudit Instance { get; } = new AndroidPlaystoreAudit();

        /// <summary>Raised when no app store can be opened.</summary>
        public event EventHandler AppStoreNotFound;

        /// <summary>Checks the store listing for a newer version: there is none here, so nothing is shown.</summary>
        public void Run(Activity activity) { }
    }
}

// The app imports these namespaces of the library without using a type from them.
namespace AuditApp.Android.Tools { public static class AuditTools { } }
namespace AuditApp.Android.UI.Supervisor { public static class AuditSupervisorScreens { } }
namespace AuditApp.Android.UI.Activities.PhotoViewer { public static class AuditPhotoViewer { } }
