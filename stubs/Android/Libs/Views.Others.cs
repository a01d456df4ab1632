// Stand-in for the third-party Android views the app shows (Com.Airbnb.Lottie, OxyPlot.Xamarin.Android, SignaturePad): they hold their values and draw nothing; the host signs the pad.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Com.Airbnb.Lottie
{
    public class LottieAnimationView : ImageView
    {
        public LottieAnimationView(Context context) : base(context) { }
        public LottieAnimationView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int RepeatCount { get; set; }
        public bool IsAnimating { get; private set; }

        public void PlayAnimation() => IsAnimating = true;
    }
}

namespace OxyPlot.Xamarin.Android
{
    /// <summary>Shows an OxyPlot model; here it only holds it.</summary>
    public class PlotView : View
    {
        public PlotView(Context context) : base(context) { }
        public PlotView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PlotModel Model { get; set; }
    }
}

namespace SignaturePad
{
    /// <summary>A pad the user signs with a finger; the host signs it with AddStroke.</summary>
    public class SignaturePadView : RelativeLayout
    {
        int strokes;

        public SignaturePadView(Context context) : base(context) { Caption = new TextView(context); AddView(Caption); }
        public SignaturePadView(Context context, IAttributeSet attrs) : base(context, attrs) { Caption = new TextView(context); AddView(Caption); }

        public TextView Caption { get; }
        public Color BackgroundColor { get; set; }
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public bool IsBlank => strokes == 0;

        /// <summary>For the host: one stroke drawn on the pad.</summary>
        public void AddStroke() => strokes++;

        public Bitmap GetImage(bool shouldCrop = true, bool keepAspectRatio = true) => GetImage(StrokeColor, BackgroundColor, shouldCrop, keepAspectRatio);

        public Bitmap GetImage(Color strokeColor, Color fillColor, bool shouldCrop = true, bool keepAspectRatio = true) =>
            IsBlank ? null : Bitmap.CreateBitmap(400, 150, Bitmap.Config.Argb8888);
    }
}
