/*
 * Sets the spacing around each RecyclerView item from three flags passed in at construction. The
 * first flag picks wider side and bottom gaps, the second clears the top gap, and the third
 * lengthens the bottom gap in the wider mode.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class ItemDecorationRecyclerView : RecyclerView.ItemDecoration
    {
        private bool overrideValues;
        private bool linearManager;
        private bool schedRequest;

        public ItemDecorationRecyclerView(bool overrideValues = false, bool linearManager = false, bool schedRequest = false)
        {
            this.overrideValues = overrideValues;
            this.linearManager = linearManager;
            this.schedRequest = schedRequest;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            // Offsets are in pixels. With overrideValues the sides get 11 each and the bottom gets
            // 40 when schedRequest is set, else 20. Without overrideValues it is 5, 5 and 10, and
            // schedRequest has no effect.
            if (overrideValues)
            {
                outRect.Left = 11;
                outRect.Right = 11;
                if (schedRequest)
                {
                    outRect.Bottom = 40;
                }
                else
                {
                    outRect.Bottom = 20;
                }
            }
            else
            {
                outRect.Left = 5;
                outRect.Right = 5;
                outRect.Bottom = 10;
            }

            // For a linear list the top is always 0. Otherwise only layout positions 0 and 1, the
            // first row of a two-column grid, get a top of 30, and other items keep the Top value
            // passed in.
            if (linearManager)
            {
                outRect.Top = 0;
            }
            else
            if (parent.GetChildLayoutPosition(view) == 0 || parent.GetChildLayoutPosition(view) == 1)
            {
                outRect.Top = 30;
            }
        }
    }
}
