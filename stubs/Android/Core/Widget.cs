// Stand-in for the Android platform (Mono.Android): Android.Widget — widgets hold state and raise events; adapters render rows when asked.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Widget
{
    /// <summary>
    /// Widget classes keep their settings in fields and raise their events synchronously, either
    /// from setters or from host calls such as Type, OnEditorAction, PerformCompletion and
    /// ScrollToPosition. All text changes go through one private SetText, which replaces the whole
    /// text, notifies events and watchers, and puts the selection at the end. Radio buttons report
    /// to their parent RadioGroup, and ViewAnimator hides every child but one. Toasts and popups
    /// add themselves to AndroidHost lists when shown.
    /// </summary>
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }
    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }
    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
    public enum TranscriptMode { Disabled = 0, Normal = 1, AlwaysScroll = 2 }
    public enum FocusSearchDirection { Up = 33, Down = 130, Left = 17, Right = 66 }

    public enum LayoutRules
    {
        LeftOf = 0, RightOf = 1, Above = 2, Below = 3, AlignBaseline = 4, AlignLeft = 5, AlignTop = 6, AlignRight = 7, AlignBottom = 8,
        AlignParentLeft = 9, AlignParentTop = 10, AlignParentRight = 11, AlignParentBottom = 12, CenterInParent = 13,
        CenterHorizontal = 14, CenterVertical = 15, StartOf = 16, EndOf = 17, AlignStart = 18, AlignEnd = 19, AlignParentStart = 20, AlignParentEnd = 21
    }

    // ---------------- text ----------------

    /// <summary>A text view: text changes raise Before/TextChanged/AfterTextChanged as on Android.</summary>
    public class TextView : View, IXmlConfigurable
    {
        string text = "";
        Java.Lang.ICharSequence formatted;
        IInputFilter[] filters = new IInputFilter[0];
        readonly List<ITextWatcher> watchers = new List<ITextWatcher>();
        int changing;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void ApplyXml(XmlAttributes a)
        {
            if (a.GetAttributeValue("text") is string) text = a.Text("text");
            if (a.GetAttributeValue("hint") is string) Hint = a.Text("hint");
            if (a.GetAttributeValue("inputType") is string it && it.Contains("number")) InputType = InputTypes.ClassNumber;
            if (a.GetAttributeValue("inputType") is string pw && pw.Contains("Password")) InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            if (ResourceTable.Text(a.GetAttributeValue("textColor")) is string color && color.StartsWith("#")) CurrentTextColor = Color.ParseColor(color).ToArgb();
        }

        public string Text
        {
            get => text;
            set => SetText(value);
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => formatted ?? new Java.Lang.String(text);
            set { SetText(value?.ToString()); formatted = value; }
        }

        public string Hint { get; set; }
        public Java.Lang.ICharSequence HintFormatted { get => Hint == null ? null : new Java.Lang.String(Hint); set => Hint = value?.ToString(); }
        public float TextSize { get; set; } = 14;
        public Typeface Typeface { get; set; }
        public GravityFlags Gravity { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
        public ColorStateList TextColors => ColorStateList.ValueOf(new Color(CurrentTextColor));
        public int CurrentHintTextColor { get; private set; }
        public InputTypes InputType { get; set; }
        public ImeAction ImeOptions { get; set; }
        public IKeyListener KeyListener { get; set; }
        public ITransformationMethod TransformationMethod { get; set; }
        public IMovementMethod MovementMethod { get; set; }
        public TextUtilsTruncateAt Ellipsize { get; set; }
        public int MaxLines { get; set; }
        public bool ShowSoftInputOnFocus { get; set; } = true;
        public bool IsTextSelectable { get; private set; }
        /// <summary>
        /// This counts newline-separated pieces, so empty text gives 1 and wrapped lines are not
        /// counted, unlike Android, which counts the laid-out lines.
        /// </summary>
        public int LineCount => text.Split('\n').Length;
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public string Error { get; set; }
        public Java.Lang.ICharSequence ErrorFormatted { get => Error == null ? null : new Java.Lang.String(Error); set => Error = value?.ToString(); }
        public Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];
        public int CompoundDrawablePadding { get; set; }
        public bool AllCaps { get; set; }
        public int MaxWidth { get; set; }
        public float LineSpacingExtra { get; private set; }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void AddTextChangedListener(ITextWatcher watcher) => watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => watchers.Remove(watcher);

        public void SetText(string value) => SetText(value, true);
        public void SetText(Java.Lang.ICharSequence value, BufferType type) { SetText(value?.ToString()); formatted = value; }
        public void SetText(string value, BufferType type) => SetText(value);
        public void SetText(int resid) => SetText(Resources.GetString(resid));
        public void SetText(char[] value, int start, int len) => SetText(new string(value, start, len));
        /// <summary>
        /// Append goes through whole-text replacement here, so events and watchers see start 0 with
        /// the full old and new lengths. Android's append reports only the inserted range, starting
        /// at the old length.
        /// </summary>
        public void Append(string value) => SetText(text + value);
        public void Append(Java.Lang.ICharSequence value) => SetText(text + value);

        void SetText(string value, bool notify)
        {
            value = value ?? "";
            var old = text;
            formatted = null;
            var oldSeq = new Java.Lang.String(old);
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, value.Length));
            foreach (var w in watchers.ToList()) w.BeforeTextChanged(oldSeq, 0, old.Length, value.Length);
            text = value;
            SelectionStart = SelectionEnd = value.Length;
            if (!notify) return;
            var seq = new Java.Lang.String(value);
            TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            foreach (var w in watchers.ToList()) w.OnTextChanged(seq, 0, old.Length, value.Length);
            var editable = new SpannableStringBuilder(value);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            foreach (var w in watchers.ToList()) w.AfterTextChanged(editable);
            // A watcher may edit the Editable (e.g. phone number formatting): that edit becomes the text.
            if (editable.ToString() != value && changing < 4 && text == value)
            {
                changing++;
                try { SetText(editable.ToString(), true); } finally { changing--; }
            }
        }

        /// <summary>What typing does: the input filters run on the typed text, then the text changes.</summary>
        public void Type(string typed)
        {
            var source = (Java.Lang.ICharSequence)new Java.Lang.String(typed ?? "");
            var dest = new SpannedString(text);
            foreach (var f in filters)
            {
                var r = f.FilterFormatted(source, 0, source.Length(), dest, text.Length, text.Length);
                if (r != null) source = r;
            }
            SetText(text + source);
        }

        /// <summary>The host presses the keyboard's action key; true when a listener handled it.</summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(true, actionCode, null);
            if (EditorAction == null) return false;
            EditorAction(this, args);
            return args.Handled;
        }

        /// <summary>
        /// The unit is ignored here and TextSize keeps the raw number, while Android converts by
        /// the unit and reads TextSize back in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
        public void SetTextColor(ColorStateList colors) => CurrentTextColor = colors.DefaultColor;
        public void SetHintTextColor(Color color) => CurrentHintTextColor = color.ToArgb();
        public void SetTypeface(Typeface tf) => Typeface = tf;
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
        /// <summary>
        /// This is empty here, while Android applies the style's text attributes, such as size,
        /// color and typeface, from the resource.
        /// </summary>
        public void SetTextAppearance(Context context, int resId) { }
        public void SetTextAppearance(int resId) { }
        public void SetSingleLine() => MaxLines = 1;
        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : 0;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        /// <summary>
        /// Only MaxLines is set here, while Android's SetLines fixes both the minimum and the
        /// maximum line count.
        /// </summary>
        public void SetLines(int lines) => MaxLines = lines;
        /// <summary>
        /// These three are ignored here, while Android records the minimum lines and em widths and
        /// uses them in layout.
        /// </summary>
        public void SetMinLines(int minLines) { }
        public void SetMaxEms(int maxEms) { }
        public void SetEms(int ems) { }
        public void SetHeight(int pixels) { LayoutParameters = LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, pixels); LayoutParameters.Height = pixels; }
        public void SetWidth(int pixels) { LayoutParameters = LayoutParameters ?? new ViewGroup.LayoutParams(pixels, ViewGroup.LayoutParams.WrapContent); LayoutParameters.Width = pixels; }
        /// <summary>
        /// The multiplier is dropped here, while Android keeps it alongside the extra spacing.
        /// </summary>
        public void SetLineSpacing(float add, float mult) => LineSpacingExtra = add;
        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;
        public void SetError(string error, Drawable icon) => Error = error;
        public void SetFilters(IInputFilter[] filters) => this.filters = filters ?? new IInputFilter[0];
        public IInputFilter[] GetFilters() => filters;
        public void SetRawInputType(InputTypes type) => InputType = type;
        public void SetTextIsSelectable(bool selectable) => IsTextSelectable = selectable;
        public void SetHorizontallyScrolling(bool whether) { }
        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) => CompoundDrawables = new[] { left, top, right, bottom };
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) => SetCompoundDrawables(left, top, right, bottom);
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom)
            => SetCompoundDrawables(left == 0 ? null : new ResourceDrawable(left), top == 0 ? null : new ResourceDrawable(top), right == 0 ? null : new ResourceDrawable(right), bottom == 0 ? null : new ResourceDrawable(bottom));
        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(int start, int top, int end, int bottom) => SetCompoundDrawablesWithIntrinsicBounds(start, top, end, bottom);

        public sealed class BufferType : Java.Lang.Object
        {
            BufferType() { }
            public static BufferType Normal { get; } = new BufferType();
            public static BufferType Spannable { get; } = new BufferType();
            public static BufferType Editable { get; } = new BufferType();
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = FocusableInTouchMode = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = FocusableInTouchMode = true; }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool SelectAllOnFocus { get; private set; }
        /// <summary>
        /// The selection calls do nothing here, so SelectionStart and SelectionEnd stay at the end
        /// where SetText put them. Android moves the selection and throws for an index outside the
        /// text.
        /// </summary>
        public void SelectAll() { }
        public void SetSelection(int index) { }
        public void SetSelection(int start, int stop) { }
        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AutoCompleteTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        IListAdapter adapter;
        /// <summary>An adapter with rows set while Threshold characters or more are typed drops its rows down as the suggestions.</summary>
        public IListAdapter Adapter { get => adapter; set { adapter = value; IsPopupShowing = value != null && value.Count > 0 && Text.Length >= Threshold; } }
        public int Threshold { get; set; } = 2;
        public bool IsPopupShowing { get; private set; }
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        public void SetAdapter(IListAdapter adapter) => Adapter = adapter;
        public void ShowDropDown() => IsPopupShowing = true;
        public void DismissDropDown() => IsPopupShowing = false;

        /// <summary>The drop-down's rows, while it shows (what the host lists and picks from).</summary>
        public IList<View> GetRowViews() => Enumerable.Range(0, IsPopupShowing ? adapter.Count : 0).Select(i => adapter.GetView(i, null, null)).ToList();
        public bool PerformItemClick(int position) { PerformCompletion(position); return true; }

        /// <summary>The host picks a suggestion: its text goes in and ItemClick is raised.</summary>
        public void PerformCompletion(int position)
        {
            var item = Adapter?.GetItem(position);
            if (item != null) SetText(item.ToString());
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, Adapter?.GetItemId(position) ?? position));
            IsPopupShowing = false;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public abstract class CompoundButton : Button, ICheckable
    {
        bool isChecked;
        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void ApplyXml(XmlAttributes a)
        {
            base.ApplyXml(a);
            if (a.GetAttributeValue("checked") == "true") isChecked = true;
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener listener;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                listener?.OnCheckedChanged(this, value);
            }
        }

        public virtual void Toggle() => Checked = !Checked;
        /// <summary>
        /// This always returns true, while Android's CompoundButton returns whether the base click
        /// handling called a listener.
        /// </summary>
        public override bool PerformClick() { Toggle(); return base.PerformClick() || true; }
        /// <summary>
        /// Button drawables are dropped here, while Android draws the given image as the button.
        /// </summary>
        public void SetButtonDrawable(int resId) { }
        public void SetButtonDrawable(Drawable d) { }
        public ColorStateList ButtonTintList { get; set; }

        public interface IOnCheckedChangeListener : IJavaObject { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public interface ICheckable : IJavaObject
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected CheckBox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
    }

    public class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override bool Checked
        {
            get => base.Checked;
            // Setting true on a button that is already checked still calls ChildChecked here, so
            // the group raises CheckedChange again. On Android, an unchanged check notifies
            // nobody.
            set { base.Checked = value; if (value) (Parent as RadioGroup)?.ChildChecked(this); }
        }

        public override void Toggle() { if (!Checked) Checked = true; }
    }

    /// <summary>Radio buttons of which one is checked.</summary>
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int CheckedRadioButtonId { get; private set; } = -1;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Check(-1) finds no button and does nothing here, whereas Android treats -1 as clearing
        /// the check.
        /// </summary>
        public void Check(int id) { if (FindViewById(id) is RadioButton b) b.Checked = true; }
        public void ClearCheck()
        {
            // ClearCheck raises no group CheckedChange here, while Android reports -1 to the
            // group's listener when a button was checked.
            for (int i = 0; i < ChildCount; i++) if (GetChildAt(i) is RadioButton b) b.Checked = false;
            CheckedRadioButtonId = -1;
        }

        internal void ChildChecked(RadioButton button)
        {
            for (int i = 0; i < ChildCount; i++) if (GetChildAt(i) is RadioButton b && b != button) b.Checked = false;
            CheckedRadioButtonId = button.Id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(button.Id));
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    public class CheckedTextView : TextView, ICheckable
    {
        public CheckedTextView(Context context) : base(context) { }
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Checked { get; set; }
        public void Toggle() => Checked = !Checked;
        public void SetCheckMarkDrawable(int resId) { }
    }

    // ---------------- images and progress ----------------

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable Drawable { get; private set; }
        public ScaleType GetScaleType() => scaleType;
        ScaleType scaleType = ScaleType.FitCenter;
        public bool AdjustViewBounds { get; set; }
        public Matrix ImageMatrix { get; set; }
        public ColorStateList ImageTintList { get; set; }
        public int ImageAlpha { get; set; } = 255;

        public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;
        public virtual void SetImageResource(int resId) => Drawable = resId == 0 ? null : new ResourceDrawable(resId);
        /// <summary>
        /// Only a file path is decoded here, while Android also resolves content and resource URIs.
        /// </summary>
        public void SetImageURI(Net.Uri uri) => Drawable = BitmapFactory.DecodeFile(uri?.Path) is Bitmap b ? new BitmapDrawable(b) : null;
        public void SetScaleType(ScaleType scaleType) => this.scaleType = scaleType;
        /// <summary>
        /// Color filters are ignored here, while Android tints the drawn image with them.
        /// </summary>
        public void SetColorFilter(Color color) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
        public void SetColorFilter(ColorFilter cf) { }
        public void ClearColorFilter() { }
        public void SetAdjustViewBounds(bool adjust) => AdjustViewBounds = adjust;
        public void SetImageAlpha(int alpha) => ImageAlpha = alpha;
        /// <summary>
        /// These are ignored here, while Android limits the view's size with them when
        /// AdjustViewBounds is set.
        /// </summary>
        public void SetMaxHeight(int maxHeight) { }
        public void SetMaxWidth(int maxWidth) { }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType(string name) { Name = name; }
            public string Name { get; }
            public static ScaleType Center { get; } = new ScaleType("CENTER");
            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public static ScaleType FitEnd { get; } = new ScaleType("FIT_END");
            public static ScaleType FitStart { get; } = new ScaleType("FIT_START");
            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Clickable = true; }
        protected ImageButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        /// <summary>
        /// Progress is stored as given here, while Android clamps it between 0 and Max.
        /// </summary>
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public Drawable ProgressDrawable { get; set; }
        public Drawable IndeterminateDrawable { get; set; }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    // ---------------- layouts ----------------

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Drawable ForegroundDrawable { get => Foreground; set => Foreground = value; }
        internal override ViewGroup.LayoutParams LayoutParamsFromXml(XmlAttributes a) => new LayoutParams(a);
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            internal LayoutParams(XmlAttributes a) : base(a) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup, IXmlConfigurable
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void ApplyXml(XmlAttributes a) { if (a.GetAttributeValue("orientation") == "vertical") Orientation = Orientation.Vertical; }

        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; }
        public GravityFlags Gravity { get; private set; }
        public bool BaselineAligned { get; set; }
        public ShowDividers ShowDividers { get; set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        public void SetHorizontalGravity(GravityFlags gravity) => Gravity = gravity;
        public void SetVerticalGravity(GravityFlags gravity) => Gravity = gravity;
        internal override ViewGroup.LayoutParams LayoutParamsFromXml(XmlAttributes a) => new LayoutParams(a);
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(MarginLayoutParams source) : base(source) { }
            internal LayoutParams(XmlAttributes a) : base(a) { float.TryParse(a.GetAttributeValue("layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var w); Weight = w; }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    [Flags]
    public enum ShowDividers { None = 0, Beginning = 1, Middle = 2, End = 4 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        internal override ViewGroup.LayoutParams LayoutParamsFromXml(XmlAttributes a) => new LayoutParams(a);
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] rules = new int[22];
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(MarginLayoutParams source) : base(source) { }
            internal LayoutParams(XmlAttributes a) : base(a) { }
            public void AddRule(LayoutRules verb) => rules[(int)verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => rules[(int)verb] = subject;
            public void RemoveRule(LayoutRules verb) => rules[(int)verb] = 0;
            public int[] GetRules() => rules;
        }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }
        public void SetColumnStretchable(int columnIndex, bool isStretchable) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int ColumnCount { get; set; }
        public int RowCount { get; set; }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool FillViewport { get; set; }
        public bool SmoothScrollingEnabled { get; set; } = true;
        public event EventHandler<ScrollChangeEventArgs> ScrollChange;
        public void SmoothScrollTo(int x, int y) => ScrollToPosition(x, y);
        public void SmoothScrollBy(int dx, int dy) => ScrollToPosition(ScrollX + dx, ScrollY + dy);
        /// <summary>
        /// Only Up moves here, to 0, and Down keeps the current position, while Android scrolls
        /// Down to the bottom.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) { ScrollToPosition(ScrollX, direction == FocusSearchDirection.Up ? 0 : ScrollY); return true; }
        /// <summary>
        /// This returns true without scrolling, while Android scrolls by one page.
        /// </summary>
        public bool PageScroll(FocusSearchDirection direction) => true;

        /// <summary>Scrolls and tells the listeners (ScrollChange and the tree observer), as a user's scroll does.</summary>
        public void ScrollToPosition(int x, int y)
        {
            int oldX = ScrollX, oldY = ScrollY;
            ScrollTo(x, y);
            ScrollChange?.Invoke(this, new ScrollChangeEventArgs(x, y, oldX, oldY));
            ViewTreeObserver.DispatchScroll();
        }

        public class ScrollChangeEventArgs : EventArgs
        {
            public ScrollChangeEventArgs(int x, int y, int oldX, int oldY) { ScrollX = x; ScrollY = y; OldScrollX = oldX; OldScrollY = oldY; }
            public int ScrollX { get; }
            public int ScrollY { get; }
            public int OldScrollX { get; }
            public int OldScrollY { get; }
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        /// <summary>
        /// This returns true without scrolling, while Android scrolls to the start or the end.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
    }

    /// <summary>Shows one child at a time; the others are gone.</summary>
    public class ViewAnimator : FrameLayout
    {
        int displayed;
        public ViewAnimator(Context context) : base(context) { }
        public ViewAnimator(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewAnimator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Views.Animations.Animation InAnimation { get; set; }
        public Views.Animations.Animation OutAnimation { get; set; }
        public View CurrentView => GetChildAt(displayed);
        public virtual int DisplayedChild
        {
            get => displayed;
            set
            {
                displayed = value >= ChildCount ? 0 : value < 0 ? ChildCount - 1 : value;
                for (int i = 0; i < ChildCount; i++) GetChildAt(i).Visibility = i == displayed ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            // As Android: the first child shows, later ones are gone; one added at or before the shown child moves it on.
            child.Visibility = ChildCount == 1 ? ViewStates.Visible : ViewStates.Gone;
            if (index >= 0 && displayed >= index) DisplayedChild = displayed + 1;
        }

        public virtual void ShowNext() => DisplayedChild = displayed + 1;
        public virtual void ShowPrevious() => DisplayedChild = displayed - 1;
        public void SetInAnimation(Context context, int resourceID) => InAnimation = Views.Animations.AnimationUtils.LoadAnimation(context, resourceID);
        public void SetOutAnimation(Context context, int resourceID) => OutAnimation = Views.Animations.AnimationUtils.LoadAnimation(context, resourceID);
        public void SetInAnimation(Views.Animations.Animation animation) => InAnimation = animation;
        public void SetOutAnimation(Views.Animations.Animation animation) => OutAnimation = animation;
    }

    public class ViewSwitcher : ViewAnimator
    {
        public ViewSwitcher(Context context) : base(context) { }
        public ViewSwitcher(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public View NextView => GetChildAt((DisplayedChild + 1) % Math.Max(1, ChildCount));
        public void Reset() { }
    }

    public class ViewFlipper : ViewAnimator
    {
        public ViewFlipper(Context context) : base(context) { }
        public ViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewFlipper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public bool IsFlipping { get; private set; }
        public bool AutoStart { get; set; }
        public int FlipInterval { get; private set; } = 3000;
        public void SetFlipInterval(int milliseconds) => FlipInterval = milliseconds;
        /// <summary>
        /// Flipping only sets the flag here, so the children never advance on FlipInterval as they
        /// do in Android's flipper.
        /// </summary>
        public void StartFlipping() => IsFlipping = true;
        public void StopFlipping() => IsFlipping = false;
    }

    // ---------------- date and time ----------------

    public class DatePicker : FrameLayout
    {
        DateTime date = DateTime.Today;
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Year => date.Year;
        /// <summary>Zero-based month, as on Android.</summary>
        public int Month => date.Month - 1;
        public int DayOfMonth => date.Day;
        public DateTime DateTime { get => date; set { date = value.Date; DateChanged?.Invoke(this, new DateChangedEventArgs(Year, Month, DayOfMonth)); } }
        /// <summary>
        /// MinDate and MaxDate are stored but not enforced here, while Android keeps the date
        /// within them.
        /// </summary>
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
        public bool CalendarViewShown { get; set; }
        public bool SpinnersShown { get; set; }
        public event EventHandler<DateChangedEventArgs> DateChanged;
        public void UpdateDate(int year, int month, int dayOfMonth) => DateTime = new DateTime(year, month + 1, Math.Min(dayOfMonth, DateTime.DaysInMonth(year, month + 1)));
        /// <summary>
        /// The listener is dropped here, so only DateChanged reports changes, while Android's Init
        /// registers it as the date-changed listener.
        /// </summary>
        public void Init(int year, int monthOfYear, int dayOfMonth, IOnDateChangedListener listener) => UpdateDate(year, monthOfYear, dayOfMonth);

        public interface IOnDateChangedListener : IJavaObject { void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth); }

        public class DateChangedEventArgs : EventArgs
        {
            public DateChangedEventArgs(int year, int monthOfYear, int dayOfMonth) { Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
        }
    }

    public class TimePicker : FrameLayout
    {
        int hour, minute;
        public TimePicker(Context context) : base(context) { var now = DateTime.Now; hour = now.Hour; minute = now.Minute; }
        public TimePicker(Context context, IAttributeSet attrs) : this(context) { }
        public int Hour { get => hour; set { hour = value; TimeChanged?.Invoke(this, new TimeChangedEventArgs(hour, minute)); } }
        public int Minute { get => minute; set { minute = value; TimeChanged?.Invoke(this, new TimeChangedEventArgs(hour, minute)); } }
        public Java.Lang.Integer CurrentHour { get => new Java.Lang.Integer(hour); set => Hour = value.IntValue(); }
        public Java.Lang.Integer CurrentMinute { get => new Java.Lang.Integer(minute); set => Minute = value.IntValue(); }
        public bool Is24HourView { get; private set; }
        public void SetIs24HourView(Java.Lang.Boolean is24HourView) => Is24HourView = is24HourView.BooleanValue();
        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public class TimeChangedEventArgs : EventArgs
        {
            public TimeChangedEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }

    // ---------------- toasts and popups ----------------

    /// <summary>Shown toasts are appended to AndroidHost.Toasts.</summary>
    public class Toast : Java.Lang.Object
    {
        public Toast(Context context) { }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public View View { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);
        public void SetText(string s) => Text = s;
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show() { lock (AndroidHost.Toasts) AndroidHost.Toasts.Add(Text ?? (View as TextView)?.Text ?? ""); }
        /// <summary>
        /// Cancel leaves the shown text in AndroidHost.Toasts, while Android hides the toast.
        /// </summary>
        public void Cancel() { }
    }

    /// <summary>A popup holding a content view; shown popups are listed in AndroidHost.Popups.</summary>
    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow() { }
        public PopupWindow(Context context) { }
        public PopupWindow(View contentView) { ContentView = contentView; }
        public PopupWindow(View contentView, int width, int height) : this(contentView, width, height, false) { }
        public PopupWindow(View contentView, int width, int height, bool focusable) { ContentView = contentView; Width = width; Height = height; Focusable = focusable; }
        public PopupWindow(int width, int height) { Width = width; Height = height; }

        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }
        public bool Touchable { get; set; } = true;
        public bool IsShowing { get; private set; }
        public int AnimationStyle { get; set; }
        public float Elevation { get; set; }
        public Drawable Background { get; private set; }
        public View Anchor { get; private set; }
        public event EventHandler DismissEvent;
        public void SetBackgroundDrawable(Drawable background) => Background = background;

        void Open(View anchor)
        {
            Anchor = anchor;
            if (IsShowing) return;
            IsShowing = true;
            lock (AndroidHost.Popups) AndroidHost.Popups.Add(this);
            ContentView?.ViewTreeObserver.DispatchLayoutAndDraw();
        }

        public void ShowAsDropDown(View anchor) => Open(anchor);
        /// <summary>
        /// The offsets and gravity are ignored here and only the anchor is kept, while Android
        /// positions the popup with them.
        /// </summary>
        public void ShowAsDropDown(View anchor, int xoff, int yoff) => Open(anchor);
        public void ShowAsDropDown(View anchor, int xoff, int yoff, GravityFlags gravity) => Open(anchor);
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => Open(parent);
        public void Update() { }
        public void Update(int width, int height) { Width = width; Height = height; }
        /// <summary>
        /// The anchor is ignored here, while Android repositions the popup relative to it.
        /// </summary>
        public void Update(View anchor, int width, int height) => Update(width, height);

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (AndroidHost.Popups) AndroidHost.Popups.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    public class PopupMenu : Java.Lang.Object
    {
        public PopupMenu(Context context, View anchor) { Anchor = anchor; }
        public View Anchor { get; }
        public bool IsShowing { get; private set; }
        public void Show() => IsShowing = true;
        public void Dismiss() => IsShowing = false;
    }

    /// <summary>Views of a notification: their values are kept.</summary>
    public class RemoteViews : Java.Lang.Object, Android.OS.IParcelable
    {
        public RemoteViews(string packageName, int layoutId) { LayoutId = layoutId; }
        public int LayoutId { get; }
        public Dictionary<int, string> Texts { get; } = new Dictionary<int, string>();
        public void SetTextViewText(int viewId, string text) => Texts[viewId] = text;
        public void SetTextViewText(int viewId, Java.Lang.ICharSequence text) => Texts[viewId] = text?.ToString();
        /// <summary>
        /// Images, click intents, visibility and colors are dropped here, and only SetTextViewText
        /// values are kept, while Android applies all of them to the layout.
        /// </summary>
        public void SetImageViewResource(int viewId, int srcId) { }
        public void SetImageViewBitmap(int viewId, Bitmap bitmap) { }
        public void SetOnClickPendingIntent(int viewId, PendingIntent pendingIntent) { }
        public void SetViewVisibility(int viewId, ViewStates visibility) { }
        public void SetTextColor(int viewId, Color color) { }
    }
}
