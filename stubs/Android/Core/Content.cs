// Stand-in for the Android platform (Mono.Android): Android.Content, Android.Content.PM and Android.Content.Res.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0, Append = 32768, WorldReadable = 1, WorldWriteable = 2, MultiProcess = 4 }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1, GrantWriteUriPermission = 2, NoHistory = 0x40000000, SingleTop = 0x20000000,
        NewTask = 0x10000000, ClearTop = 0x04000000, ReorderToFront = 0x00020000, NoAnimation = 0x00010000,
        ClearTask = 0x00008000, ClearWhenTaskReset = 0x00080000, ExcludeFromRecents = 0x00800000
    }

    [Flags]
    public enum Bind { AutoCreate = 1 }

    /// <summary>Base of activities, services and the application: resources, services, preferences.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater", InputMethodService = "input_method",
            NotificationService = "notification", LocationService = "location", PowerService = "power",
            ConnectivityService = "connectivity", AlarmService = "alarm", WindowService = "window",
            FingerprintService = "fingerprint", VibratorService = "vibrator", TelephonyService = "phone",
            ClipboardService = "clipboard", ActivityService = "activity", KeyguardService = "keyguard",
            DownloadService = "download";

        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();

        public virtual Resources Resources => Resources.Instance;
        public virtual Context ApplicationContext => AndroidHost.Application ?? AndroidHost.Context;
        public virtual string PackageName => AndroidHost.PackageName;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual AssetManager Assets => AssetManager.Instance;
        /// <summary>
        /// Each call gives a new Theme in this stub, while Android returns the same theme object
        /// for a context.
        /// </summary>
        public virtual Resources.Theme Theme => new Resources.Theme();
        public virtual Looper MainLooper => Looper.MainLooper;
        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo();
        public virtual Java.IO.File FilesDir => Dir("files");
        public virtual Java.IO.File CacheDir => Dir("cache");
        public virtual Java.IO.File ExternalCacheDir => Dir("external-cache");
        public virtual Java.IO.File GetExternalFilesDir(string type) => Dir(type == null ? "external-files" : System.IO.Path.Combine("external-files", type));
        public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => Dir("app_" + name);
        public virtual Java.IO.File GetDatabasePath(string name) => new Java.IO.File(Dir("databases"), name);

        static Java.IO.File Dir(string name)
        {
            var file = new Java.IO.File(AndroidHost.AppFolder, name);
            file.Mkdirs();
            return file;
        }

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public Java.Lang.ICharSequence GetTextFormatted(int resId) => new Java.Lang.String(Resources.GetString(resId));
        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        public Color GetColor(int id) => Resources.GetColor(id);

        /// <summary>
        /// Only the eight services below are made in this stub; other names give null, including
        /// constants defined here such as VibratorService, ClipboardService or TelephonyService,
        /// for which Android returns a manager.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (services)
            {
                if (services.TryGetValue(name, out var service)) return service;
                switch (name)
                {
                    case LayoutInflaterService: return LayoutInflater.From(this);
                    case InputMethodService: service = new Views.InputMethods.InputMethodManager(); break;
                    case NotificationService: service = new NotificationManager(); break;
                    case LocationService: service = new Locations.LocationManager(); break;
                    case PowerService: service = new PowerManager(); break;
                    case ConnectivityService: service = new Net.ConnectivityManager(); break;
                    case AlarmService: service = new AlarmManager(); break;
                    case WindowService: service = new WindowManagerImpl(); break;
                    default: return null;
                }
                services[name] = service;
                return service;
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual void StartActivity(Intent intent) => Activity.Launch(this as Activity, intent, -1, null);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual ComponentName StartService(Intent service) => Android.App.Service.Start(service);
        public virtual bool StopService(Intent service) => Android.App.Service.Stop(service);
        /// <summary>
        /// The body is empty in this stub, so no receiver is ever called, unlike Android, which
        /// delivers the intent to every receiver registered for it.
        /// </summary>
        public virtual void SendBroadcast(Intent intent) { }

        /// <summary>
        /// Every permission is reported as granted in this stub, while Android returns Denied for a
        /// runtime permission the user has not granted.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);
        /// <summary>
        /// The defStyleAttr and defStyleRes arguments are ignored in this stub; on Android they
        /// supply default values from the theme and style for attributes the set does not give.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);

        public Stream OpenFileOutput(string name, FileCreationMode mode) => File.Create(System.IO.Path.Combine(FilesDir.Path, name));
        public Stream OpenFileInput(string name) => File.OpenRead(System.IO.Path.Combine(FilesDir.Path, name));
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context context) { BaseContext = context; }
        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public Context BaseContext { get; }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) { Type = type; }
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        internal Type Type { get; }
        public string PackageName { get; } = AndroidHost.PackageName;
        public string ClassName { get => Type?.FullName ?? className; private set => className = value; }
        string className;
    }

    /// <summary>What to start and the extras it carries.</summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW", ActionDial = "android.intent.action.DIAL",
            ActionSend = "android.intent.action.SEND", ActionSendto = "android.intent.action.SENDTO",
            ActionGetContent = "android.intent.action.GET_CONTENT", ActionInsert = "android.intent.action.INSERT",
            ActionPick = "android.intent.action.PICK", ActionMain = "android.intent.action.MAIN",
            ActionCall = "android.intent.action.CALL", ActionEdit = "android.intent.action.EDIT",
            ActionBootCompleted = "android.intent.action.BOOT_COMPLETED",
            ExtraSubject = "android.intent.extra.SUBJECT", ExtraText = "android.intent.extra.TEXT",
            ExtraEmail = "android.intent.extra.EMAIL", ExtraStream = "android.intent.extra.STREAM",
            ExtraTitle = "android.intent.extra.TITLE", ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE",
            CategoryLauncher = "android.intent.category.LAUNCHER", CategoryDefault = "android.intent.category.DEFAULT",
            CategoryOpenable = "android.intent.category.OPENABLE", CategoryHome = "android.intent.category.HOME";

        Bundle extras = new Bundle();
        readonly List<string> categories = new List<string>();

        public Intent() { }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(Context packageContext, Java.Lang.Class type) { Component = type.Type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }
        public Intent(string action, Net.Uri uri, Context packageContext, Type type) : this(action, uri) { Component = type; }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Package = o.Package; Component = o.Component; Flags = o.Flags;
            extras = new Bundle(o.extras); categories.AddRange(o.categories);
        }

        /// <summary>The activity or service class this intent starts (null for implicit intents).</summary>
        public Type Component { get; set; }
        public string Action { get; set; }
        public Net.Uri Data { get; set; }
        public string Type { get; set; }
        public string Package { get; set; }
        public string Scheme => Data?.Scheme;
        public ActivityFlags Flags { get; set; }
        public ICollection<string> Categories => categories;
        /// <summary>
        /// This gives the intent's own bundle, so changes to it reach the intent, and null once
        /// every extra has been removed; Android returns a copy, and returns null only when no
        /// extra was ever put.
        /// </summary>
        public Bundle Extras => extras.IsEmpty ? null : extras;

        public Intent SetClass(Context packageContext, Type type) { Component = type; return this; }
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        // The camera the host plays (AndroidHost.Pick) takes a picture; other implicit intents name no activity here.
        public ComponentName ResolveActivity(PackageManager pm) => Component != null ? new ComponentName(null, Component)
            : Action == Provider.MediaStore.ActionImageCapture ? new ComponentName("com.android.camera", "com.android.camera.Camera") : null;
        /// <summary>
        /// This stub hands back the target unchanged, unlike Android, which wraps it in a new
        /// ACTION_CHOOSER intent carrying the title.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => target;
        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => target;

        public bool HasExtra(string name) => extras.ContainsKey(name);
        public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, bool value) { extras.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, int value) { extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { extras.PutLong(name, value); return this; }
        public Intent PutExtra(string name, float value) { extras.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, double value) { extras.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, byte[] value) { extras.PutByteArray(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { extras.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { extras.PutIntArray(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { extras.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { extras.PutParcelable(name, value); return this; }
        public Intent PutExtra(string name, Java.IO.ISerializable value) { extras.PutSerializable(name, value); return this; }
        public Intent PutExtra(string name, Java.Lang.ICharSequence value) { extras.PutString(name, value?.ToString()); return this; }
        public Intent PutExtras(Bundle values) { extras.PutAll(values); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { extras.PutStringArrayList(name, value); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { extras.Map[name] = value; return this; }

        public string GetStringExtra(string name) => extras.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetBoolean(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras.GetLong(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => extras.Map.TryGetValue(name, out var v) && v is double d ? d : defaultValue;
        public float GetFloatExtra(string name, float defaultValue) => extras.Map.TryGetValue(name, out var v) && v is float f ? f : defaultValue;
        public byte[] GetByteArrayExtra(string name) => extras.GetByteArray(name);
        public string[] GetStringArrayExtra(string name) => extras.GetStringArray(name);
        public int[] GetIntArrayExtra(string name) => extras.GetIntArray(name);
        public IList<string> GetStringArrayListExtra(string name) => extras.GetStringArrayList(name);
        public Bundle GetBundleExtra(string name) => extras.GetBundle(name);
        public Java.Lang.Object GetParcelableExtra(string name) => extras.GetParcelable(name);
        public IList<IParcelable> GetParcelableArrayListExtra(string name) => extras.Map.TryGetValue(name, out var v) ? v as IList<IParcelable> : null;
        public Java.IO.ISerializable GetSerializableExtra(string name) => extras.GetSerializable(name);
        public void RemoveExtra(string name) => extras.Remove(name);
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter() { }
        public IntentFilter(string action) { AddAction(action); }
        public List<string> Actions { get; } = new List<string>();
        public void AddAction(string action) => Actions.Add(action);
    }

    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public class ContentValues : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void Put(string key, string value) => values[key] = value;
        public void Put(string key, int value) => values[key] = value;
        public void Put(string key, long value) => values[key] = value;
        public void Put(string key, bool value) => values[key] = value;
        public void Put(string key, byte[] value) => values[key] = value;
        public object Get(string key) => values.TryGetValue(key, out var v) ? v : null;
        public int Size() => values.Count;
    }

    public static class ContentUris
    {
        public static Net.Uri WithAppendedId(Net.Uri contentUri, long id) => Net.Uri.Parse(contentUri + "/" + id);
        /// <summary>
        /// A last segment that is not a number gives -1 here, while Android throws
        /// NumberFormatException; Android gives -1 only when the uri has no path segment.
        /// </summary>
        public static long ParseId(Net.Uri uri) => long.TryParse(uri.LastPathSegment, out var id) ? id : -1;
    }

    /// <summary>Content provider access: file and content uris resolve to files; a document the user picked
    /// (content://<see cref="Documents"/>/path, AndroidHost.Pick) is one row of name, size and type; other queries find nothing.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        internal const string Documents = "com.android.externalstorage.documents";

        public Database.ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => Query(uri, projection, (OS.Bundle)null, null);
        public Database.ICursor Query(Net.Uri uri, string[] projection, OS.Bundle queryArgs, OS.CancellationSignal cancellationSignal)
        {
            if (uri?.Host != Documents || !File.Exists(uri.Path)) return new Database.EmptyCursor();
            // As a documents provider: the projection's columns (all of its own when none), unknown ones null.
            var columns = projection ?? new[] { "_display_name", "_size", "mime_type" };
            var values = new Dictionary<string, object> { ["_display_name"] = System.IO.Path.GetFileName(uri.Path), ["_size"] = new FileInfo(uri.Path).Length, ["mime_type"] = GetType(uri) };
            return new Database.RowCursor(columns, columns.Select(c => values.TryGetValue(c, out var v) ? v : null).ToArray());
        }
        public Stream OpenInputStream(Net.Uri uri) => File.OpenRead(uri.Path);
        public Stream OpenOutputStream(Net.Uri uri) => File.Create(uri.Path);
        public int Delete(Net.Uri url, string where, string[] selectionArgs)
        {
            if (url?.Path == null || !File.Exists(url.Path)) return 0;
            File.Delete(url.Path);
            return 1;
        }
        /// <summary>
        /// Nothing is inserted and null is always returned in this stub; Android returns the uri of
        /// the new row.
        /// </summary>
        public Net.Uri Insert(Net.Uri url, ContentValues values) => null;
        public string GetType(Net.Uri uri)
        {
            if (uri?.Host != Documents) return null;
            switch (System.IO.Path.GetExtension(uri.Path).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".bmp": return "image/bmp";
                case ".pdf": return "application/pdf";
                case ".txt": return "text/plain";
                case ".csv": return "text/csv";
                default: return "application/octet-stream";
            }
        }
    }

    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }

    /// <summary>Preferences kept in AppFolder/shared_prefs/NAME.xml.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal static SharedPreferences Open(string name)
        {
            var path = System.IO.Path.Combine(AndroidHost.AppFolder, "shared_prefs", name + ".xml");
            lock (open)
            {
                if (!open.TryGetValue(path, out var prefs)) open[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        SharedPreferences(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                var key = (string)e.Attribute("name");
                var v = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "boolean": values[key] = bool.Parse(v); break;
                    case "int": values[key] = int.Parse(v); break;
                    case "long": values[key] = long.Parse(v); break;
                    case "float": values[key] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "set": values[key] = e.Elements().Select(s => s.Value).ToList(); break;
                    default: values[key] = e.Value; break;
                }
            }
        }

        T Get<T>(string key, T defValue) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : defValue; }

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get<ICollection<string>>(key, defValues);

        void Save()
        {
            XElement root;
            lock (values)
                root = new XElement("map", values.Select(kv =>
                    kv.Value is string s ? new XElement("string", new XAttribute("name", kv.Key), s)
                    : kv.Value is ICollection<string> set ? new XElement("set", new XAttribute("name", kv.Key), set.Select(i => new XElement("string", i)))
                    : new XElement(kv.Value is bool ? "boolean" : kv.Value is int ? "int" : kv.Value is long ? "long" : "float",
                        new XAttribute("name", kv.Key), new XAttribute("value", Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant()))));
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            lock (open) root.Save(path);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            /// <summary>
            /// Apply writes the file right away in this stub, through Commit, while Android updates
            /// memory at once and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (var kv in changes)
                        if (kv.Value == null) prefs.values.Remove(kv.Key); else prefs.values[kv.Key] = kv.Value;
                }
                changes.Clear();
                clear = false;
                prefs.Save();
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, FullSensor = 10, Locked = 14 }

    [Flags]
    public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, LayoutDirection = 8192, FontScale = 0x40000000 }

    public enum Permission { Granted = 0, Denied = -1 }

    [Flags]
    public enum PackageInfoFlags { Activities = 1, MetaData = 128, Signatures = 64 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName => AndroidHost.PackageName;
        public string DataDir => AndroidHost.AppFolder;
        public Bundle MetaData { get; } = new Bundle();
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public long LongVersionCode => VersionCode;
        public long FirstInstallTime { get; set; }
        public long LastUpdateTime { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        public const string FeatureCamera = "android.hardware.camera", FeatureCameraAny = "android.hardware.camera.any",
            FeatureFingerprint = "android.hardware.fingerprint", FeatureLocation = "android.hardware.location";

        /// <summary>The installed version is the app assembly's version.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var asm = AndroidHost.ResourceClass?.Assembly ?? System.Reflection.Assembly.GetEntryAssembly();
            var v = asm?.GetName().Version ?? new Version(1, 0);
            return new PackageInfo { PackageName = packageName, VersionName = v.ToString(3), VersionCode = v.Major * 10000 + v.Minor * 100 + Math.Max(0, v.Build) };
        }
        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);
        /// <summary>
        /// Every feature, the camera and fingerprint constants above included, is reported missing
        /// in this stub; Android answers from the device's real hardware.
        /// </summary>
        public bool HasSystemFeature(string name) => false;
        /// <summary>
        /// Always Granted in this stub, unlike Android, which checks the named package's
        /// permissions.
        /// </summary>
        public Permission CheckPermission(string permName, string pkgName) => Permission.Granted;
        /// <summary>
        /// Always null in this stub; Android returns the launcher intent of an installed package
        /// that has a launcher activity.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName) => null;
    }
}
