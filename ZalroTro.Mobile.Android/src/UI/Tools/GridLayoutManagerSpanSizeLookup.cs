/*
 * Lets a GridLayoutManager take each item's span count from a delegate, which maps an adapter
 * position to a number of spans.
 */
using Android.Support.V7.Widget;
using System;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class GridLayoutManagerSpanSizeLookup : GridLayoutManager.SpanSizeLookup
    {
        private readonly Func<int, int> getSpanSizeFunc;

        public GridLayoutManagerSpanSizeLookup(Func<int, int> getSpanSizeFunc)
        {
            this.getSpanSizeFunc = getSpanSizeFunc;
        }

        public override int GetSpanSize(int position)
        {
            return getSpanSizeFunc(position);
        }
    }
}
