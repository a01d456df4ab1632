// Stand-in for the Android platform (Mono.Android): Android.App — activities, fragments, services, dialogs, notifications, driven by the host.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Service.Notification;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
        public bool ClearTaskOnLaunch { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public bool ExcludeFromRecents { get; set; }
        public bool HardwareAccelerated { get; set; }
        public string TaskAffinity { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
        public string ParentActivity { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
        public string Process { get; set; }
        public bool IsolatedProcess { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
        public bool LargeHeap { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataMimeType { get; set; }
        public string DataPath { get; set; }
        public string DataPathPrefix { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    /// <summary>The application object; AndroidHost creates it first.</summary>
    public class Application : ContextWrapper
    {
        public Application() { AndroidHost.Application = AndroidHost.Application ?? this; }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { AndroidHost.Application = this; }

        public static new Context Context => AndroidHost.Context;
        internal static readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Remove(callback);

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context context, int themeResId) : base(context) { }
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public void SetTheme(int resid) { }
    }

    internal enum State { Initial, Created, Started, Resumed, Paused, Stopped, Destroyed }

    /// <summary>A screen. The host starts it; its lifecycle runs on the UI queue.</summary>
    public class Activity : ContextThemeWrapper
    {
        Window window;
        FragmentManager fragmentManager;
        internal State State;
        internal Activity Caller;
        internal Fragment CallerFragment;
        internal int RequestCode = -1;
        Result resultCode = Result.Canceled;
        Intent resultData;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Intent Intent { get; set; }
        public Window Window => window ?? (window = new Window(this));
        public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public IWindowManager WindowManager => (IWindowManager)GetSystemService(WindowService);
        public Application Application => AndroidHost.Application;
        public string Title { get; set; }
        public Java.Lang.ICharSequence TitleFormatted { get => Title == null ? null : new Java.Lang.String(Title); set => Title = value?.ToString(); }
        public View CurrentFocus => Window.CurrentFocus;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed => State == State.Destroyed;
        /// <summary>
        /// Always false, because this stub never tears an activity down to rebuild it; on Android
        /// this is true while the activity is being destroyed to be recreated for a new
        /// configuration.
        /// </summary>
        public bool IsChangingConfigurations => false;
        public ScreenOrientation RequestedOrientation { get; set; }
        public ComponentName CallingActivity => Caller == null ? null : new ComponentName(Caller, Caller.GetType());
        public ComponentName ComponentName => new ComponentName(this, GetType());
        /// <summary>
        /// Always null in this stub, even when the theme has an action bar; on Android this returns
        /// the activity's action bar whenever its window has one.
        /// </summary>
        public ActionBar ActionBar => null;
        public Activity Parent => null;
        public bool HasWindowFocus => AndroidHost.CurrentActivity == this;
        public override Context ApplicationContext => AndroidHost.Application ?? (Context)this;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnUserLeaveHint() { }
        public virtual void OnBackPressed() { if (!FragmentManager.PopBackStackImmediate()) Finish(); }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }
        public virtual void OnLowMemory() { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnUserInteraction() { }
        /// <summary>
        /// The stub calls OnBackPressed as soon as Back goes down. On Android, onKeyDown only
        /// starts tracking the Back key, and onBackPressed runs later from onKeyUp unless the press
        /// was cancelled.
        /// </summary>
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) { if (keyCode == Keycode.Back) { OnBackPressed(); return true; } return false; }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        /// <summary>
        /// Goes straight to OnTouchEvent without offering the event to the window's views first,
        /// and never calls OnUserInteraction. On Android, the view hierarchy gets the event first
        /// and onTouchEvent runs only if no view consumed it.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent ev) => OnTouchEvent(ev);
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual View OnCreateView(string name, Context context, IAttributeSet attrs) => null;
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void SetContentView(int layoutResID)
        {
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, decor, true);
        }

        public virtual void SetContentView(View view)
        {
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            decor.AddView(view);
        }

        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; SetContentView(view); }
        public void AddContentView(View view, ViewGroup.LayoutParams @params) => ((ViewGroup)Window.DecorView).AddView(view, @params);

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        /// <summary>
        /// Always returns true and ignores the feature. On Android, the feature is applied to the
        /// window, and the call throws once content has already been added.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public bool RequestWindowFeature(int featureId) => true;
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public void SetTitle(int titleId) => Title = GetString(titleId);
        public void SetFinishOnTouchOutside(bool finish) { }
        public void MoveTaskToBack(bool nonRoot) { }
        public void InvalidateOptionsMenu() { }

        public void RunOnUiThread(Action action) => Looper.RunOnUi(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => Looper.RunOnUi(action.Run);

        public override void StartActivity(Intent intent) => Launch(this, intent, -1, null);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => Launch(this, intent, requestCode, null);
        public virtual void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        public void SetResult([GeneratedEnum] Result resultCode) { this.resultCode = resultCode; resultData = null; }
        public void SetResult([GeneratedEnum] Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }

        /// <summary>
        /// Every requested permission is reported as Granted on the next queue turn, without any
        /// prompt. On Android, the user is asked and may deny, and the result arrives only after
        /// that.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
            => AndroidHost.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        /// <summary>
        /// Always false; on Android this can be true after the user has denied the permission once.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        public virtual void Finish()
        {
            if (IsFinishing || State == State.Destroyed) return;
            IsFinishing = true;
            AndroidHost.Post(() => Destroy(this));
        }

        public void FinishAffinity() { lock (AndroidHost.Activities) foreach (var a in AndroidHost.Activities.ToList()) a.Finish(); }
        public void FinishAndRemoveTask() => FinishAffinity();

        public void FinishActivity(int requestCode)
        {
            lock (AndroidHost.Activities)
                foreach (var a in AndroidHost.Activities.Where(a => a.Caller == this && a.RequestCode == requestCode).ToList()) a.Finish();
        }

        /// <summary>
        /// Empty in this stub; on Android this destroys the activity and creates a new instance
        /// with its saved state.
        /// </summary>
        public void Recreate() { }

        // ---- lifecycle, run on the UI queue ----

        /// <summary>Starts the activity an intent names (queued, as on Android). Implicit intents are recorded in AndroidHost.ExternalIntents.</summary>
        internal static Activity Launch(Activity caller, Intent intent, int requestCode, Fragment fragment)
        {
            var type = intent?.Component;
            // An intent with no component class never throws here: it is recorded, and any result
            // is either held for a pick or sent back as Canceled. On Android, startActivity throws
            // ActivityNotFoundException when no installed activity can handle an implicit intent.
            if (type == null)
            {
                lock (AndroidHost.ExternalIntents) AndroidHost.ExternalIntents.Add(intent);
                // A file chooser or the camera stays open until the user picks (AndroidHost.Pick); other apps give no result.
                if (requestCode >= 0 && caller != null && (intent.Action == Intent.ActionGetContent || intent.Action == Provider.MediaStore.ActionImageCapture))
                    AndroidHost.PendingPick = (caller, fragment, requestCode, intent);
                else if (requestCode >= 0 && caller != null) AndroidHost.Post(() => DeliverResult(caller, fragment, requestCode, Result.Canceled, null));
                return null;
            }
            if (!typeof(Activity).IsAssignableFrom(type)) throw new ActivityNotFoundException("Unable to find explicit activity class " + type.FullName);
            var activity = (Activity)AndroidHost.New(type);
            activity.Intent = intent;
            activity.Title = (type.GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() as ActivityAttribute)?.Label;
            activity.Caller = caller;
            activity.CallerFragment = fragment;
            activity.RequestCode = requestCode;
            AndroidHost.Post(() => Start(activity));
            return activity;
        }

        static void Start(Activity activity)
        {
            var flags = activity.Intent.Flags;
            List<Activity> stack;
            lock (AndroidHost.Activities) stack = AndroidHost.Activities.ToList();
            if ((flags & ActivityFlags.ClearTask) != 0 && (flags & ActivityFlags.NewTask) != 0)
                foreach (var a in stack) Destroy(a, false);
            else
            {
                var mode = (activity.GetType().GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() as ActivityAttribute)?.LaunchMode ?? LaunchMode.Multiple;
                bool singleTop = (flags & ActivityFlags.SingleTop) != 0 || mode != LaunchMode.Multiple;
                bool clearTop = (flags & ActivityFlags.ClearTop) != 0 || mode == LaunchMode.SingleTask || mode == LaunchMode.SingleInstance;
                var existing = stack.LastOrDefault(a => a.GetType() == activity.GetType() && !a.IsFinishing);
                if (existing != null && (clearTop || (flags & ActivityFlags.ReorderToFront) != 0 || (singleTop && existing == stack.Last())))
                {
                    if (clearTop) foreach (var a in stack.Skip(stack.IndexOf(existing) + 1).Reverse()) Destroy(a, false);
                    if (clearTop && !singleTop) Destroy(existing, false);
                    else
                    {
                        var top = AndroidHost.CurrentActivity;
                        if (top != existing && top?.State == State.Resumed) top.PerformPause();
                        lock (AndroidHost.Activities) { AndroidHost.Activities.Remove(existing); AndroidHost.Activities.Add(existing); }
                        existing.Intent = activity.Intent;
                        if (existing.State == State.Resumed) existing.PerformPause();
                        existing.OnNewIntent(activity.Intent);
                        existing.BringToFront();
                        if (top != existing && top?.State == State.Paused) top.PerformStop();
                        return;
                    }
                }
            }
            var previous = AndroidHost.CurrentActivity;
            if (previous != null && previous.State == State.Resumed) previous.PerformPause();
            lock (AndroidHost.Activities) AndroidHost.Activities.Add(activity);
            activity.State = State.Created;
            activity.OnCreate(null);
            foreach (var c in Application.Callbacks.ToList()) c.OnActivityCreated(activity, null);
            // OnPostCreate runs here before OnStart, and OnRestoreInstanceState is never called.
            // On Android, onPostCreate comes after onStart and onRestoreInstanceState.
            activity.OnPostCreate(null);
            if (activity.IsFinishing) return;
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null && previous.State == State.Paused) previous.PerformStop();
        }

        void BringToFront()
        {
            if (State == State.Stopped) { OnRestart(); PerformStart(); }
            if (State != State.Resumed) PerformResume();
        }

        internal static void Destroy(Activity activity, bool resumeNext = true)
        {
            if (activity.State == State.Destroyed) return;
            activity.IsFinishing = true;
            bool wasTop = AndroidHost.CurrentActivity == activity;
            if (activity.State == State.Resumed) activity.PerformPause();
            lock (AndroidHost.Activities) AndroidHost.Activities.Remove(activity);
            var next = AndroidHost.CurrentActivity;
            if (activity.RequestCode >= 0 && activity.Caller != null && activity.Caller.State != State.Destroyed)
                DeliverResult(activity.Caller, activity.CallerFragment, activity.RequestCode, activity.resultCode, activity.resultData);
            if (resumeNext && wasTop && next != null) next.BringToFront();
            if (activity.State == State.Paused) activity.PerformStop();
            activity.FragmentManager.DestroyAll();
            activity.OnDestroy();
            activity.State = State.Destroyed;
            foreach (var c in Application.Callbacks.ToList()) c.OnActivityDestroyed(activity);
            lock (AndroidHost.Dialogs) AndroidHost.Dialogs.RemoveAll(d => d.Context == activity);
            lock (AndroidHost.Popups) AndroidHost.Popups.RemoveAll(p => p.ContentView?.Context == activity);
        }

        internal static void DeliverResult(Activity caller, Fragment fragment, int requestCode, Result resultCode, Intent data)
        {
            if (fragment != null) fragment.OnActivityResult(requestCode, resultCode, data);
            else caller.OnActivityResult(requestCode, resultCode, data);
        }

        internal void PerformStart()
        {
            OnStart();
            State = State.Started;
            foreach (var c in Application.Callbacks.ToList()) c.OnActivityStarted(this);
            FragmentManager.DispatchState(State.Started);
        }

        internal void PerformResume()
        {
            OnResume();
            State = State.Resumed;
            foreach (var c in Application.Callbacks.ToList()) c.OnActivityResumed(this);
            FragmentManager.DispatchState(State.Resumed);
            OnPostResume();
            Window.DecorView.ViewTreeObserver.DispatchLayoutAndDraw();
            OnWindowFocusChanged(true);
        }

        internal void PerformPause()
        {
            FragmentManager.DispatchState(State.Paused);
            OnPause();
            State = State.Paused;
            foreach (var c in Application.Callbacks.ToList()) c.OnActivityPaused(this);
        }

        internal void PerformStop()
        {
            FragmentManager.DispatchState(State.Stopped);
            var outState = new Bundle();
            OnSaveInstanceState(outState);
            foreach (var c in Application.Callbacks.ToList()) c.OnActivitySaveInstanceState(this, outState);
            OnStop();
            State = State.Stopped;
            foreach (var c in Application.Callbacks.ToList()) c.OnActivityStopped(this);
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        public void Hide() { }
        public void Show() { }
        public string Title { get; set; }
    }

    /// <summary>A part of an activity's screen (Android.App.Fragment).</summary>
    public class Fragment : Java.Lang.Object
    {
        internal State State;
        internal ViewGroup Container;
        FragmentManager childManager;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        public int Id => Container?.Id ?? 0;
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        public FragmentManager ChildFragmentManager => childManager ?? (childManager = new FragmentManager(Activity));
        public Resources Resources => Resources.Instance;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);
        public bool IsAdded => Activity != null && State != State.Destroyed && State != State.Initial && !OnBackStackOnly;
        internal bool OnBackStackOnly;
        public bool IsDetached { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public bool IsResumed => State == State.Resumed;
        public bool IsHidden { get; internal set; }
        public bool IsVisible => IsAdded && !IsHidden && View != null;
        public bool RetainInstance { get; set; }
        public bool UserVisibleHint { get; set; } = true;
        public Fragment TargetFragment { get; private set; }
        /// <summary>
        /// The request code is ignored by this stub; on Android it is kept and returned as the
        /// fragment's target request code.
        /// </summary>
        public void SetTargetFragment(Fragment fragment, int requestCode) => TargetFragment = fragment;
        public void SetHasOptionsMenu(bool hasMenu) { }
        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public virtual void OnAttach(Context context) { if (context is Activity a) OnAttach(a); }
        [Obsolete] public virtual void OnAttach(Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnConfigurationChanged(Configuration newConfig) { }
        public virtual void OnLowMemory() { }
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.Launch(Activity, intent, requestCode, this);
        public void RequestPermissions(string[] permissions, int requestCode)
            => AndroidHost.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        /// <summary>
        /// This flag is never passed to the Dialog created in ShowDialog, so the dialog stays
        /// cancelable. On Android, DialogFragment.setCancelable also sets it on its dialog.
        /// </summary>
        public bool Cancelable { get; set; } = true;
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public void Show(FragmentManager manager, string tag) { manager.BeginTransaction().Add(this, tag).Commit(); }
        public void Dismiss() { Dialog?.Dismiss(); FragmentManager?.BeginTransaction().Remove(this).Commit(); }
        internal void ShowDialog()
        {
            Dialog = OnCreateDialog(null);
            if (View != null) Dialog.SetContentView(View);
            Dialog.Show();
        }
    }

    [Flags]
    public enum PopBackStackFlags { None = 0, Inclusive = 1 }

    /// <summary>Fragments of one activity and their back stack.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        internal readonly List<Fragment> Active = new List<Fragment>();
        readonly List<FragmentTransaction> backStack = new List<FragmentTransaction>();

        internal FragmentManager(Activity activity) { this.activity = activity; }

        public int BackStackEntryCount => backStack.Count;
        public IList<Fragment> Fragments => Active.ToList();
        public event EventHandler BackStackChanged;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentByTag(string tag) => Active.LastOrDefault(f => f.Tag == tag);
        public Fragment FindFragmentById(int id) => Active.LastOrDefault(f => f.Id == id);
        public T FindFragmentById<T>(int id) where T : Fragment => FindFragmentById(id) as T;
        public T FindFragmentByTag<T>(string tag) where T : Fragment => FindFragmentByTag(tag) as T;
        /// <summary>
        /// Runs everything queued on the host, not only fragment transactions, and always returns
        /// true. On Android, the return value tells whether any pending transactions were actually
        /// executed.
        /// </summary>
        public bool ExecutePendingTransactions() { AndroidHost.Pump(); return true; }
        public IBackStackEntry GetBackStackEntryAt(int index) => backStack[index];

        public void PopBackStack() => AndroidHost.Post(() => PopBackStackImmediate());
        public void PopBackStack(string name, PopBackStackFlags flags) => AndroidHost.Post(() => PopBackStackImmediate(name, flags));

        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0) return false;
            var t = backStack[backStack.Count - 1];
            backStack.RemoveAt(backStack.Count - 1);
            t.Reverse();
            BackStackChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public bool PopBackStackImmediate(string name, PopBackStackFlags flags)
        {
            // A null name with no flags gives index Count, so the loop below pops nothing and the
            // method returns false. On Android, a null name pops the top entry.
            int i = name == null ? backStack.Count - 1 : backStack.FindLastIndex(t => t.Name == name);
            if (i < 0) return false;
            if ((flags & PopBackStackFlags.Inclusive) == 0) i++;
            bool popped = false;
            while (backStack.Count > i && PopBackStackImmediate()) popped = true;
            return popped;
        }

        public interface IBackStackEntry : IJavaObject
        {
            string Name { get; }
            int Id { get; }
        }

        internal void PushBackStack(FragmentTransaction t) { backStack.Add(t); BackStackChanged?.Invoke(this, EventArgs.Empty); }

        // ---- fragment lifecycle ----

        internal void AddInflated(Fragment f, ViewGroup holder, string tag)
        {
            f.Tag = tag;
            Attach(f, holder, activity.State);
        }

        internal void Attach(Fragment f, ViewGroup container, State target)
        {
            f.Activity = activity;
            f.Container = container;
            f.IsRemoving = false;
            f.OnBackStackOnly = false;
            if (!Active.Contains(f)) Active.Add(f);
            if (f.State == State.Initial || f.State == State.Destroyed)
            {
                f.OnAttach(activity);
                f.State = State.Created;
                f.OnCreate(null);
            }
            CreateView(f);
            MoveTo(f, target == State.Initial ? State.Created : target);
        }

        void CreateView(Fragment f)
        {
            var view = f.OnCreateView(LayoutInflater.From(activity), f.Container, null);
            f.View = view;
            if (view != null)
            {
                if (f.Container != null && view.Parent == null) f.Container.AddView(view);
                f.OnViewCreated(view, null);
            }
            f.OnActivityCreated(null);
            if (f is DialogFragment d) d.ShowDialog();
        }

        void MoveTo(Fragment f, State target)
        {
            if (target == State.Started || target == State.Resumed || target == State.Paused)
            {
                if (f.State == State.Created || f.State == State.Stopped) { f.OnStart(); f.State = State.Started; }
                if (target == State.Resumed && f.State != State.Resumed) { f.OnResume(); f.State = State.Resumed; }
            }
        }

        /// <summary>Takes the fragment's view away; destroys it unless it stays on the back stack.</summary>
        internal void Detach(Fragment f, bool destroy)
        {
            if (f.State == State.Resumed) { f.OnPause(); f.State = State.Paused; }
            if (f.State == State.Paused || f.State == State.Started) { f.OnStop(); f.State = State.Stopped; }
            if (f.View != null) { f.OnDestroyView(); (f.View.Parent as ViewGroup)?.RemoveView(f.View); f.View = null; }
            if (!destroy) { f.OnBackStackOnly = true; return; }
            f.IsRemoving = true;
            f.OnDestroy();
            f.OnDetach();
            f.State = State.Destroyed;
            Active.Remove(f);
        }

        internal void DispatchState(State state)
        {
            foreach (var f in Active.ToList())
            {
                if (f.OnBackStackOnly) continue;
                switch (state)
                {
                    case State.Started: if (f.State == State.Created || f.State == State.Stopped) { f.OnStart(); f.State = State.Started; } break;
                    case State.Resumed: if (f.State == State.Started || f.State == State.Paused) { f.OnResume(); f.State = State.Resumed; } break;
                    case State.Paused: if (f.State == State.Resumed) { f.OnPause(); f.State = State.Paused; } break;
                    case State.Stopped: if (f.State == State.Paused || f.State == State.Started) { f.OnStop(); f.State = State.Stopped; } break;
                }
            }
        }

        internal void DestroyAll() { foreach (var f in Active.ToList()) Detach(f, true); }

        internal ViewGroup ContainerFor(int id) => id == 0 ? null : activity.FindViewById(id) as ViewGroup
            ?? Active.Select(f => f.View?.FindViewById(id) as ViewGroup).FirstOrDefault(v => v != null)
            ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + id.ToString("x") + " (" + ResourceTable.Name(id).name + ") for fragment");

        internal State ActivityState => activity.State == State.Initial ? State.Created : activity.State;
    }

    public enum FragmentTransit { None = 0, FragmentOpen = 4097, FragmentClose = 8194, FragmentFade = 4099 }

    /// <summary>Adds, replaces and removes fragments; runs on the UI queue when committed.</summary>
    public class FragmentTransaction : Java.Lang.Object, FragmentManager.IBackStackEntry
    {
        readonly FragmentManager manager;
        readonly List<(char op, int container, Fragment fragment, string tag)> ops = new List<(char, int, Fragment, string)>();
        readonly List<(Fragment fragment, int container, bool added)> done = new List<(Fragment, int, bool)>();
        bool addToBackStack;
        static int nextId;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; Id = ++nextId; }
        public string Name { get; private set; }
        public int Id { get; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op('a', containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op('a', containerViewId, fragment, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Op('a', 0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op('r', containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op('r', containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Op('d', 0, fragment, null);
        public FragmentTransaction Hide(Fragment fragment) => Op('h', 0, fragment, null);
        public FragmentTransaction Show(Fragment fragment) => Op('s', 0, fragment, null);
        /// <summary>
        /// Queued as the same 'd' operation as Remove, so the fragment leaves Active and is
        /// destroyed unless the transaction goes on the back stack. On Android, detach only tears
        /// down the view and keeps the fragment in its manager.
        /// </summary>
        public FragmentTransaction Detach(Fragment fragment) => Op('d', 0, fragment, null);
        public FragmentTransaction Attach(Fragment fragment) => Op('a', fragment.Id, fragment, fragment.Tag);
        public FragmentTransaction AddToBackStack(string name) { addToBackStack = true; Name = name; return this; }
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetTransition(FragmentTransit transit) => this;
        public FragmentTransaction SetTransition(int transit) => this;
        public FragmentTransaction DisallowAddToBackStack() => this;

        FragmentTransaction Op(char op, int container, Fragment f, string tag) { ops.Add((op, container, f, tag)); return this; }

        /// <summary>
        /// Always returns this transaction's positive Id. On Android, commit returns the back stack
        /// entry id only when AddToBackStack was called, and a negative number otherwise.
        /// </summary>
        public int Commit() { AndroidHost.Post(Run); return Id; }
        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() => Run();
        public void CommitNowAllowingStateLoss() => Run();

        void Run()
        {
            foreach (var (op, containerId, f, tag) in ops)
            {
                switch (op)
                {
                    case 'r':
                        var target = manager.ContainerFor(containerId);
                        foreach (var old in manager.Active.Where(o => o.Container == target && o != f && !o.OnBackStackOnly).ToList()) Remove(old, containerId);
                        Add(f, containerId, tag);
                        break;
                    case 'a': Add(f, containerId, tag); break;
                    case 'd': Remove(f, f.Id); break;
                    case 'h': f.IsHidden = true; if (f.View != null) f.View.Visibility = ViewStates.Gone; f.OnHiddenChanged(true); break;
                    case 's': f.IsHidden = false; if (f.View != null) f.View.Visibility = ViewStates.Visible; f.OnHiddenChanged(false); break;
                }
            }
            if (addToBackStack) manager.PushBackStack(this);
        }

        void Add(Fragment f, int containerId, string tag)
        {
            if (tag != null) f.Tag = tag;
            manager.Attach(f, manager.ContainerFor(containerId), manager.ActivityState);
            done.Add((f, containerId, true));
        }

        void Remove(Fragment f, int containerId)
        {
            manager.Detach(f, !addToBackStack);
            done.Add((f, containerId, false));
        }

        /// <summary>Undoes this transaction (back stack pop).</summary>
        internal void Reverse()
        {
            foreach (var (f, containerId, added) in Enumerable.Reverse(done).ToList())
            {
                if (added) manager.Detach(f, true);
                else manager.Attach(f, manager.ContainerFor(containerId), manager.ActivityState);
            }
            done.Clear();
        }
    }

    /// <summary>A background service: the host starts it; it runs in this process.</summary>
    public abstract class Service : ContextWrapper
    {
        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Application Application => AndroidHost.Application;
        public override Context ApplicationContext => AndroidHost.Context;
        public Notification Notification { get; private set; }

        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }
        public abstract IBinder OnBind(Intent intent);
        public virtual bool OnUnbind(Intent intent) => false;
        [return: GeneratedEnum]
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnTaskRemoved(Intent rootIntent) { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }

        /// <summary>
        /// Only stores the notification; the id is ignored and nothing is added to
        /// AndroidHost.Notifications. On Android, startForeground also posts the notification.
        /// </summary>
        public void StartForeground(int id, Notification notification) => Notification = notification;
        public void StopForeground(bool removeNotification) => Notification = null;
        public void StopSelf() => AndroidHost.Post(() => Stop(this));
        /// <summary>
        /// The startId is ignored, so the service always stops. On Android, stopSelf(startId) stops
        /// the service only if startId matches its most recent start.
        /// </summary>
        public void StopSelf(int startId) => StopSelf();

        int startId;

        internal static ComponentName Start(Intent intent)
        {
            var type = intent.Component;
            if (type == null || !typeof(Service).IsAssignableFrom(type)) return null;
            AndroidHost.Post(() =>
            {
                Service service;
                lock (AndroidHost.Services) service = AndroidHost.Services.FirstOrDefault(s => s.GetType() == type);
                if (service == null)
                {
                    service = (Service)AndroidHost.New(type);
                    lock (AndroidHost.Services) AndroidHost.Services.Add(service);
                    service.OnCreate();
                }
                service.OnStartCommand(intent, 0, ++service.startId);
            });
            return new ComponentName(null, type);
        }

        internal static bool Stop(Intent intent)
        {
            Service service;
            lock (AndroidHost.Services) service = AndroidHost.Services.FirstOrDefault(s => s.GetType() == intent.Component);
            if (service == null) return false;
            AndroidHost.Post(() => Stop(service));
            return true;
        }

        static void Stop(Service service)
        {
            bool running;
            lock (AndroidHost.Services) running = AndroidHost.Services.Remove(service);
            if (running) service.OnDestroy();
        }
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public class IntentService : Service
    {
        public IntentService() { }
        public IntentService(string name) { }
        public override IBinder OnBind(Intent intent) => null;
        protected virtual void OnHandleIntent(Intent intent) { }
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Looper.RunInBackground(() => { OnHandleIntent(intent); AndroidHost.Post(StopSelf); });
            return StartCommandResult.NotSticky;
        }
    }

    // ---- dialogs ----

    /// <summary>A dialog window. Shown dialogs are listed in AndroidHost.Dialogs.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        bool created;
        IDialogInterfaceOnDismissListener dismissListener;
        IDialogInterfaceOnCancelListener cancelListener;

        public Dialog(Context context) { Context = context; }
        public Dialog(Context context, int themeResId) : this(context) { }
        protected Dialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) : this(context) { Cancelable = cancelable; this.cancelListener = cancelListener; }
        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Context = AndroidHost.CurrentActivity; }

        public Context Context { get; }
        public Window Window => window ?? (window = new Window(Context));
        Window window;
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
        public Activity OwnerActivity => Context as Activity;
        public View CurrentFocus => Window.CurrentFocus;

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }

        public void SetContentView(int layoutResID)
        {
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, decor, true);
        }
        public void SetContentView(View view) { var decor = (ViewGroup)Window.DecorView; decor.RemoveAllViews(); decor.AddView(view); }
        public void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; SetContentView(view); }
        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);
        public bool RequestWindowFeature(int featureId) => true;
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public virtual void SetTitle(int titleId) => Title = Context.GetString(titleId);
        public virtual void SetTitle(string title) => Title = title;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => dismissListener = listener;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => cancelListener = listener;
        public void SetOwnerActivity(Activity activity) { }

        internal virtual void Build() { }

        public virtual void Show()
        {
            if (!created) { created = true; Build(); OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            lock (AndroidHost.Dialogs) AndroidHost.Dialogs.Add(this);
            OnStart();
            ShowEvent?.Invoke(this, EventArgs.Empty);
            Window.DecorView.ViewTreeObserver.DispatchLayoutAndDraw();
        }

        public void Hide()
        {
            IsShowing = false;
            lock (AndroidHost.Dialogs) AndroidHost.Dialogs.Remove(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            Hide();
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
            dismissListener?.OnDismiss(this);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            cancelListener?.OnCancel(this);
            Dismiss();
        }

        /// <summary>The texts of the buttons the host can press (AlertDialog buttons, then Button views in the content).</summary>
        public virtual IList<string> ButtonTexts => Buttons(Window.DecorView).Select(b => b.Text).ToList();

        /// <summary>Presses the button with this text (ignoring case); false when there is none.</summary>
        public virtual bool PressButton(string text)
        {
            var button = Buttons(Window.DecorView).FirstOrDefault(b => string.Equals(b.Text?.Trim(), text?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (button == null) return false;
            button.Tap();
            return true;
        }

        static IEnumerable<TextView> Buttons(View v)
        {
            if (v.Visibility != ViewStates.Visible) yield break;
            if (v is Button b) yield return b;
            else if (v is TextView t && t.HasInputHandler) yield return t;
            if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) foreach (var c in Buttons(g.GetChildAt(i))) yield return c;
        }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class AlertDialog : Dialog
    {
        internal readonly Dictionary<DialogButtonType, (string text, EventHandler<DialogClickEventArgs> handler)> DialogButtons = new Dictionary<DialogButtonType, (string, EventHandler<DialogClickEventArgs>)>();
        internal string[] Items;
        internal EventHandler<DialogClickEventArgs> ItemHandler;
        internal View CustomView;

        protected AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
        internal AlertDialog(Context context, bool internalCtor) : base(context) { }

        public string Message { get; private set; }
        public IList<string> ItemTexts => Items;
        public void SetMessage(string message) => Message = message;
        public void SetMessage(Java.Lang.ICharSequence message) => Message = message?.ToString();
        public void SetView(View view) => CustomView = view;
        public void SetIcon(int resId) { }
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => DialogButtons[(DialogButtonType)whichButton] = (text, handler);
        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler) => DialogButtons[whichButton] = (text, handler);
        public Button GetButton(int whichButton) => buttons.TryGetValue((DialogButtonType)whichButton, out var b) ? b : null;
        readonly Dictionary<DialogButtonType, Button> buttons = new Dictionary<DialogButtonType, Button>();

        internal override void Build()
        {
            if (CustomView != null && CustomView.Parent == null) SetContentView(CustomView);
            foreach (var kv in DialogButtons)
            {
                var which = kv.Key;
                var b = new Button(Context) { Text = kv.Value.text };
                b.Click += (s, e) => { DialogButtons[which].handler?.Invoke(this, new DialogClickEventArgs((int)which)); Dismiss(); };
                buttons[which] = b;
            }
        }

        public override IList<string> ButtonTexts => (Items ?? new string[0]).Concat(buttons.Values.Select(b => b.Text)).Concat(base.ButtonTexts).ToList();

        public override bool PressButton(string text)
        {
            var b = buttons.Values.FirstOrDefault(x => string.Equals(x.Text, text, StringComparison.OrdinalIgnoreCase));
            if (b != null) { b.PerformClick(); return true; }
            int item = Items == null ? -1 : Array.FindIndex(Items, i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
            if (item >= 0) { ItemHandler?.Invoke(this, new DialogClickEventArgs(item)); Dismiss(); return true; }
            return base.PressButton(text);
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context, true); Context = context; }
            public Builder(Context context, int themeResId) : this(context) { }
            public Context Context { get; }

            public Builder SetTitle(string title) { dialog.SetTitle(title); return this; }
            public Builder SetTitle(int titleId) { dialog.SetTitle(titleId); return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { dialog.SetTitle(title?.ToString()); return this; }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetMessage(int messageId) { dialog.Message = Context.GetString(messageId); return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { dialog.Message = message?.ToString(); return this; }
            public Builder SetIcon(int iconId) => this;
            public Builder SetIcon(Drawable icon) => this;
            public Builder SetCancelable(bool cancelable) { dialog.SetCancelable(cancelable); return this; }
            public Builder SetView(View view) { dialog.CustomView = view; return this; }
            public Builder SetView(int layoutResId) { dialog.CustomView = LayoutInflater.From(Context).Inflate(layoutResId, null); return this; }
            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) { dialog.DialogButtons[which] = (text, handler); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, Context.GetString(textId), handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Positive, text, (s, e) => listener?.OnClick(dialog, e.Which));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, Context.GetString(textId), handler);
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Negative, text, (s, e) => listener?.OnClick(dialog, e.Which));
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, Context.GetString(textId), handler);
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { dialog.Items = items; dialog.ItemHandler = handler; return this; }
            /// <summary>
            /// The checked index is dropped, and the items behave like SetItems, so pressing one
            /// fires the handler and dismisses the dialog. On Android, a single-choice list shows
            /// radio buttons and does not dismiss when an item is picked.
            /// </summary>
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) => SetItems(items, handler);
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { dialog.SetOnDismissListener(listener); return this; }
            /// <summary>
            /// Returns the one AlertDialog the builder has been filling in, so calling Create twice
            /// gives the same object. On Android, each create call builds a new dialog.
            /// </summary>
            public AlertDialog Create() => dialog;
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context, theme) { }
        public bool Indeterminate { get; set; }
        public int Progress { get; set; }
        public int Max { get; set; }
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public static ProgressDialog Show(Context context, string title, string message) { var d = new ProgressDialog(context); d.SetTitle(title); d.SetMessage(message); d.Show(); return d; }
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => Show(context, title, message);
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetButton(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
            SetButton(DialogButtonType.Negative, "Cancel", null);
        }
        public DatePicker DatePicker { get; }
        public void UpdateDate(int year, int month, int dayOfMonth) => DatePicker.UpdateDate(year, month, dayOfMonth);
        public event EventHandler<DateSetEventArgs> DateSet;

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(int year, int monthOfYear, int dayOfMonth) { Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; Date = new DateTime(year, monthOfYear + 1, dayOfMonth); }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
            public DateTime Date { get; }
        }
    }

    public class TimePickerDialog : AlertDialog
    {
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            TimePicker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            SetButton(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(TimePicker.Hour, TimePicker.Minute)));
            SetButton(DialogButtonType.Negative, "Cancel", null);
        }
        public TimePicker TimePicker { get; }
        public void UpdateTime(int hourOfDay, int minuteOfHour) { TimePicker.Hour = hourOfDay; TimePicker.Minute = minuteOfHour; }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }

    // ---- notifications and alarms ----

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }

    [Flags]
    public enum NotificationFlags { ShowLights = 1, OngoingEvent = 2, Insistent = 4, OnlyAlertOnce = 8, AutoCancel = 16, NoClear = 32, ForegroundService = 64 }

    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }

    public enum NotificationPriority { Min = -2, Low = -1, Default = 0, High = 1, Max = 2 }

    public class Notification : Java.Lang.Object, IParcelable
    {
        public Notification() { }
        public Notification(int icon, string tickerText, long when) { Icon = icon; TickerText = tickerText; }
        public int Icon { get; set; }
        public string TickerText { get; set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public NotificationDefaults Defaults { get; set; }
        public NotificationFlags Flags { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public RemoteViews ContentView { get; set; }
        public RemoteViews BigContentView { get; set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context) { }
            public Builder(Context context, string channelId) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentTitle(Java.Lang.ICharSequence title) { n.Title = title?.ToString(); return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetContentText(Java.Lang.ICharSequence text) { n.Text = text?.ToString(); return this; }
            public Builder SetSmallIcon(int icon) { n.Icon = icon; return this; }
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { if (autoCancel) n.Flags |= NotificationFlags.AutoCancel; return this; }
            public Builder SetOngoing(bool ongoing) { if (ongoing) n.Flags |= NotificationFlags.OngoingEvent; return this; }
            public Builder SetChannelId(string channelId) => this;
            public Builder SetPriority(int priority) => this;
            public Builder SetDefaults(NotificationDefaults defaults) { n.Defaults = defaults; return this; }
            public Builder SetSound(Net.Uri sound) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetWhen(long when) => this;
            public Builder SetShowWhen(bool show) => this;
            public Builder SetCustomContentView(RemoteViews views) { n.ContentView = views; return this; }
            public Builder SetCustomBigContentView(RemoteViews views) { n.BigContentView = views; return this; }
            public Builder SetContent(RemoteViews views) { n.ContentView = views; return this; }
            public Builder SetStyle(Java.Lang.Object style) => this;
            public Notification Build() => n;
        }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance) : this(id, name?.ToString(), importance) { }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public void EnableVibration(bool vibration) { }
        public void EnableLights(bool lights) { }
        public void SetSound(Net.Uri sound, Java.Lang.Object audioAttributes) { }
    }

    /// <summary>Posted notifications are kept in a list (AndroidHost.Notifications).</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) { }
        public void Notify(int id, Notification notification) => Notify(null, id, notification);
        public void Notify(string tag, int id, Notification notification)
        {
            lock (AndroidHost.Notifications) { AndroidHost.Notifications.RemoveAll(n => n.Id == id && n.Tag == tag); AndroidHost.Notifications.Add(new StatusBarNotification(id, tag, notification)); }
        }
        /// <summary>
        /// Removes notifications with this id whatever their tag. On Android, cancel(id) removes
        /// only the notification posted with a null tag and this id.
        /// </summary>
        public void Cancel(int id) { lock (AndroidHost.Notifications) AndroidHost.Notifications.RemoveAll(n => n.Id == id); }
        public void CancelAll() { lock (AndroidHost.Notifications) AndroidHost.Notifications.Clear(); }
        public StatusBarNotification[] GetActiveNotifications() { lock (AndroidHost.Notifications) return AndroidHost.Notifications.ToArray(); }
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864 }

    public class PendingIntent : Java.Lang.Object, IParcelable
    {
        PendingIntent(Context context, Intent intent, bool service) { this.context = context; Intent = intent; this.service = service; }
        readonly Context context;
        readonly bool service;
        public Intent Intent { get; }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, false);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, true);
        /// <summary>
        /// Sending a broadcast PendingIntent calls StartService with its intent. On Android, it
        /// delivers a broadcast to the matching receivers.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent, true);
        public void Send() { if (service) context.StartService(Intent); else context.StartActivity(Intent); }
        public void Cancel() { }
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    /// <summary>Alarms fire on the UI queue when their time comes (elapsed-realtime alarms).</summary>
    public class AlarmManager : Java.Lang.Object
    {
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            long delay = type == AlarmType.ElapsedRealtime || type == AlarmType.ElapsedRealtimeWakeup
                ? triggerAtMillis - SystemClock.ElapsedRealtime()
                : triggerAtMillis - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Looper.MainLooper.Enqueue(operation.Send, Math.Max(0, delay));
        }
        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Set(type, triggerAtMillis, operation);
        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation) => Set(type, triggerAtMillis, operation);
        /// <summary>
        /// The interval is ignored, so the alarm fires only once; on Android it repeats every
        /// intervalMillis.
        /// </summary>
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Set(type, triggerAtMillis, operation);
        /// <summary>
        /// Empty in this stub, so an alarm that has been set still fires. On Android, this removes
        /// every alarm whose PendingIntent matches the operation.
        /// </summary>
        public void Cancel(PendingIntent operation) { }
    }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(int id, string tag, Android.App.Notification n) { Id = id; Tag = tag; Notification = n; }
        public int Id { get; }
        public string Tag { get; }
        public Android.App.Notification Notification { get; }
    }
}
