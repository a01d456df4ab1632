/*
 * A ViewFlipper that runs its own drawing code after its children are drawn.
 */
using Android.Widget;
using Android.Content;
using Android.Util;
using Android.Graphics;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class CustomViewFlipper : ViewFlipper
    {
        public CustomViewFlipper(Context context) : base(context)
        {
        }

        public CustomViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected override void DispatchDraw(Canvas canvas)
        {
            base.DispatchDraw(canvas);

            int width = this.Width;
            float padding = 4f;
            float radius = 15f;
            // Centers a row of ChildCount circles of radius 15 with padding 4. A width of 400 and
            // 3 children give 200 - 57 = 143. startY sits 30 pixels above the bottom.
            float startX = (float)(width / 2 - (radius + padding) * 2.0f * (float)this.ChildCount / 2.0f);
            float startY = (float)(this.Height - 30);

            canvas.Save();

            canvas.Restore();

        }


    }
}
