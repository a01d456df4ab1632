// Stand-in for the Android support library's RecyclerView (Android.Support.V7.Widget): after each change the rows are created and bound through the adapter on the UI queue, or by the next frame that shows the list.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    /// <summary>A list whose rows its adapter creates and binds; the rows become its children.</summary>
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        LayoutManager layoutManager;
        readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        bool rowsStale = true, layoutPosted;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public void SetAdapter(Adapter adapter)
        {
            this.adapter?.Lists.Remove(this);
            this.adapter = adapter;
            adapter?.Lists.Add(this);
            RemoveAllViews();
            holders.Clear();
            DataSetChanged();
        }

        public Adapter GetAdapter() => adapter;

        public void SetLayoutManager(LayoutManager layout) => layoutManager = layout;

        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);
        public void RemoveItemDecoration(ItemDecoration decor) => decorations.Remove(decor);
        public int ItemDecorationCount => decorations.Count;

        public int GetChildLayoutPosition(View child) => holders.FindIndex(h => h.ItemView == child);

        /// <summary>
        /// The list's rows (what the host shows). After the adapter is set or reports a change, every position is
        /// created (OnCreateViewHolder) and bound (OnBindViewHolder) again and its view becomes a child.
        /// </summary>
        public IList<View> GetRowViews()
        {
            if (rowsStale)
            {
                rowsStale = false;
                RemoveAllViews();
                holders.Clear();
                int count = adapter?.ItemCount ?? 0;
                for (int position = 0; position < count; position++)
                {
                    var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                    holder.Position = position;
                    adapter.OnBindViewHolder(holder, position);
                    holders.Add(holder);
                    var view = holder.ItemView;
                    if (view.Parent is ViewGroup old) old.RemoveView(view);
                    AddView(view, view.LayoutParameters is LayoutParams lp ? lp : view.LayoutParameters == null ? GenerateDefaultLayoutParams() : new LayoutParams(view.LayoutParameters));
                }
            }
            var rows = new List<View>();
            for (int i = 0; i < ChildCount; i++) rows.Add(GetChildAt(i));
            return rows;
        }

        /// <summary>As on Android, the rows are laid out again on the UI queue after a change; a list not shown waits for the frame that shows it.</summary>
        internal void DataSetChanged()
        {
            rowsStale = true;
            if (layoutPosted) return;
            layoutPosted = true;
            Android.App.AndroidHost.Post(() =>
            {
                layoutPosted = false;
                if (IsShown) GetRowViews();
            });
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Lists = new List<RecyclerView>();

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;
            public virtual long GetItemId(int position) => -1;

            /// <summary>The lists showing this adapter create and bind their rows again when shown next.</summary>
            public void NotifyDataSetChanged()
            {
                foreach (var list in Lists.ToArray()) list.DataSetChanged();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }

            public View ItemView { get; }
            internal int Position { get; set; } = -1;
            public int AdapterPosition => Position;
            public int LayoutPosition => Position;
        }

        public class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }

        public class State : Java.Lang.Object { }

        /// <summary>Offsets and drawing around rows; nothing is drawn here, so only the app's own calls reach it.</summary>
        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state) { }
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state) { }
            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
        }

        public abstract class LayoutManager : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        SpanSizeLookup spanSizeLookup;

        public GridLayoutManager(Context context, int spanCount) : base(context) { SpanCount = spanCount; }

        public int SpanCount { get; set; }

        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => this.spanSizeLookup = spanSizeLookup;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
        }
    }
}
