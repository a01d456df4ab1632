// Stand-in for the Android platform (Mono.Android): Util, Text, Animations, InputMethods, Webkit, Media, Locations, Net, Provider, Hardware, Database, Preferences, Telephony.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Java.Lang;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject { }

    public class DisplayMetrics : Java.Lang.Object
    {
        public const int DensityDefault = 160;
        public static int DensityDeviceStable => 420;
        /// <summary>
        /// These presets are used unless a caller sets them; a DisplayMetrics newly created in
        /// Android holds zeros until it is filled, and DensityDeviceStable there depends on the
        /// device rather than being a fixed value.
        /// </summary>
        public float Density { get; set; } = 2.625f;
        public float ScaledDensity { get; set; } = 2.625f;
        public DisplayMetricsDensity DensityDpi { get; set; } = (DisplayMetricsDensity)420;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Xdpi { get; set; } = 420;
        public float Ydpi { get; set; } = 420;
        internal void CopyFrom(DisplayMetrics o) { Density = o.Density; ScaledDensity = o.ScaledDensity; DensityDpi = o.DensityDpi; WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; }
    }

    public enum DisplayMetricsDensity { Low = 120, Medium = 160, High = 240, Xhigh = 320, Xxhigh = 480, Xxxhigh = 640 }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                // Pt, In and Mm come back unchanged here, while Android scales them by Xdpi
                // (points over 72, inches times Xdpi, millimetres over 25.4).
                default: return value;
            }
        }
    }

    public static class Log
    {
        /// <summary>
        /// Every level ends up here and is written as debug output with no priority, and the result
        /// is always 0; Android writes at the named priority and returns the number of bytes
        /// written.
        /// </summary>
        public static int Debug(string tag, string msg) { System.Diagnostics.Debug.WriteLine(tag + ": " + msg); return 0; }
        public static int Info(string tag, string msg) => Debug(tag, msg);
        public static int Warn(string tag, string msg) => Debug(tag, msg);
        public static int Error(string tag, string msg) => Debug(tag, msg);
        public static int Verbose(string tag, string msg) => Debug(tag, msg);
    }

    public class SparseArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, Java.Lang.Object> items = new SortedDictionary<int, Java.Lang.Object>();
        public int Size() => items.Count;
        public int KeyAt(int index) => items.Keys.ElementAt(index);
        public Java.Lang.Object ValueAt(int index) => items.Values.ElementAt(index);
        public Java.Lang.Object Get(int key) => items.TryGetValue(key, out var v) ? v : null;
        public void Put(int key, Java.Lang.Object value) => items[key] = value;
    }

    public class SparseBooleanArray : Java.Lang.Object
    {
        internal readonly SortedDictionary<int, bool> Items = new SortedDictionary<int, bool>();
        public int Size() => Items.Count;
        public int KeyAt(int index) => Items.Keys.ElementAt(index);
        public bool ValueAt(int index) => Items.Values.ElementAt(index);
        public bool Get(int key) => Items.TryGetValue(key, out var v) && v;
        public void Put(int key, bool value) => Items[key] = value;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        TextVariationNormal = 0, TextVariationUri = 16, TextVariationEmailAddress = 32, TextVariationPersonName = 96,
        TextVariationPassword = 128, TextVariationVisiblePassword = 144, TextFlagCapCharacters = 4096, TextFlagCapWords = 8192,
        TextFlagCapSentences = 16384, TextFlagAutoCorrect = 32768, TextFlagMultiLine = 131072, TextFlagNoSuggestions = 524288,
        NumberFlagSigned = 4096, NumberFlagDecimal = 8192, NumberVariationPassword = 16, DatetimeVariationDate = 16
    }

    public enum SpanTypes { ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17, InclusiveInclusive = 18 }

    public enum TextUtilsTruncateAt { End, Marquee, Middle, Start }

    public interface ISpanned : ICharSequence { }
    public interface ISpannable : ISpanned { void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags); }
    public interface IEditable : ISpannable { }

    /// <summary>Plain text standing in for the Java char sequences (spans are kept, not drawn).</summary>
    public class SpannableString : Java.Lang.Object, ISpannable
    {
        protected string Text;
        public SpannableString(string text) { Text = text ?? ""; }
        public SpannableString(ICharSequence text) : this(text?.ToString()) { }
        public List<Java.Lang.Object> Spans { get; } = new List<Java.Lang.Object>();
        /// <summary>
        /// Only the span object is kept: start, end and flags are dropped, so nothing can ask where
        /// a span lies, unlike Android, which records the range.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => Spans.Add(what);
        public char CharAt(int index) => Text[index];
        public int Length() => Text.Length;
        public override string ToString() => Text;
        public IEnumerator<char> GetEnumerator() => Text.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => Text.GetEnumerator();
        public override bool Equals(object obj) => obj?.ToString() == Text;
        public override int GetHashCode() => Text.GetHashCode();
    }

    public class SpannedString : SpannableString
    {
        public SpannedString(string text) : base(text) { }
    }

    public class SpannableStringBuilder : SpannableString, IEditable
    {
        public SpannableStringBuilder() : base("") { }
        public SpannableStringBuilder(string text) : base(text) { }
        public SpannableStringBuilder(ICharSequence text) : base(text) { }
        public SpannableStringBuilder Append(string text) { Text += text; return this; }
        public SpannableStringBuilder Append(ICharSequence text) { Text += text?.ToString(); return this; }
        public SpannableStringBuilder Append(char c) { Text += c; return this; }
        internal void Set(string text) => Text = text ?? "";
        public void Clear() => Text = "";
        public SpannableStringBuilder Replace(int start, int end, string text) { Text = Text.Substring(0, start) + text + Text.Substring(end); return this; }
    }

    public static class Html
    {
        /// <summary>
        /// Every tag is removed and entities are decoded into plain text, so no styling spans
        /// survive, and the flags overload ignores its flags; Android turns tags into spans.
        /// </summary>
        public static ISpanned FromHtml(string source) => new SpannedString(ToText(source));
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => FromHtml(source);

        internal static string ToText(string html)
        {
            if (html == null) return "";
            var s = Regex.Replace(html, @"<br\s*/?>|</p>|</div>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, "<[^>]+>", "");
            return System.Net.WebUtility.HtmlDecode(s);
        }
    }

    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;
        public static string Join(string delimiter, IEnumerable<object> tokens) => string.Join(delimiter, tokens);
    }

    public interface IInputFilter : IJavaObject
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - (dest.Length() - (dend - dstart));
            if (keep <= 0) return new Java.Lang.String("");
            if (keep >= end - start) return null;
            // Unlike Android's filter, this does not step back when the cut would split a
            // surrogate pair.
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }

    public class InputFilterAllCaps : Java.Lang.Object, IInputFilter
    {
        public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var s = source.ToString().Substring(start, end - start);
            return s == s.ToUpperInvariant() ? null : new Java.Lang.String(s.ToUpperInvariant());
        }
    }

    public interface ITextWatcher : IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount) { Text = text; Start = start; BeforeCount = beforeCount; AfterCount = afterCount; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener : IJavaObject { }
    public interface ITransformationMethod : IJavaObject { }
    public interface IMovementMethod : IJavaObject { }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        DigitsKeyListener(string accepted) { Accepted = accepted; }
        public string Accepted { get; }
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
        public static DigitsKeyListener GetInstance(bool sign, bool @decimal) => new DigitsKeyListener("0123456789" + (sign ? "-" : "") + (@decimal ? "." : ""));
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }

    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static LinkMovementMethod Instance { get; } = new LinkMovementMethod();
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod { }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color) { ForegroundColor = color; }
        public ForegroundColorSpan(int color) { ForegroundColor = new Color(color); }
        public Color ForegroundColor { get; }
    }

    public class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(TypefaceStyle style) { Style = style; }
        public TypefaceStyle Style { get; }
    }

    public class UnderlineSpan : Java.Lang.Object { }

    public class RelativeSizeSpan : Java.Lang.Object
    {
        public RelativeSizeSpan(float proportion) { }
    }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        /// <summary>
        /// Always false; Android reads the user's 24-hour setting and the locale.
        /// </summary>
        public static bool Is24HourFormat(Context context) => false;
    }
}

namespace Android.Telephony
{
    public enum PhoneNumberFormat { Unknown = 0, Nanp = 1, Japan = 2 }

    public static class PhoneNumberUtils
    {
        /// <summary>
        /// Only "US" gives Nanp and nothing gives Japan; Android maps every NANP country to Nanp
        /// and Japan to Japan.
        /// </summary>
        public static PhoneNumberFormat GetFormatTypeForLocale(Java.Util.Locale locale) => locale?.Country == "US" ? PhoneNumberFormat.Nanp : PhoneNumberFormat.Unknown;

        /// <summary>Formats a North American number in place: (NNN) NNN-NNNN or NNN-NNNN.</summary>
        public static void FormatNumber(Text.IEditable text, PhoneNumberFormat defaultFormattingType)
        {
            if (defaultFormattingType != PhoneNumberFormat.Nanp || !(text is Text.SpannableStringBuilder b)) return;
            var s = text.ToString();
            var digits = new string(s.Where(char.IsDigit).ToArray());
            if (digits.Length != s.Count(c => char.IsDigit(c) || c == '-' || c == '(' || c == ')' || c == ' ')) return;
            string formatted = digits;
            if (digits.Length > 3 && digits.Length <= 7) formatted = digits.Substring(0, 3) + "-" + digits.Substring(3);
            else if (digits.Length > 7 && digits.Length <= 10) formatted = "(" + digits.Substring(0, 3) + ") " + digits.Substring(3, 3) + "-" + digits.Substring(6);
            if (formatted != s) b.Set(formatted);
        }

        /// <summary>
        /// The number comes back unchanged; Android formats it for the given country.
        /// </summary>
        public static string FormatNumber(string phoneNumber, string defaultCountryIso) => phoneNumber;
    }

    public class TelephonyManager : Java.Lang.Object
    {
        public string DeviceId => null;
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
        public int RepeatCount { get; set; }
        public IInterpolator Interpolator { get; set; }
        public long StartOffset { get; set; }
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;
        IAnimationListener listener;
        public void SetAnimationListener(IAnimationListener l) => listener = l;

        /// <summary>Animations end at once: start and end are raised through the UI queue.</summary>
        internal void Run()
        {
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            listener?.OnAnimationStart(this);
            Looper.MainLooper.Enqueue(() =>
            {
                AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
                listener?.OnAnimationEnd(this);
            }, 0);
        }

        /// <summary>
        /// Start, Cancel and Reset do nothing; the end is raised only through Run. Duration,
        /// StartOffset, RepeatCount and Interpolator are stored but never used, and AnimationRepeat
        /// is never raised.
        /// </summary>
        public void Start() { }
        public void Cancel() { }
        public void Reset() { }

        public interface IAnimationListener : IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }

        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
        public class AnimationRepeatEventArgs : EventArgs { public AnimationRepeatEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
    }

    public interface IInterpolator : IJavaObject { }
    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { }

    /// <summary>
    /// The constructors here throw away their arguments, and AddAnimation keeps nothing.
    /// </summary>
    public class TranslateAnimation : Animation { public TranslateAnimation(float fromX, float toX, float fromY, float toY) { } }
    public class AlphaAnimation : Animation { public AlphaAnimation(float from, float to) { } }
    public class ScaleAnimation : Animation { public ScaleAnimation(float fromX, float toX, float fromY, float toY) { } }
    public class RotateAnimation : Animation { public RotateAnimation(float from, float to) { } }
    public class AnimationSet : Animation
    {
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) { }
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// The id is ignored and a blank Animation is always returned; Android inflates the
        /// resource and throws when it is missing.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id) => new Animation();
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }

    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    /// <summary>The soft keyboard: only whether it was asked to show.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsShowing { get; private set; }
        /// <summary>
        /// Here this just mirrors the last show, hide or toggle call, whereas Android reports
        /// whether input is active, not whether the keyboard is visible.
        /// </summary>
        public bool IsActive => IsShowing;
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { IsShowing = false; return true; }
        public bool HideSoftInputFromWindow(IBinder windowToken, int flags) => HideSoftInputFromWindow(windowToken, (HideSoftInputFlags)flags);
        public bool ShowSoftInput(View view, ShowFlags flags) { IsShowing = true; return true; }
        public bool ShowSoftInput(View view, int flags) => ShowSoftInput(view, (ShowFlags)flags);
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsShowing = !IsShowing;
        public void ToggleSoftInput(int showFlags, int hideFlags) => IsShowing = !IsShowing;
    }
}

namespace Android.Webkit
{
    public interface IWebResourceRequest : IJavaObject
    {
        Net.Uri Url { get; }
    }

    internal sealed class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public WebResourceRequest(Net.Uri url) { Url = url; }
        public Net.Uri Url { get; }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        /// <summary>
        /// Zoom support and built-in zoom controls share one flag here; in Android they are
        /// separate settings.
        /// </summary>
        public bool SupportZoom() => BuiltInZoomControls;
        public void SetSupportZoom(bool support) => BuiltInZoomControls = support;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object { }

    /// <summary>A web view: loading a url only tells the client it started and finished.</summary>
    public class WebView : Widget.AbsoluteLayout
    {
        WebViewClient client;
        public WebView(Context context) : base(context) { }
        public WebView(Context context, Util.IAttributeSet attrs) : base(context, attrs) { }
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public void SetWebViewClient(WebViewClient client) => this.client = client;
        public void SetWebChromeClient(WebChromeClient client) { }
        public void LoadUrl(string url)
        {
            Url = url;
            var c = client;
            // ShouldOverrideUrlLoading is asked only for the page's own navigations, never for the app's LoadUrl.
            if (c == null) return;
            c.OnPageStarted(this, url, null);
            Post(() => c.OnPageFinished(this, url));
        }
        /// <summary>
        /// LoadData, LoadDataWithBaseURL and GoBack do nothing and raise no page callbacks, and
        /// CanGoBack is always false.
        /// </summary>
        public void LoadData(string data, string mimeType, string encoding) { }
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) { }
        public bool CanGoBack() => false;
        public void GoBack() { }
        public void Reload() => LoadUrl(Url);
    }
}

namespace Android.Net
{
    /// <summary>A uri; file uris carry a local path.</summary>
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public static readonly Uri Empty = new Uri("");

        public string Scheme { get { int i = text.IndexOf(':'); return i > 0 ? text.Substring(0, i) : null; } }
        public string Path
        {
            get
            {
                var s = text;
                int scheme = s.IndexOf("://", StringComparison.Ordinal);
                if (scheme >= 0) { s = s.Substring(scheme + 3); if (!text.StartsWith("file:")) { int slash = s.IndexOf('/'); s = slash < 0 ? "" : s.Substring(slash); } }
                int q = s.IndexOf('?');
                return q >= 0 ? s.Substring(0, q) : s;
            }
        }
        /// <summary>
        /// Path and LastPathSegment come back still percent-encoded and keep any fragment; Android
        /// decodes the path.
        /// </summary>
        public string LastPathSegment => Path?.Split('/').LastOrDefault(p => p.Length > 0);
        public string Host { get { try { return new System.Uri(text).Host; } catch (UriFormatException) { return null; } } }
        public string GetQueryParameter(string key)
        {
            int q = text.IndexOf('?');
            if (q < 0) return null;
            foreach (var pair in text.Substring(q + 1).Split('&'))
            {
                var kv = pair.Split(new[] { '=' }, 2);
                if (kv[0] == key) return kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1]) : "";
            }
            return null;
        }
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// These values are fixed whatever the real network state.
        /// </summary>
        public bool IsConnected => true;
        public bool IsConnectedOrConnecting => true;
        public bool IsAvailable => true;
        public ConnectivityType Type => ConnectivityType.Wifi;
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }

    /// <summary>The machine is online.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get; } = new NetworkInfo();
    }
}

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        int Count { get; }
        void Close();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        string GetString(int columnIndex);
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToPosition(int position);
        bool IsAfterLast { get; }
    }

    /// <summary>One row of named columns (a picked document's name, size and type).</summary>
    internal sealed class RowCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly object[] row;
        int position = -1;
        public RowCursor(string[] columns, object[] row) { this.columns = columns; this.row = row; }
        public int Count => 1;
        public void Close() { }
        public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);
        public int GetColumnIndexOrThrow(string columnName) => GetColumnIndex(columnName) is int i && i >= 0 ? i : throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
        public int GetInt(int columnIndex) => (int)GetLong(columnIndex);
        public long GetLong(int columnIndex) => Convert.ToInt64(row[columnIndex] ?? 0L);
        /// <summary>
        /// Reads row 0 whatever the position, even before MoveToFirst or after the end; Android
        /// cursors throw CursorIndexOutOfBoundsException out of range.
        /// </summary>
        public string GetString(int columnIndex) => row[columnIndex]?.ToString();
        public bool MoveToFirst() => MoveToPosition(0);
        public bool MoveToNext() => MoveToPosition(position + 1);
        public bool MoveToPosition(int position) { this.position = Math.Min(position, 1); return position == 0; }
        public bool IsAfterLast => position >= 1;
    }

    /// <summary>No content provider holds rows on this machine.</summary>
    internal sealed class EmptyCursor : Java.Lang.Object, ICursor
    {
        public int Count => 0;
        public void Close() { }
        public int GetColumnIndex(string columnName) => -1;
        public int GetColumnIndexOrThrow(string columnName) => throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
        public int GetInt(int columnIndex) => 0;
        public long GetLong(int columnIndex) => 0;
        public string GetString(int columnIndex) => null;
        public bool MoveToFirst() => false;
        public bool MoveToNext() => false;
        public bool MoveToPosition(int position) => false;
        public bool IsAfterLast => true;
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => context.GetSharedPreferences(AndroidHost.PackageName + "_preferences", FileCreationMode.Private);
    }
}

namespace Android.Hardware
{
    /// <summary>No camera on this machine.</summary>
    public class Camera : Java.Lang.Object
    {
        public static Camera Open() => throw new RuntimeException("Fail to connect to camera service");
        public static Camera Open(int cameraId) => Open();
        public static int NumberOfCameras => 0;
        public void Release() { }
    }
}

namespace Android.Hardware.Fingerprints
{
    /// <summary>No fingerprint hardware on this machine.</summary>
    public class FingerprintManager : Java.Lang.Object
    {
        public bool IsHardwareDetected => false;
        public bool HasEnrolledFingerprints => false;
    }
}

namespace Android.Media
{
    public enum Orientation { Undefined = 0, Normal = 1, FlipHorizontal = 2, Rotate180 = 3, FlipVertical = 4, Transpose = 5, Rotate90 = 6, Transverse = 7, Rotate270 = 8 }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationNormal = 1, OrientationRotate90 = 6, OrientationRotate180 = 3, OrientationRotate270 = 8, OrientationUndefined = 0;
        public ExifInterface(string filename) { }
        public ExifInterface(System.IO.Stream stream) { }
        /// <summary>
        /// The tag is ignored and the default always comes back, and GetAttribute gives null;
        /// Android reads the tag from the image.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
        public string GetAttribute(string tag) => null;
    }

    public class RingtoneManager : Java.Lang.Object
    {
        /// <summary>
        /// The type is ignored, so ringtone and alarm requests get the notification sound uri too;
        /// Android returns a different default per type.
        /// </summary>
        public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/notification_sound");
    }

    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }

    public class MediaScannerConnection : Java.Lang.Object
    {
        /// <summary>
        /// Nothing is scanned and the callback is never called.
        /// </summary>
        public static void ScanFile(Context context, string[] paths, string[] mimeTypes, Java.Lang.Object callback) { }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object, IParcelable
    {
        public Location(string provider) { Provider = provider; }
        /// <summary>
        /// Bearing is not copied, unlike Android's copy constructor.
        /// </summary>
        public Location(Location l) { Provider = l.Provider; Latitude = l.Latitude; Longitude = l.Longitude; Accuracy = l.Accuracy; Time = l.Time; Altitude = l.Altitude; Speed = l.Speed; }
        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Speed { get; set; }
        public float Bearing { get; set; }
        public long Time { get; set; }
        /// <summary>
        /// Always true here; Android reports it only when an accuracy has been set.
        /// </summary>
        public bool HasAccuracy => true;
        public bool IsFromMockProvider => false;

        /// <summary>Great-circle distance in metres.</summary>
        public float DistanceTo(Location dest)
        {
            var results = new float[1];
            DistanceBetween(Latitude, Longitude, dest.Latitude, dest.Longitude, results);
            return results[0];
        }

        public static void DistanceBetween(double startLatitude, double startLongitude, double endLatitude, double endLongitude, float[] results)
        {
            // A sphere with the haversine formula is used, and only results[0] is filled. Android
            // measures on the WGS84 ellipsoid and, when the array is longer, also writes the
            // initial and final bearings.
            const double r = 6371008.8;
            double dLat = (endLatitude - startLatitude) * System.Math.PI / 180, dLon = (endLongitude - startLongitude) * System.Math.PI / 180;
            double a = System.Math.Sin(dLat / 2) * System.Math.Sin(dLat / 2) + System.Math.Cos(startLatitude * System.Math.PI / 180) * System.Math.Cos(endLatitude * System.Math.PI / 180) * System.Math.Sin(dLon / 2) * System.Math.Sin(dLon / 2);
            results[0] = (float)(r * 2 * System.Math.Atan2(System.Math.Sqrt(a), System.Math.Sqrt(1 - a)));
        }
    }

    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2, Low = 1, Medium = 2, High = 3 }
    public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }

    /// <summary>The device's position is what the host last set (AndroidHost.SetLocation); until then no fix arrives.
    /// A set position reaches the last known location, single-update requests (pending ones when it is set) and
    /// the registered listeners, on the looper they name (the main one if none), as fixes from the GPS.</summary>
    public class LocationManager : Java.Lang.Object
    {
        static Location position;
        static readonly List<(ILocationListener listener, Looper looper, bool once)> requests = new List<(ILocationListener, Looper, bool)>();

        internal static void SetPosition(double latitude, double longitude)
        {
            List<(ILocationListener listener, Looper looper, bool once)> due;
            lock (requests)
            {
                position = new Location(GpsProvider) { Latitude = latitude, Longitude = longitude, Accuracy = 5 };
                due = requests.ToList();
                requests.RemoveAll(r => r.once);
            }
            foreach (var r in due) Deliver(r.listener, r.looper);
        }

        static void Deliver(ILocationListener listener, Looper looper)
        {
            var fix = new Location(position) { Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            (looper ?? Looper.MainLooper).Enqueue(() => listener.OnLocationChanged(fix), 0);
        }

        static void Request(ILocationListener listener, Looper looper, bool once)
        {
            lock (requests)
            {
                if (position != null) Deliver(listener, looper);
                if (position == null || !once) requests.Add((listener, looper, once));
            }
        }

        public const string GpsProvider = "gps", NetworkProvider = "network", PassiveProvider = "passive";
        public IList<string> AllProviders => new List<string> { PassiveProvider };
        public IList<string> GetProviders(bool enabledOnly) => enabledOnly ? new List<string>() : AllProviders;
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly) => GetProviders(enabledOnly);
        public string GetBestProvider(Criteria criteria, bool enabledOnly) => enabledOnly ? null : PassiveProvider;
        /// <summary>
        /// Always false, even though fixes arrive as gps; the provider arguments below are ignored,
        /// and OnProviderEnabled, OnProviderDisabled and OnStatusChanged are never called.
        /// </summary>
        public bool IsProviderEnabled(string provider) => false;
        public Location GetLastKnownLocation(string provider) { lock (requests) return position == null ? null : new Location(position); }
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) => Request(listener, null, false);
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener, Looper looper) => Request(listener, looper, false);
        public void RequestSingleUpdate(string provider, ILocationListener listener, Looper looper) => Request(listener, looper, true);
        public void RemoveUpdates(ILocationListener listener) { lock (requests) requests.RemoveAll(r => r.listener == listener); }
    }

    public class Address : Java.Lang.Object
    {
        readonly List<string> lines = new List<string>();
        public int MaxAddressLineIndex => lines.Count - 1;
        public string GetAddressLine(int index) => index >= 0 && index < lines.Count ? lines[index] : null;
        public string Locality { get; set; }
        public string AdminArea { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string Thoroughfare { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>No geocoding service here: lookups find no address.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }
        public Geocoder(Context context, Java.Util.Locale locale) { }
        public static bool IsPresent => false;
        public Task<IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults) => Task.FromResult<IList<Address>>(new List<Address>());
        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) => new List<Address>();
        public Task<IList<Address>> GetFromLocationNameAsync(string locationName, int maxResults) => Task.FromResult<IList<Address>>(new List<Address>());
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS", ActionSettings = "android.settings.SETTINGS",
            ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        public class SettingNotFoundException : Android.Util.AndroidException
        {
            public SettingNotFoundException(string msg) : base(msg) { }
        }

        public static class Secure
        {
            public const string AndroidId = "android_id", AllowMockLocation = "mock_location", LocationMode = "location_mode",
                LocationProvidersAllowed = "location_providers_allowed";

            /// <summary>
            /// Fixed values: other names give null. Android reads the device's stored setting.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? "host-device-0001" : name == AllowMockLocation ? "0" : name == LocationProvidersAllowed ? "" : null;
            /// <summary>
            /// Any name other than LocationMode throws, whether or not Android would hold that
            /// setting, and location mode always reads Off.
            /// </summary>
            public static int GetInt(ContentResolver resolver, string name) => name == LocationMode ? (int)SecurityLocationMode.Off : throw new SettingNotFoundException(name);
            public static int GetInt(ContentResolver resolver, string name, int def) => name == LocationMode ? (int)SecurityLocationMode.Off : def;
        }

        public static class System
        {
            /// <summary>
            /// Always null, whatever the setting.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) => null;
        }
    }

    public enum SecurityLocationMode { Off = 0, SensorsOnly = 1, BatterySaving = 2, HighAccuracy = 3 }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE", ExtraOutput = "output";

        public static class Images
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/images/media");
                public static Bitmap GetBitmap(ContentResolver cr, Net.Uri url)
                {
                    using (var s = cr.OpenInputStream(url)) return BitmapFactory.DecodeStream(s);
                }

                public static class InterfaceConsts
                {
                    public const string Id = "_id", Data = "_data", DisplayName = "_display_name", MimeType = "mime_type",
                        DateTaken = "datetaken", BucketDisplayName = "bucket_display_name", Orientation = "orientation";
                }
            }

            public static class ImageColumns
            {
                public const string Id = "_id", Data = "_data", MimeType = "mime_type", DateTaken = "datetaken",
                    BucketDisplayName = "bucket_display_name", Orientation = "orientation";
            }
        }
    }

    public static class ContactsContract
    {
        public static class Contacts
        {
            public const string ContentType = "vnd.android.cursor.dir/contact";
        }

        public static class DataColumns
        {
            public const string Mimetype = "mimetype", Data1 = "data1", Data15 = "data15";
        }

        public static class Intents
        {
            public static class Insert
            {
                public const string Name = "name", Company = "company", JobTitle = "job_title", Phone = "phone", PhoneType = "phone_type",
                    SecondaryPhone = "secondary_phone", SecondaryPhoneType = "secondary_phone_type", Email = "email", EmailType = "email_type",
                    SecondaryEmail = "secondary_email", SecondaryEmailType = "secondary_email_type", Data = "data", Postal = "postal";
            }
        }

        public static class CommonDataKinds
        {
            public static class StructuredPostal
            {
                public const string ContentItemType = "vnd.android.cursor.item/postal-address_v2", Street = "data4", City = "data7",
                    Region = "data8", Postcode = "data9", Country = "data10";
            }

            public static class Photo
            {
                public const string ContentItemType = "vnd.android.cursor.item/photo", PhotoColumn = "data15";
            }

            public static class Phone
            {
                public const string ContentItemType = "vnd.android.cursor.item/phone_v2";
            }

            public static class Email
            {
                public const string ContentItemType = "vnd.android.cursor.item/email_v2";
            }
        }
    }

    public enum PhoneDataKind { Home = 1, Mobile = 2, Work = 3, Other = 7 }
    public enum EmailDataKind { Home = 1, Work = 2, Other = 3, Mobile = 4 }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException() { }
        public AndroidException(string message) : base(message) { }
    }
}
