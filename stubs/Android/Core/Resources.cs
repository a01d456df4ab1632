// Stand-in for the Android platform (Mono.Android): Android.Content.Res — resources read from the app's Resource class and values XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    /// <summary>Maps resource ids to (kind, name) through the app's generated Resource class, and reads values/*.xml.</summary>
    internal static class ResourceTable
    {
        static Type loadedFrom;
        static readonly Dictionary<int, (string kind, string name)> byId = new Dictionary<int, (string, string)>();
        static readonly Dictionary<string, int> byName = new Dictionary<string, int>();
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static readonly object gate = new object();

        static string KindOf(string nested)
        {
            switch (nested)
            {
                case "Animation": return "anim";
                case "Attribute": return "attr";
                case "Dimension": return "dimen";
                case "Boolean": return "bool";
                default: return nested.ToLowerInvariant();
            }
        }

        static void Load()
        {
            var type = AndroidHost.ResourceClass ?? (AndroidHost.ResourceClass = Discover());
            if (type == loadedFrom) return;
            byId.Clear(); byName.Clear(); values.Clear();
            loadedFrom = type;
            if (type != null)
                foreach (var nested in type.GetNestedTypes())
                {
                    var kind = KindOf(nested.Name);
                    foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                    {
                        int id = (int)f.GetValue(null);
                        if (kind == "styleable") continue;
                        if (!byId.ContainsKey(id)) byId[id] = (kind, f.Name);
                        byName[kind + "/" + f.Name] = id;
                    }
                }
            var dir = AndroidHost.ResourceFolder == null ? null : System.IO.Path.Combine(AndroidHost.ResourceFolder, "values");
            if (dir == null || !Directory.Exists(dir)) return;
            foreach (var file in Directory.GetFiles(dir, "*.xml"))
                foreach (var e in XDocument.Load(file).Root.Elements())
                {
                    var name = (string)e.Attribute("name");
                    if (name == null) continue;
                    var kind = e.Name.LocalName;
                    if (kind == "item") kind = (string)e.Attribute("type") ?? "item";
                    if (kind == "array" || kind.EndsWith("-array")) { kind = "array"; values["array/" + name] = e.Elements("item").Select(i => Unescape(i.Value)).ToArray(); }
                    else values[kind + "/" + name.Replace('.', '_')] = Unescape(e.Value);
                }
        }

        /// <summary>Without a hook set, the app's generated Resource class (a type named Resource with a nested Layout class).</summary>
        static Type Discover() => AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(ResourceTable).Assembly)
            .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
            .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);

        static string Unescape(string s) => s.Trim().Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");

        public static (string kind, string name) Name(int id)
        {
            lock (gate) { Load(); return byId.TryGetValue(id, out var n) ? n : (null, null); }
        }

        public static int Id(string kind, string name)
        {
            lock (gate) { Load(); return byName.TryGetValue(kind + "/" + name.Replace('.', '_'), out var id) ? id : 0; }
        }

        /// <summary>The value of "@kind/name", or of a resource id, as written in values XML (references followed).</summary>
        public static object Value(string kind, string name)
        {
            lock (gate)
            {
                Load();
                for (int depth = 0; depth < 8; depth++)
                {
                    if (!values.TryGetValue(kind + "/" + name.Replace('.', '_'), out var v)) return null;
                    if (v is string s && s.StartsWith("@") && s.Contains("/")) { var r = ParseRef(s); kind = r.kind; name = r.name; continue; }
                    return v;
                }
                return null;
            }
        }

        public static object Value(int id) { var n = Name(id); return n.kind == null ? null : Value(n.kind, n.name); }

        public static (string kind, string name) ParseRef(string reference)
        {
            var s = reference.TrimStart('@', '+');
            if (s.StartsWith("android:")) s = s.Substring(8);
            int slash = s.IndexOf('/');
            return slash < 0 ? (null, s) : (s.Substring(0, slash), s.Substring(slash + 1));
        }

        /// <summary>Resolves text that may be a "@string/x" reference.</summary>
        public static string Text(string text)
        {
            if (text == null || !text.StartsWith("@")) return text?.Replace("\\n", "\n");
            var r = ParseRef(text);
            return Value(r.kind, r.name) as string ?? r.name;
        }

        public static string LayoutPath(int layoutId)
        {
            var n = Name(layoutId);
            if (n.name == null || AndroidHost.ResourceFolder == null) return null;
            var path = System.IO.Path.Combine(AndroidHost.ResourceFolder, "layout", n.name + ".xml");
            return File.Exists(path) ? path : null;
        }
    }

    /// <summary>The app's resources: strings, colours, arrays, drawables, display metrics.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        /// <summary>
        /// This returns the app's own resources, whereas Android's Resources.getSystem gives only
        /// the platform's resources, without the app's.
        /// </summary>
        public static Resources System => Instance;

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        public Configuration Configuration { get; } = new Configuration();

        static NotFoundException Missing(int id) => new NotFoundException("Resource ID #0x" + id.ToString("x"));

        public string GetString(int id)
        {
            var v = ResourceTable.Value(id) as string;
            if (v == null && ResourceTable.Name(id).kind != "string") throw Missing(id);
            return v ?? ResourceTable.Name(id).name;
        }

        public string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            var format = GetString(id);
            int n = 0;
            // Only %s, %d and %f, with an optional position such as %2$s, become .NET
            // placeholders. Other Java specifiers such as %.2f or %x stay in the text as written,
            // and every argument is passed as its ToString text, whereas Android formats with full
            // Java format rules.
            format = global::System.Text.RegularExpressions.Regex.Replace(format, @"%(\d+\$)?[sdf]", m =>
                "{" + (m.Groups[1].Success ? int.Parse(m.Groups[1].Value.TrimEnd('$')) - 1 : n++) + "}");
            return string.Format(format, formatArgs.Select(a => (object)a?.ToString()).ToArray());
        }

        public Java.Lang.ICharSequence GetTextFormatted(int id) => new Java.Lang.String(GetString(id));
        public string GetText(int id) => GetString(id);

        public Color GetColor(int id) => new Color(ColorValue(id));
        public Color GetColor(int id, Theme theme) => GetColor(id);

        internal static int ColorValue(int id)
        {
            var v = ResourceTable.Value(id) as string;
            // A missing colour comes back black here, whereas Android throws NotFoundException.
            if (v == null) return Color.Black.ToArgb();
            return Color.ParseColor(v).ToArgb();
        }

        public ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(GetColor(id));

        public string[] GetStringArray(int id) => ResourceTable.Value(id) as string[] ?? throw Missing(id);
        public int[] GetIntArray(int id) => (ResourceTable.Value(id) as string[])?.Select(int.Parse).ToArray() ?? throw Missing(id);
        public TypedArray ObtainTypedArray(int id) => new TypedArray(ResourceTable.Value(id) as string[] ?? new string[0]);

        public Drawable GetDrawable(int id) => DrawableFileHas(id, "<animation-list") ? new AnimationDrawable() : DrawableFileHas(id, "<shape") ? new GradientDrawable() : new ResourceDrawable(id);

        // An <animation-list> drawable file gives an AnimationDrawable, a <shape> one a GradientDrawable, as on a device.
        static bool DrawableFileHas(int id, string tag)
        {
            var n = ResourceTable.Name(id);
            var file = n.kind == "drawable" && AndroidHost.ResourceFolder != null ? Path.Combine(AndroidHost.ResourceFolder, "drawable", n.name + ".xml") : null;
            return file != null && File.Exists(file) && File.ReadAllText(file).Contains(tag);
        }
        public Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        /// <summary>
        /// The leading digits are parsed and always multiplied by the density, whatever unit
        /// follows, so 10px becomes 10 × density. Android converts by the unit, so 10px stays 10
        /// and sp also applies the font scale. A missing value gives 0 here, where Android throws.
        /// </summary>
        public float GetDimension(int id) => float.TryParse(new string((ResourceTable.Value(id) as string ?? "0").TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out var f) ? f * DisplayMetrics.Density : 0;
        public int GetDimensionPixelSize(int id) => (int)GetDimension(id);
        /// <summary>
        /// A missing or non-integer value gives 0 here, whereas Android throws NotFoundException
        /// for a missing id.
        /// </summary>
        public int GetInteger(int id) => int.TryParse(ResourceTable.Value(id) as string, out var i) ? i : 0;
        /// <summary>
        /// A missing value gives false here, whereas Android throws NotFoundException for a missing
        /// id.
        /// </summary>
        public bool GetBoolean(int id) => string.Equals(ResourceTable.Value(id) as string, "true", StringComparison.OrdinalIgnoreCase);

        public string GetResourceName(int id) { var n = ResourceTable.Name(id); if (n.kind == null) throw Missing(id); return AndroidHost.PackageName + ":" + n.kind + "/" + n.name; }
        public string GetResourceEntryName(int id) { var n = ResourceTable.Name(id); if (n.kind == null) throw Missing(id); return n.name; }
        /// <summary>
        /// defPackage is ignored here, whereas Android uses it and also accepts a full
        /// "package:type/name" in name.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.Id(defType, name);

        /// <summary>
        /// This always gives an empty stream here, whereas Android opens the raw resource's bytes.
        /// </summary>
        public Stream OpenRawResource(int id) => new MemoryStream();

        public class Theme : Java.Lang.Object
        {
            /// <summary>
            /// This does nothing, whereas Android applies the style's attributes to the theme.
            /// </summary>
            public void ApplyStyle(int resId, bool force) { }
        }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException() { }
            public NotFoundException(string message) : base(message) { }
        }
    }

    /// <summary>Typed values of an array resource or of styled attributes.</summary>
    public class TypedArray : Java.Lang.Object
    {
        readonly string[] items;

        internal TypedArray(string[] items) { this.items = items; }

        internal TypedArray(IAttributeSet set, int[] attrs)
        {
            items = new string[attrs?.Length ?? 0];
            if (!(set is Views.XmlAttributes xml)) return;
            for (int i = 0; i < items.Length; i++)
            {
                var n = ResourceTable.Name(attrs[i]);
                if (n.name != null) items[i] = xml.GetAttributeValue(n.name);
            }
        }

        string Item(int index) => index >= 0 && index < items.Length ? items[index] : null;

        public int Length() => items.Length;
        public bool HasValue(int index) => Item(index) != null;
        public int GetResourceId(int index, int defValue)
        {
            var s = Item(index);
            if (s == null || !s.StartsWith("@")) return defValue;
            var r = ResourceTable.ParseRef(s);
            var id = ResourceTable.Id(r.kind, r.name);
            return id == 0 ? defValue : id;
        }
        public bool GetBoolean(int index, bool defValue) => bool.TryParse(Item(index), out var b) ? b : defValue;
        public int GetInt(int index, int defValue) => int.TryParse(Item(index), out var i) ? i : defValue;
        public int GetInteger(int index, int defValue) => GetInt(index, defValue);
        public float GetFloat(int index, float defValue) => float.TryParse(Item(index), global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defValue;
        public string GetString(int index) => ResourceTable.Text(Item(index));
        public Drawable GetDrawable(int index) { var id = GetResourceId(index, 0); return id == 0 ? null : new ResourceDrawable(id); }
        /// <summary>
        /// This is a no-op, whereas Android returns the array to a pool and any later use of it
        /// throws.
        /// </summary>
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        /// <summary>
        /// The states are ignored and the first colour becomes the default; Android takes the
        /// colour whose state list is empty as the default, falling back to the first.
        /// </summary>
        public ColorStateList(int[][] states, int[] colors) { DefaultColor = colors.Length > 0 ? colors[0] : 0; }
        public int DefaultColor { get; }
        public static ColorStateList ValueOf(Color color) => new ColorStateList(new int[0][], new[] { color.ToArgb() });
    }

    public class Configuration : Java.Lang.Object
    {
        public int Orientation { get; set; } = 1;
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Us;
        public float FontScale { get; set; } = 1f;
    }

    /// <summary>The app's Assets folder (beside Resources); fonts load as plain typefaces.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        static string Folder => AndroidHost.ResourceFolder == null ? null : global::System.IO.Path.Combine(global::System.IO.Path.GetDirectoryName(global::System.IO.Path.GetFullPath(AndroidHost.ResourceFolder).TrimEnd('/')), "Assets");
        public Stream Open(string fileName) => File.OpenRead(global::System.IO.Path.Combine(Folder ?? ".", fileName));
        public string[] List(string path)
        {
            var dir = global::System.IO.Path.Combine(Folder ?? ".", path);
            return Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(global::System.IO.Path.GetFileName).ToArray() : new string[0];
        }
    }
}

namespace Android
{
    /// <summary>The platform's own resource ids (distinct from the app's).</summary>
    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleListItem1 = 0x01090003, SimpleListItem2 = 0x01090004, SimpleSpinnerItem = 0x01090008,
                SimpleSpinnerDropDownItem = 0x01090009, SimpleSelectableListItem = 0x01090012, SimpleListItemChecked = 0x01090010;
        }

        public sealed class Id
        {
            public const int Text1 = 0x01020014, Text2 = 0x01020015, Home = 0x0102002c, Content = 0x01020002;
        }

        public sealed class Style
        {
            public const int ThemeBlackNoTitleBarFullScreen = 0x01030007, ThemeBlackNoTitlebarFullscreen = 0x01030007,
                ThemeLight = 0x0103000c, ThemeLightNoTitleBar = 0x0103000d, ThemeLight_NoTitleBar = 0x0103000d,
                ThemeTranslucentNoTitleBar = 0x01030010, ThemeNoTitleBar = 0x01030006, ThemeDeviceDefaultLight = 0x01030128;
        }

        public sealed class Color
        {
            public const int Transparent = 0x0106000d, White = 0x0106000b, Black = 0x0106000c;
        }

        public sealed class Drawable
        {
            public const int IcDialogAlert = 0x01080027, IcDialogInfo = 0x01080029;
        }

        public sealed class Attribute
        {
            public const int StateChecked = 0x010100a0, StatePressed = 0x010100a7, StateEnabled = 0x0101009e;
        }
    }

    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE",
                ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE", Camera = "android.permission.CAMERA",
                AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION", AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION",
                UseFingerprint = "android.permission.USE_FINGERPRINT", Internet = "android.permission.INTERNET";
        }
    }
}
