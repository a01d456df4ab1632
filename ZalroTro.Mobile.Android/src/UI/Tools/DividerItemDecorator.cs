/*
 * Draws a divider drawable beneath each visible RecyclerView row, after the rows themselves are
 * drawn, so the divider sits on top of them. It spans the list's width inside its padding, starts
 * at the child's bottom plus its bottom margin, and is as tall as the drawable's intrinsic height.
 */
using Android.Support.V7.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using Android.Runtime;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class DividerItemDecorator : RecyclerView.ItemDecoration
    {
        private Drawable divider;
        public DividerItemDecorator(Drawable divider)
        {
            this.divider = divider;
        }
        public override void OnDrawOver(Canvas canvas, RecyclerView parent, RecyclerView.State state)
        {
            int left = parent.PaddingLeft;
            // For a 400-pixel-wide list with 16 pixels of padding on each side, the divider runs
            // from x 16 to x 384.
            int right = parent.Width - parent.PaddingRight;

            int childCount = parent.ChildCount;
            // Only the children currently attached are visited, so dividers follow what is on
            // screen while scrolling.
            for (int i = 0; i < childCount; i++)
            {
                View child = parent.GetChildAt(i);

                RecyclerView.LayoutParams param = (RecyclerView.LayoutParams)child.LayoutParameters;

                // Example: a child whose bottom is at 120 with a bottom margin of 4, drawn with a
                // 2-pixel-high drawable, gets a divider from y 124 to y 126.
                int top = child.Bottom + param.BottomMargin;
                int bottom = top + divider.IntrinsicHeight;
                divider.SetBounds(left, top, right, bottom);
                divider.Draw(canvas);
            }
        }
    }
}
