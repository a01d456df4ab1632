// Stand-in for the Android platform (Mono.Android): Android.OS (Bundle, Looper/Handler UI queue, AsyncTask, Build ...).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable : IJavaObject { }
    public interface IBinder : IJavaObject { }

    public class Binder : Java.Lang.Object, IBinder { }

    /// <summary>A key/value bag of extras.</summary>
    public class Bundle : Java.Lang.Object, IParcelable
    {
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other.Map) Map[kv.Key] = kv.Value; }

        public ICollection<string> KeySet() => Map.Keys.ToList();
        public bool ContainsKey(string key) => Map.ContainsKey(key);
        public bool IsEmpty => Map.Count == 0;
        public int Size() => Map.Count;
        public void Remove(string key) => Map.Remove(key);
        public void Clear() => Map.Clear();
        public void PutAll(Bundle other) { foreach (var kv in other.Map) Map[kv.Key] = kv.Value; }

        public Java.Lang.Object Get(string key) => Map.TryGetValue(key, out var v) ? Java.Lang.Object.Wrap(v) : null;
        T Value<T>(string key, T defaultValue) => Map.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public void PutString(string key, string value) => Map[key] = value;
        public void PutBoolean(string key, bool value) => Map[key] = value;
        public void PutInt(string key, int value) => Map[key] = value;
        public void PutLong(string key, long value) => Map[key] = value;
        public void PutFloat(string key, float value) => Map[key] = value;
        public void PutDouble(string key, double value) => Map[key] = value;
        public void PutByteArray(string key, byte[] value) => Map[key] = value;
        public void PutStringArray(string key, string[] value) => Map[key] = value;
        public void PutIntArray(string key, int[] value) => Map[key] = value;
        public void PutStringArrayList(string key, IList<string> value) => Map[key] = value;
        public void PutIntegerArrayList(string key, IList<Java.Lang.Integer> value) => Map[key] = value;
        public void PutBundle(string key, Bundle value) => Map[key] = value;
        public void PutParcelable(string key, IParcelable value) => Map[key] = value;
        public void PutSerializable(string key, Java.IO.ISerializable value) => Map[key] = value;

        public string GetString(string key) => Value<string>(key, null);
        public string GetString(string key, string defaultValue) => Value(key, defaultValue);
        public bool GetBoolean(string key) => Value(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Value(key, defaultValue);
        public int GetInt(string key) => Value(key, 0);
        public int GetInt(string key, int defaultValue) => Value(key, defaultValue);
        public long GetLong(string key) => Value(key, 0L);
        public long GetLong(string key, long defaultValue) => Value(key, defaultValue);
        public float GetFloat(string key) => Value(key, 0f);
        public double GetDouble(string key) => Value(key, 0d);
        public byte[] GetByteArray(string key) => Value<byte[]>(key, null);
        public string[] GetStringArray(string key) => Value<string[]>(key, null);
        public int[] GetIntArray(string key) => Value<int[]>(key, null);
        public IList<string> GetStringArrayList(string key) => Value<IList<string>>(key, null);
        public Bundle GetBundle(string key) => Value<Bundle>(key, null);
        public Java.Lang.Object GetParcelable(string key) => Value<Java.Lang.Object>(key, null);
        public Java.IO.ISerializable GetSerializable(string key) => Value<Java.IO.ISerializable>(key, null);
    }

    /// <summary>The one UI queue. The host runs it through AndroidHost.Pump/WaitIdle.</summary>
    public class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        readonly List<(DateTime due, Action action)> queue = new List<(DateTime, Action)>();
        System.Threading.Thread uiThread;
        Java.Lang.Thread javaThread;
        internal static int Busy;

        public static Looper MainLooper => main;
        /// <summary>
        /// MyLooper gives the main looper only on the UI thread, or before the queue first runs,
        /// and null elsewhere, whereas Android returns whatever looper the calling thread has
        /// prepared.
        /// </summary>
        public static Looper MyLooper() => main.IsCurrentThread ? main : null;
        /// <summary>
        /// This does nothing in this stub; Android's Looper.prepare creates a looper for the
        /// calling thread and throws if that thread already has one.
        /// </summary>
        public static void Prepare() { }
        public Java.Lang.Thread Thread => javaThread;

        internal bool IsCurrentThread => uiThread == null || uiThread == System.Threading.Thread.CurrentThread;

        /// <summary>Nothing due within half a second (a repeating timer does not keep the queue busy).</summary>
        internal bool IsIdle { get { lock (queue) return queue.All(q => q.due > DateTime.Now.AddMilliseconds(500)); } }

        internal void Enqueue(Action action, long delayMs)
        {
            lock (queue) queue.Add((DateTime.Now.AddMilliseconds(delayMs), action));
        }

        internal void Remove(Action action) { lock (queue) queue.RemoveAll(q => q.action == action); }

        /// <summary>Runs the actions that are due; returns how many ran.</summary>
        internal int RunPending()
        {
            if (uiThread == null) { uiThread = System.Threading.Thread.CurrentThread; javaThread = Java.Lang.Thread.CurrentThread(); }
            if (!(SynchronizationContext.Current is UiSynchronizationContext)) SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            int ran = 0;
            while (true)
            {
                Action next = null;
                lock (queue)
                {
                    var now = DateTime.Now;
                    int i = queue.FindIndex(q => q.due <= now);
                    if (i >= 0) { next = queue[i].action; queue.RemoveAt(i); }
                }
                if (next == null) return ran;
                ran++;
                try { next(); }
                catch (Exception e) { AndroidHost.Report(e); }
            }
        }

        /// <summary>Runs work off the UI thread, counted so that WaitIdle waits for it.</summary>
        internal static void RunInBackground(Action work)
        {
            Interlocked.Increment(ref Busy);
            Task.Run(() =>
            {
                try { work(); }
                catch (Exception e) { main.Enqueue(() => AndroidHost.Report(e), 0); }
                finally { Interlocked.Decrement(ref Busy); }
            });
        }

        /// <summary>Runs an action on the UI thread: now when already there, else queued.</summary>
        internal static void RunOnUi(Action action)
        {
            if (main.IsCurrentThread && main.uiThread != null) action();
            else main.Enqueue(action, 0);
        }
    }

    /// <summary>Awaits on the UI thread resume on the UI queue; running async void handlers count as background work.</summary>
    internal sealed class UiSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Looper.MainLooper.Enqueue(() => d(state), 0);
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MainLooper.IsCurrentThread) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Enqueue(() => { try { d(state); } finally { done.Set(); } }, 0);
                done.Wait();
            }
        }
        public override void OperationStarted() => Interlocked.Increment(ref Looper.Busy);
        public override void OperationCompleted() => Interlocked.Decrement(ref Looper.Busy);
        public override SynchronizationContext CreateCopy() => this;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        /// <summary>
        /// The looper argument is ignored, so every Handler posts to the one main queue; an Android
        /// Handler posts to the looper it was given, and a parameterless one binds to the calling
        /// thread's looper.
        /// </summary>
        public Handler(Looper looper) { }
        public Looper Looper => Looper.MainLooper;
        public bool Post(Action action) { Looper.MainLooper.Enqueue(action, 0); return true; }
        public bool Post(Java.Lang.IRunnable runnable) => Post(runnable.Run);
        public bool PostDelayed(Action action, long delayMillis) { Looper.MainLooper.Enqueue(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) => PostDelayed(runnable.Run, delayMillis);
        public void RemoveCallbacks(Action action) => Looper.MainLooper.Remove(action);
        /// <summary>
        /// This removes nothing in this stub; Android removes the pending callbacks and messages
        /// whose token matches, or all of them when the token is null.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
    }

    public enum AsyncTaskStatus { Pending, Running, Finished }

    /// <summary>OnPreExecute on the caller, DoInBackground on a worker, OnPostExecute on the UI queue.</summary>
    public abstract class AsyncTask : Java.Lang.Object
    {
        volatile bool cancelled;
        protected AsyncTask() { }
        protected AsyncTask(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public AsyncTaskStatus GetStatus() => Status;
        public AsyncTaskStatus Status { get; private set; }
        public bool IsCancelled => cancelled;

        protected abstract Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params);
        protected virtual void OnPreExecute() { }
        protected virtual void OnPostExecute(Java.Lang.Object result) { }
        protected virtual void OnProgressUpdate(params Java.Lang.Object[] values) { }
        protected virtual void OnCancelled() { }

        protected void PublishProgress(params Java.Lang.Object[] values) => Looper.MainLooper.Enqueue(() => OnProgressUpdate(values), 0);

        /// <summary>
        /// This only sets a flag: the argument is ignored, no running thread is interrupted and it
        /// always returns true, whereas Android returns false for a task that has already finished
        /// or been cancelled.
        /// </summary>
        public bool Cancel(bool mayInterruptIfRunning) { cancelled = true; return true; }

        public AsyncTask Execute(params Java.Lang.Object[] @params)
        {
            if (Status != AsyncTaskStatus.Pending) throw new Java.Lang.IllegalStateException("Cannot execute task: the task has already been executed.");
            Status = AsyncTaskStatus.Running;
            OnPreExecute();
            Looper.RunInBackground(() =>
            {
                Java.Lang.Object result = null;
                Exception error = null;
                try { result = DoInBackground(@params); }
                catch (Exception e) { error = e; }
                Looper.MainLooper.Enqueue(() =>
                {
                    Status = AsyncTaskStatus.Finished;
                    if (error != null) throw new Exception("AsyncTask " + GetType().Name + " failed", error);
                    if (cancelled) OnCancelled(); else OnPostExecute(result);
                }, 0);
            });
            return this;
        }

        /// <summary>
        /// The executor is ignored and the task runs as Execute runs it, whereas Android runs it on
        /// the executor given.
        /// </summary>
        public AsyncTask ExecuteOnExecutor(Java.Lang.Object executor, params Java.Lang.Object[] @params) => Execute(@params);
        /// <summary>
        /// This is null here, whereas in Android it is a shared thread pool executor.
        /// </summary>
        public static Java.Lang.Object ThreadPoolExecutor => null;
    }

    public enum BuildVersionCodes
    {
        Honeycomb = 11, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22,
        M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30
    }

    public static class Build
    {
        public static string Brand => "generic";
        public static string Device => "host";
        public static string Hardware => "host";
        public static string Id => "HOST";
        public static string Manufacturer => "Host";
        public static string Model => "Android Host";
        public static string Product => "host";
        public static string Serial => "unknown";

        public static class VERSION
        {
            /// <summary>
            /// The SDK level and release are fixed whatever the host, whereas a device reports its
            /// own.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
            public static string Sdk => "28";
            public static string Release => "9";
        }
    }

    public static class SystemClock
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        /// <summary>
        /// Both clocks count from this class's first use, whereas Android counts from boot, and
        /// only ElapsedRealtime includes time spent in deep sleep.
        /// </summary>
        public static long ElapsedRealtime() => clock.ElapsedMilliseconds;
        public static long UptimeMillis() => clock.ElapsedMilliseconds;
    }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryDownloads = "Download";
        public const string DirectoryDocuments = "Documents";
        public static Java.IO.File ExternalStorageDirectory { get { var root = new Java.IO.File(AndroidHost.AppFolder, "external"); root.Mkdirs(); return root; } } // a device's storage root always exists
        public static string ExternalStorageState => "mounted";
        public const string MediaMounted = "mounted";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }

    public enum WakeLockFlags { Partial = 1 }

    public class PowerManager : Java.Lang.Object
    {
        public bool IsPowerSaveMode => false;
        public bool IsInteractive => true;
        public WakeLock NewWakeLock(WakeLockFlags flags, string tag) => new WakeLock();

        public class WakeLock : Java.Lang.Object
        {
            public bool IsHeld { get; private set; }
            public void Acquire() => IsHeld = true;
            /// <summary>
            /// The timeout is ignored, so the lock stays held until Release; on Android it is
            /// released when the timeout runs out.
            /// </summary>
            public void Acquire(long timeout) => IsHeld = true;
            /// <summary>
            /// Any Release clears IsHeld here, whereas Android wake locks are reference counted by
            /// default, so one release undoes only one acquire.
            /// </summary>
            public void Release() => IsHeld = false;
        }
    }

    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }
        public void Cancel() => IsCanceled = true;
    }

    public class StrictMode
    {
        public static void SetVmPolicy(Java.Lang.Object policy) { }
    }
}
