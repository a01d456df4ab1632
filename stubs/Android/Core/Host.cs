// Stand-in for the Android platform (Mono.Android): the bridge through which the host program plays Android's part.
//
// AndroidHost is what the host (stubs/AndroidHost) uses; the app never calls it.
//   Setup:    ResourceClass (the app's generated Resource type), ResourceFolder (the app's Resources/ folder:
//             layout/*.xml, values/*.xml), AppFolder (files, databases, shared_prefs), PackageName.
//   Start:    Start(appAssembly) creates the [Application] class and launches the MainLauncher activity;
//             CreateApplication(type) and Launch(activityType, intent) do the two steps one by one.
//   UI queue: Pump() runs every queued UI action (Handler.Post, RunOnUiThread from workers, AsyncTask results,
//             activity starts and finishes, fragment commits, awaits resumed on the UI thread); WaitIdle(timeout)
//             pumps until no UI action is due, no AsyncTask runs and no async void handler is pending, and draws
//             a frame (Draw: shown lists lay out their rows, then GlobalLayout/PreDraw) when something changed. Call every input and Pump on ONE thread:
//             the first thread that pumps becomes the UI thread.
//   State:    Activities (the back stack, top last), CurrentActivity, Dialogs (open Dialog/AlertDialog: Title,
//             Message, ButtonTexts), Popups (open PopupWindow), Toasts (every text shown), Services (started
//             services), ExternalIntents (implicit intents: browser, dialer, share ...), Notifications (posted).
//   Views:    VisibleRoots (popups, dialogs, activity: topmost first), FindView(idName) (a shown view by its
//             Resource.Id name), View.IdName, View.IsShown, TextView.Text, CompoundButton.Checked,
//             AdapterView.GetRowViews() (a list's rows rendered by its adapter; ExpandableListView: groups and
//             the children of expanded groups), Activity.FragmentManager.Fragments.
//   Input:    Pick(path) answers the file chooser or camera the app waits on; SetLocation sets the device's position;
//             Back() presses the back key (top popup, dialog, else activity); View.Tap() (touch down/up, then click), View.PerformClick(),
//             TextView.Text = text / TextView.Type(text) (appends, as typing; input filters apply), CompoundButton.Toggle(),
//             AdapterView.PerformItemClick(position), AdapterView.SelectItem(position) (spinners),
//             Dialog.PressButton(text), TextView.OnEditorAction(ImeAction), ScrollView.ScrollToPosition,
//             AbsListView.ScrollToEnd(), AutoCompleteTextView.PerformCompletion(position).
//   Errors:   UnhandledException is raised when a UI action throws (the action is dropped, the queue goes on).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Service.Notification;

namespace Android.App
{
    public static class AndroidHost
    {
        public static Type ResourceClass { get; set; }
        public static string ResourceFolder { get; set; }
        public static string AppFolder { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-app");
        public static string PackageName { get; set; } = "zalrotro.mobile.android";

        public static Application Application { get; internal set; }
        public static readonly List<Activity> Activities = new List<Activity>();
        public static Activity CurrentActivity { get { lock (Activities) return Activities.Count == 0 ? null : Activities[Activities.Count - 1]; } }
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly List<PopupWindow> Popups = new List<PopupWindow>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<Service> Services = new List<Service>();
        /// <summary>Intents that name no activity of the app (browser, dialer, camera, share ...): recorded, not run.</summary>
        public static readonly List<Intent> ExternalIntents = new List<Intent>();
        public static readonly List<StatusBarNotification> Notifications = new List<StatusBarNotification>();
        public static event Action<Exception> UnhandledException;
        /// <summary>The file chooser or camera the app started for a result, open until Pick answers it.</summary>
        internal static (Activity caller, Fragment fragment, int requestCode, Intent intent)? PendingPick;

        /// <summary>The application context used before any activity exists.</summary>
        public static Context Context => (Context)Application ?? (Context)CurrentActivity ?? (Application = new Application());

        public static Application CreateApplication(Type type)
        {
            var app = (Application)New(type ?? typeof(Application));
            Application = app;
            app.OnCreate();
            return app;
        }

        /// <summary>Starts an app as Android does: its [Application] class (if any), then its MainLauncher activity.</summary>
        public static Activity Start(System.Reflection.Assembly app)
        {
            var types = app.GetTypes();
            CreateApplication(types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false)));
            var launcher = types.FirstOrDefault(t => (t.GetCustomAttributes(typeof(ActivityAttribute), false).FirstOrDefault() as ActivityAttribute)?.MainLauncher == true)
                ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + app.GetName().Name);
            return Launch(launcher);
        }

        /// <summary>Creates a platform object: its parameterless constructor, else its (IntPtr, JniHandleOwnership) one.</summary>
        internal static object New(Type type)
        {
            if (type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
            var jni = type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), typeof(Runtime.JniHandleOwnership) }, null);
            if (jni == null) return Activator.CreateInstance(type);
            return jni.Invoke(new object[] { IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer });
        }

        public static Activity Launch(Type activityType, Intent intent = null)
        {
            if (Application == null) Application = new Application();
            intent = intent ?? new Intent();
            intent.SetClass(Application, activityType);
            return Activity.Launch(null, intent, -1, null);
        }

        /// <summary>The back key: it dismisses the top focusable popup, else goes to the top dialog, else to the current activity.</summary>
        public static void Back() => Post(() =>
        {
            PopupWindow popup;
            lock (Popups) popup = Popups.LastOrDefault(p => p.Focusable || p.OutsideTouchable);
            if (popup != null) { popup.Dismiss(); return; }
            Dialog dialog;
            // Only the front activity's window has the key focus: a dialog left open under it does not take the key.
            lock (Dialogs) dialog = Dialogs.LastOrDefault(d => !(d.Context is Activity a) || a == CurrentActivity);
            if (dialog != null) { dialog.OnBackPressed(); return; }
            CurrentActivity?.OnKeyDown(Views.Keycode.Back, new Views.KeyEvent(Views.KeyEventActions.Down, Views.Keycode.Back));
        });

        public static void Post(Action action) => Looper.MainLooper.Enqueue(action, 0);

        /// <summary>Sets the device's position, as its GPS gets a fix there (LocationManager gives it to the app).</summary>
        public static void SetLocation(double latitude, double longitude) => Locations.LocationManager.SetPosition(latitude, longitude);

        /// <summary>The user picks <paramref name="path"/> in the open file chooser (the result's Data is the file's content
        /// uri) or takes it as the camera's picture (written where ExtraOutput points, else a small bitmap in the "data" extra).
        /// False when neither is open.</summary>
        public static bool Pick(string path)
        {
            if (!(PendingPick is var (caller, fragment, requestCode, request))) return false;
            PendingPick = null;
            var result = new Intent();
            if (request.Action != Provider.MediaStore.ActionImageCapture)
                result.SetData(Net.Uri.Parse("content://" + ContentResolver.Documents + System.IO.Path.GetFullPath(path)));
            else if (request.Extras?.GetParcelable(Provider.MediaStore.ExtraOutput) is Net.Uri output)
                System.IO.File.Copy(path, output.Path, true);
            else result.PutExtra("data", Graphics.BitmapFactory.DecodeFile(path));
            Post(() => Activity.DeliverResult(caller, fragment, requestCode, Result.Ok, result));
            return true;
        }

        public static int Pump() => Looper.MainLooper.RunPending();

        public static bool WaitIdle(int timeoutMs = 30000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            int draws = 0;
            bool changed = true;
            while (DateTime.UtcNow < end)
            {
                int ran = Pump();
                if (ran > 0) changed = true;
                if (ran == 0 && Looper.MainLooper.IsIdle && Looper.Busy == 0)
                {
                    if (!changed || draws >= 3) return true;
                    changed = false;
                    draws++;
                    Draw();
                    continue;
                }
                if (ran == 0) Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>The shown windows' root views, topmost first: popups, dialogs, then the current activity.</summary>
        public static IList<Views.View> VisibleRoots
        {
            get
            {
                var roots = new List<Views.View>();
                lock (Popups) roots.AddRange(Popups.Where(p => p.ContentView != null).Select(p => p.ContentView).Reverse());
                lock (Dialogs) roots.AddRange(Dialogs.Select(d => d.Window.DecorView).Reverse());
                if (CurrentActivity != null) roots.Add(CurrentActivity.Window.DecorView);
                return roots;
            }
        }

        /// <summary>The shown view whose Resource.Id name is <paramref name="idName"/> in the topmost window that has one (null if none).</summary>
        public static Views.View FindView(string idName)
        {
            int id = Content.Res.ResourceTable.Id("id", idName);
            if (id == 0) return null;
            foreach (var root in VisibleRoots)
            {
                var v = root.FindViewById(id);
                if (v != null && v.IsShown) return v;
            }
            return null;
        }

        /// <summary>A frame: shown lists ask their adapters for their rows (as a layout pass does), then the shown windows' tree observers raise GlobalLayout and PreDraw.</summary>
        public static void Draw()
        {
            foreach (var root in VisibleRoots)
            {
                try { LayOut(root); root.ViewTreeObserver.DispatchLayoutAndDraw(); }
                catch (Exception e) { Report(e); }
            }
        }

        /// <summary>Lays out the shown lists under <paramref name="view"/> (and lists in their rows); a spinner shows only its choice, so it is left alone.</summary>
        static void LayOut(Views.View view)
        {
            if (!view.IsShown || view is AbsSpinner) return;
            if (view is AdapterView list) { for (int i = 0; list.RowAt(i) is Views.View row; i++) LayOut(row); return; }
            if (view is Support.V7.Widget.RecyclerView recycler) recycler.GetRowViews();
            if (view is Views.ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++) LayOut(group.GetChildAt(i));
        }

        /// <summary>An exception escaped a UI action: AndroidEnvironment.UnhandledExceptionRaiser, then the default
        /// uncaught-exception handler, then the host's UnhandledException (or standard error).</summary>
        internal static void Report(Exception e)
        {
            if (Runtime.AndroidEnvironment.Raise(e)) return;
            try { Java.Lang.Thread.DefaultUncaughtExceptionHandler?.UncaughtException(Java.Lang.Thread.CurrentThread(), Java.Lang.Throwable.FromException(e)); }
            catch (Exception inner) { Console.Error.WriteLine(inner); }
            if (UnhandledException != null) UnhandledException(e);
            else Console.Error.WriteLine(e);
        }
    }
}
