// Stand-in for the Android platform (Mono.Android): Java.Lang / Java.IO / Java.Util / Java.Interop as the app uses them.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every Java-side object. Boxes .NET values through its conversion operators.</summary>
    public class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }

        public IntPtr Handle { get; protected set; }
        public bool IsDisposed { get; private set; }

        public void Dispose() { Dispose(true); IsDisposed = true; }
        protected virtual void Dispose(bool disposing) { }

        [System.Runtime.Serialization.IgnoreDataMember] // a Java class object is no data: it is left out when the app logs an object
        public virtual Class Class => new Class(GetType());

        internal virtual object Value => this;

        internal static object Unwrap(Object o) => o?.Value;
        internal static Object Wrap(object o)
        {
            switch (o)
            {
                case null: return null;
                case Object jo: return jo;
                case string s: return new String(s);
                case bool b: return new Boolean(b);
                case int i: return new Integer(i);
                case long l: return new Long(l);
                case float f: return new Float(f);
                case double d: return new Double(d);
                default: return new Box(o);
            }
        }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(float value) => new Float(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(byte[] value) => value == null ? null : new Box(value);
        public static implicit operator Object(string[] value) => value == null ? null : new Box(value);
        public static implicit operator Object(int[] value) => value == null ? null : new Box(value);

        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator bool(Object value) => Convert.ToBoolean(value.Value);
        public static explicit operator int(Object value) => Convert.ToInt32(value.Value);
        public static explicit operator long(Object value) => Convert.ToInt64(value.Value);
        public static explicit operator float(Object value) => Convert.ToSingle(value.Value);
        public static explicit operator double(Object value) => Convert.ToDouble(value.Value);
        public static explicit operator byte[](Object value) => (byte[])value?.Value;
        public static explicit operator string[](Object value) => (string[])value?.Value;
        public static explicit operator int[](Object value) => (int[])value?.Value;
    }

    /// <summary>Holds any other .NET value handed to Java.</summary>
    internal sealed class Box : Object
    {
        readonly object value;
        public Box(object value) { this.value = value; }
        internal override object Value => value;
        public override string ToString() => value?.ToString();
        public override bool Equals(object obj) => obj is Box b ? Equals(b.value, value) : Equals(obj, value);
        public override int GetHashCode() => value?.GetHashCode() ?? 0;
    }

    public class Class : Object
    {
        public Class(Type type) { Type = type; }
        public Type Type { get; }
        /// <summary>
        /// Name is the .NET full type name here, unlike Mono.Android, where the class name comes
        /// from the Java side.
        /// </summary>
        public string Name => Type.FullName;
        public string SimpleName => Type.Name;
        public static Class FromType(Type type) => new Class(type);
    }

    public interface ICharSequence : IJavaObject, IEnumerable<char>
    {
        char CharAt(int index);
        int Length();
        string ToString();
    }

    public abstract class Primitive<T> : Number
    {
        protected Primitive(T value) { V = value; }
        protected readonly T V;
        internal override object Value => V;
        /// <summary>
        /// ToString uses .NET invariant formatting, so a whole Double or Float prints without a
        /// decimal part: Double(1.0) gives "1" here, while Java's Double.toString gives "1.0".
        /// </summary>
        public override string ToString() => Convert.ToString(V, System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Primitive<T> p && Equals(p.V, V);
        public override int GetHashCode() => V.GetHashCode();
    }

    /// <summary>Convertible as on a device, where Convert.ToInt32(javaInteger) works on a boxed AsyncTask parameter.</summary>
    public abstract class Number : Convertible
    {
        /// <summary>
        /// Convert.ToInt32 and Convert.ToInt64 round a fractional value to the nearest integer
        /// (ties to even), so Float(2.7).IntValue() gives 3 here. Java's intValue truncates toward
        /// zero and gives 2.
        /// </summary>
        public virtual int IntValue() => Convert.ToInt32(Value);
        public virtual long LongValue() => Convert.ToInt64(Value);
        public virtual float FloatValue() => Convert.ToSingle(Value);
        public virtual double DoubleValue() => Convert.ToDouble(Value);
    }

    /// <summary>Boxed primitives (numbers and Boolean) convert as on a device, e.g. Convert.ToBoolean(javaBoolean).</summary>
    public abstract class Convertible : Object, IConvertible
    {

        TypeCode IConvertible.GetTypeCode() => Convert.GetTypeCode(Value);
        bool IConvertible.ToBoolean(IFormatProvider p) => Convert.ToBoolean(Value, p);
        byte IConvertible.ToByte(IFormatProvider p) => Convert.ToByte(Value, p);
        char IConvertible.ToChar(IFormatProvider p) => Convert.ToChar(Value, p);
        DateTime IConvertible.ToDateTime(IFormatProvider p) => Convert.ToDateTime(Value, p);
        decimal IConvertible.ToDecimal(IFormatProvider p) => Convert.ToDecimal(Value, p);
        double IConvertible.ToDouble(IFormatProvider p) => Convert.ToDouble(Value, p);
        short IConvertible.ToInt16(IFormatProvider p) => Convert.ToInt16(Value, p);
        int IConvertible.ToInt32(IFormatProvider p) => Convert.ToInt32(Value, p);
        long IConvertible.ToInt64(IFormatProvider p) => Convert.ToInt64(Value, p);
        sbyte IConvertible.ToSByte(IFormatProvider p) => Convert.ToSByte(Value, p);
        float IConvertible.ToSingle(IFormatProvider p) => Convert.ToSingle(Value, p);
        string IConvertible.ToString(IFormatProvider p) => Convert.ToString(Value, p);
        object IConvertible.ToType(Type t, IFormatProvider p) => Convert.ChangeType(Value, t, p);
        ushort IConvertible.ToUInt16(IFormatProvider p) => Convert.ToUInt16(Value, p);
        uint IConvertible.ToUInt32(IFormatProvider p) => Convert.ToUInt32(Value, p);
        ulong IConvertible.ToUInt64(IFormatProvider p) => Convert.ToUInt64(Value, p);
    }

    public sealed class Boolean : Convertible
    {
        readonly bool v;
        public Boolean(bool value) { v = value; }
        internal override object Value => v;
        public bool BooleanValue() => v;
        public static Boolean ValueOf(bool b) => new Boolean(b);
        public static implicit operator Boolean(bool b) => new Boolean(b);
        public static explicit operator bool(Boolean b) => b.v;
        public static Boolean ValueOf(string s) => new Boolean(string.Equals(s, "true", StringComparison.OrdinalIgnoreCase));
        public static readonly Boolean True = new Boolean(true), False = new Boolean(false);
        public override string ToString() => v ? "true" : "false";
        public override bool Equals(object obj) => obj is Boolean b && b.v == v;
        public override int GetHashCode() => v.GetHashCode();
    }

    public sealed class Integer : Primitive<int>
    {
        public Integer(int value) : base(value) { }
        public static Integer ValueOf(int i) => new Integer(i);
        public static implicit operator Integer(int i) => new Integer(i);
        public static explicit operator int(Integer i) => i.V;
        /// <summary>
        /// int.Parse throws .NET FormatException or OverflowException, not Java's
        /// NumberFormatException. It also accepts surrounding whitespace, which Java's
        /// Integer.parseInt rejects.
        /// </summary>
        public static Integer ValueOf(string s) => new Integer(int.Parse(s));
        public static int ParseInt(string s) => int.Parse(s);
        public static string ToHexString(int i) => i.ToString("x");
        public const int MaxValue = int.MaxValue, MinValue = int.MinValue;
    }

    public sealed class Long : Primitive<long>
    {
        public Long(long value) : base(value) { }
        public static Long ValueOf(long l) => new Long(l);
        public static implicit operator Long(long l) => new Long(l);
        public static explicit operator long(Long l) => l.V;
        public static long ParseLong(string s) => long.Parse(s);
    }

    public sealed class Float : Primitive<float>
    {
        public Float(float value) : base(value) { }
        public static Float ValueOf(float f) => new Float(f);
        public static implicit operator Float(float f) => new Float(f);
        public static explicit operator float(Float f) => f.V;
    }

    public sealed class Double : Primitive<double>
    {
        public Double(double value) : base(value) { }
        public static Double ValueOf(double d) => new Double(d);
        public static implicit operator Double(double d) => new Double(d);
        public static explicit operator double(Double d) => d.V;
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string v;
        public String() : this(string.Empty) { }
        public String(string value) { v = value ?? string.Empty; }
        internal override object Value => v;
        public char CharAt(int index) => v[index];
        public int Length() => v.Length;
        public override string ToString() => v;
        public override bool Equals(object obj) => obj is String s ? s.v == v : obj is string t && t == v;
        public override int GetHashCode() => v.GetHashCode();
        public IEnumerator<char> GetEnumerator() => v.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => v.GetEnumerator();
        public static implicit operator String(string s) => s == null ? null : new String(s);
    }

    public interface IRunnable : IJavaObject { void Run(); }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public virtual void Run() => action?.Invoke();
    }

    public class Throwable : System.Exception, IJavaObject
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { }
        public string LocalizedMessage => Message;
        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);
        public void PrintStackTrace() => Console.Error.WriteLine(ToString());
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException() { }
        public SecurityException(string message) : base(message) { }
    }

    public class Thread : Object
    {
        public interface IUncaughtExceptionHandler : IJavaObject
        {
            void UncaughtException(Thread t, Throwable e);
        }

        [ThreadStatic] static Thread current;
        public static Thread CurrentThread() => current ?? (current = new Thread());
        public static IUncaughtExceptionHandler DefaultUncaughtExceptionHandler { get; set; }
        public static void SetDefaultUncaughtExceptionHandler(IUncaughtExceptionHandler handler) => DefaultUncaughtExceptionHandler = handler;
        public IUncaughtExceptionHandler UncaughtExceptionHandler { get; set; }
        public long Id => System.Threading.Thread.CurrentThread.ManagedThreadId;
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }

    public class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();
        public static Runtime GetRuntime() => runtime;
        /// <summary>
        /// MaxMemory is a fixed 512 MB, not the runtime's real heap limit. FreeMemory is that
        /// figure minus the managed heap size, whereas Java's freeMemory counts free space within
        /// totalMemory.
        /// </summary>
        public long MaxMemory() => 512L * 1024 * 1024;
        public long TotalMemory() => GC.GetTotalMemory(false);
        public long FreeMemory() => MaxMemory() - TotalMemory();
        public void Gc() => GC.Collect();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        public static void Gc() => GC.Collect();
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }

    public interface ISerializable : IJavaObject { }

    /// <summary>A path on the machine's file system.</summary>
    public class File : Java.Lang.Object, ISerializable
    {
        public File(string path) { Path = path; }
        public File(string parent, string child) { Path = System.IO.Path.Combine(parent ?? "", child); }
        public File(File parent, string child) : this(parent?.Path, child) { }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        /// <summary>
        /// Unlike Java's getCanonicalPath, this only makes the path absolute and does not resolve
        /// symbolic links.
        /// </summary>
        public string CanonicalPath => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(Path);
        /// <summary>
        /// The parent is taken from the absolute path, so new File("a").Parent gives the current
        /// directory here, where Java's getParent gives null.
        /// </summary>
        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
        public File ParentFile => new File(Parent);
        public bool IsDirectory => System.IO.Directory.Exists(Path);
        public bool IsFile => System.IO.File.Exists(Path);

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public long Length() => System.IO.File.Exists(Path) ? new System.IO.FileInfo(Path).Length : 0;
        /// <summary>
        /// Both methods always return true and create any missing parent folders, even when the
        /// folder already exists. Java's mkdir fails if a parent is missing, and both of Java's
        /// methods return false when the folder is already there.
        /// </summary>
        public bool Mkdir() { System.IO.Directory.CreateDirectory(Path); return true; }
        public bool Mkdirs() { System.IO.Directory.CreateDirectory(Path); return true; }
        /// <summary>
        /// These permission setters change nothing on disk and always return true. Java's versions
        /// change the file's permissions and report whether that succeeded.
        /// </summary>
        public bool SetWritable(bool writable) => true;
        public bool SetWritable(bool writable, bool ownerOnly) => true;
        public bool SetReadable(bool readable, bool ownerOnly) => true;
        public bool CreateNewFile() { if (Exists()) return false; System.IO.File.WriteAllBytes(Path, new byte[0]); return true; }
        public File[] ListFiles() => IsDirectory ? Array.ConvertAll(System.IO.Directory.GetFileSystemEntries(Path), p => new File(p)) : null;

        public bool Delete()
        {
            if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; }
            // Directory.Delete without the recursive flag throws an IOException on a non-empty
            // folder, where Java's delete returns false.
            if (System.IO.Directory.Exists(Path)) { System.IO.Directory.Delete(Path); return true; }
            return false;
        }

        public static File CreateTempFile(string prefix, string suffix) => CreateTempFile(prefix, suffix, null);

        /// <summary>
        /// Unlike Java, this does not check that the prefix has at least three characters; Java
        /// throws IllegalArgumentException for a shorter prefix. The name here gets eight hex
        /// characters from a new Guid between prefix and suffix.
        /// </summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            var dir = directory?.Path ?? System.IO.Path.GetTempPath();
            System.IO.Directory.CreateDirectory(dir);
            var path = System.IO.Path.Combine(dir, prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + (suffix ?? ".tmp"));
            System.IO.File.WriteAllBytes(path, new byte[0]);
            return new File(path);
        }

        public override string ToString() => Path;
    }

    public class OutputStream : Java.Lang.Object
    {
        public virtual void Write(byte[] buffer) => Write(buffer, 0, buffer.Length);
        public virtual void Write(byte[] buffer, int offset, int count) { }
        public virtual void Flush() { }
        public virtual void Close() { }
    }

    public class ByteArrayOutputStream : OutputStream
    {
        readonly System.IO.MemoryStream stream = new System.IO.MemoryStream();
        public ByteArrayOutputStream() { }
        public ByteArrayOutputStream(int size) { }
        public override void Write(byte[] buffer, int offset, int count) => stream.Write(buffer, offset, count);
        public byte[] ToByteArray() => stream.ToArray();
        public int Size() => (int)stream.Length;
    }
}

namespace Java.Util
{
    public class ArrayList : Java.Lang.Object, System.Collections.IList
    {
        readonly List<object> items = new List<object>();
        public ArrayList() { }
        public ArrayList(System.Collections.ICollection items) { foreach (var i in items) this.items.Add(i); }
        public int Add(object value) { items.Add(value); return items.Count - 1; }
        public bool Add(Java.Lang.Object value) { items.Add(value); return true; }
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public int Size() => items.Count;
        public Java.Lang.Object Get(int index) => Java.Lang.Object.Wrap(items[index]);
        public bool IsFixedSize => false;
        public bool IsReadOnly => false;
        public int Count => items.Count;
        public bool IsSynchronized => false;
        public object SyncRoot => items;
        public void Clear() => items.Clear();
        public bool Contains(object value) => items.Contains(value);
        public int IndexOf(object value) => items.IndexOf(value);
        public void Insert(int index, object value) => items.Insert(index, value);
        public void Remove(object value) => items.Remove(value);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void CopyTo(Array array, int index) => ((System.Collections.ICollection)items).CopyTo(array, index);
        public System.Collections.IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }
        public Locale(string language, string country) { Language = language; Country = country; }
        public string Language { get; }
        public string Country { get; }
        public static Locale Us { get; } = new Locale("en", "US");
        public static Locale English { get; } = new Locale("en");
        public static Locale Default { get; set; } = Us;
        public override string ToString() => Country == null ? Language : Language + "_" + Country;
    }

    public enum CalendarField { Year = 1, Month = 2, Date = 5, DayOfMonth = 5, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14 }

    public class Calendar : Java.Lang.Object
    {
        DateTime time = DateTime.Now;
        public static Calendar Instance => new Calendar();
        public long TimeInMillis
        {
            get => new DateTimeOffset(time).ToUnixTimeMilliseconds();
            set => time = DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime;
        }
        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year: return time.Year;
                case CalendarField.Month: return time.Month - 1;
                case CalendarField.Date: return time.Day;
                case CalendarField.HourOfDay: return time.Hour;
                case CalendarField.Minute: return time.Minute;
                case CalendarField.Second: return time.Second;
                default: return time.Millisecond;
            }
        }
        public void Set(CalendarField field, int value)
        {
            switch (field)
            {
                case CalendarField.Year: time = time.AddYears(value - time.Year); break;
                case CalendarField.Month: time = time.AddMonths(value - (time.Month - 1)); break;
                case CalendarField.Date: time = time.AddDays(value - time.Day); break;
                case CalendarField.HourOfDay: time = time.AddHours(value - time.Hour); break;
                case CalendarField.Minute: time = time.AddMinutes(value - time.Minute); break;
                case CalendarField.Second: time = time.AddSeconds(value - time.Second); break;
                default: time = time.AddMilliseconds(value - time.Millisecond); break;
            }
        }
        /// <summary>
        /// Hour, minute and second are kept, but milliseconds become zero. Java's set(year, month,
        /// date) leaves all other fields, including milliseconds, unchanged.
        /// </summary>
        public void Set(int year, int month, int day) { time = new DateTime(year, month + 1, day, time.Hour, time.Minute, time.Second); }
        public void Add(CalendarField field, int amount) => Set(field, Get(field) + amount);
    }

    public class Random : Java.Lang.Object
    {
        readonly System.Random random = new System.Random();
        /// <summary>
        /// System.Random.Next(0) returns 0 and a negative bound throws ArgumentOutOfRangeException.
        /// Java's nextInt throws IllegalArgumentException for any bound of zero or less.
        /// </summary>
        public int NextInt(int bound) => random.Next(bound);
        public int NextInt() => random.Next();
    }
}

namespace Java.Interop
{
    /// <summary>Marks a method that Java calls by name (from layout onClick and the like).</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; }
        public string SuperArgumentsString { get; set; }
        public Type[] Throws { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportFieldAttribute : Attribute
    {
        public ExportFieldAttribute(string name) { Name = name; }
        public string Name { get; }
    }
}

// The app imports these namespaces without using their types; one type each keeps the imports valid.
namespace Java.Text { public class SimpleDateFormat : Java.Lang.Object { public SimpleDateFormat(string pattern) { Pattern = pattern; } public string Pattern { get; } } }
namespace Java.Net { public class URL : Java.Lang.Object { public URL(string spec) { Spec = spec; } public string Spec { get; } } }
namespace Java.Security { public class GeneralSecurityException : Java.Lang.Exception { } }
namespace Java.Nio.Channels { public class FileChannel : Java.Lang.Object { } }
namespace Org.Json { public class JSONObject : Java.Lang.Object { public JSONObject(string json) { Json = json; } public string Json { get; } public override string ToString() => Json; } }
namespace Android.Icu.Util { public class Calendar : Java.Lang.Object { public static Calendar Instance => new Calendar(); } }
