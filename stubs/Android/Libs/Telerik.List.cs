// Stand-in for Telerik UI for Xamarin.Android lists (Com.Telerik.Widget.List, Com.Telerik.Android.Common): a RecyclerView whose adapters group and sort their items; swipes and taps come from the host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Telerik.Android.Common;

namespace Com.Telerik.Android.Common
{
    public interface IFunction : global::Android.Runtime.IJavaObject
    {
        Java.Lang.Object Apply(Java.Lang.Object p0);
    }

    public interface IFunction2 : global::Android.Runtime.IJavaObject
    {
        Java.Lang.Object Apply(Java.Lang.Object p0, Java.Lang.Object p1);
    }
}

namespace Com.Telerik.Widget.List
{
    public class RadListView : RecyclerView
    {
        readonly List<ListViewBehavior> behaviors = new List<ListViewBehavior>();

        public RadListView(Context context) : base(context) { }
        public RadListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event System.EventHandler<ItemClickEventArgs> ItemClick;

        public void AddBehavior(ListViewBehavior behavior)
        {
            behaviors.Add(behavior);
            behavior.Owner = this;
        }

        public void ClearBehaviors() => behaviors.Clear();

        internal IEnumerable<T> Behaviors<T>() where T : ListViewBehavior => behaviors.OfType<T>();

        /// <summary>For the host: a tap on a row. A group header also collapses or expands its group. False when nothing takes it.</summary>
        public bool PerformItemClick(int position)
        {
            if (position < 0 || position >= GetRowViews().Count) return false;
            var collapsed = false;
            if (GetAdapter() is ListViewDataSourceAdapter source && source.IsGroupHeader(position))
                foreach (var b in Behaviors<CollapsibleGroupsBehavior>()) { b.ChangeIsCollapsed(source.RowValue(position)); collapsed = true; }
            if (ItemClick == null) return collapsed;
            // The motion event is always null here, whereas the real list passes the touch that
            // made the click, so handlers that read P1 get nothing.
            ItemClick(this, new ItemClickEventArgs(position, null));
            return true;
        }

        /// <summary>
        /// For the host: a swipe of the row at position by offset pixels (negative: to the start). The row's
        /// swipe content is created and bound by the adapter, the swipe listeners hear the swipe, and the
        /// content (with the commands the app put in it) is returned and kept in SwipeContent.
        /// </summary>
        public View Swipe(int position, int offset)
        {
            var behavior = Behaviors<SwipeExecuteBehavior>().FirstOrDefault();
            if (behavior == null || !(GetAdapter() is ListViewAdapter adapter)) return null;
            return behavior.Swipe(adapter, position, offset);
        }

        public View SwipeContent => Behaviors<SwipeExecuteBehavior>().FirstOrDefault()?.SwipeContent;

        public class ItemClickEventArgs : System.EventArgs
        {
            public ItemClickEventArgs(int p0, MotionEvent p1)
            {
                P0 = p0;
                P1 = p1;
            }

            public int P0 { get; }
            public MotionEvent P1 { get; }
        }
    }

    public abstract class ListViewBehavior : Java.Lang.Object
    {
        public RadListView Owner { get; internal set; }
    }

    public class SwipeExecuteBehavior : ListViewBehavior
    {
        readonly List<ISwipeExecuteListener> listeners = new List<ISwipeExecuteListener>();
        int swipedPosition = -1;

        public int SwipeLimitStart { get; set; } = int.MinValue;
        public int SwipeLimitEnd { get; set; } = int.MaxValue;
        public View SwipeContent { get; private set; }

        public void AddListener(ISwipeExecuteListener listener) => listeners.Add(listener);

        internal View Swipe(ListViewAdapter adapter, int position, int offset)
        {
            offset = System.Math.Max(SwipeLimitStart, System.Math.Min(SwipeLimitEnd, offset));
            // Start, one progress report and end all arrive in this single call with the clamped
            // offset. The real list reports them over a touch gesture, with many progress steps as
            // the row moves.
            foreach (var l in listeners.ToArray()) l.OnSwipeStarted(position);
            var holder = adapter.OnCreateSwipeContentHolder(Owner);
            adapter.OnBindSwipeContentHolder(holder, position);
            swipedPosition = position;
            SwipeContent = holder.ItemView;
            foreach (var l in listeners.ToArray()) l.OnSwipeProgressChanged(position, offset, SwipeContent);
            foreach (var l in listeners.ToArray()) l.OnSwipeEnded(position, offset);
            return SwipeContent;
        }

        internal void ExecuteFinished()
        {
            if (swipedPosition < 0) return;
            int position = swipedPosition;
            swipedPosition = -1;
            SwipeContent = null;
            foreach (var l in listeners.ToArray()) l.OnExecuteFinished(position);
        }

        public interface ISwipeExecuteListener : global::Android.Runtime.IJavaObject
        {
            void OnSwipeStarted(int position);
            void OnSwipeProgressChanged(int position, int offset, View swipeContent);
            void OnSwipeEnded(int position, int offset);
            void OnExecuteFinished(int position);
        }
    }

    public class CollapsibleGroupsBehavior : ListViewBehavior
    {
        readonly List<ICollapseGroupListener> listeners = new List<ICollapseGroupListener>();

        public void AddListener(ICollapseGroupListener listener) => listeners.Add(listener);

        ListViewDataSourceAdapter Source => Owner?.GetAdapter() as ListViewDataSourceAdapter;

        public void CollapseAll()
        {
            if (Source == null) return;
            foreach (var key in Source.GroupKeys().Where(k => !Source.IsCollapsed(k)).ToList()) ChangeIsCollapsed(key);
        }

        public void ExpandAll()
        {
            if (Source == null) return;
            foreach (var key in Source.GroupKeys().Where(k => Source.IsCollapsed(k)).ToList()) ChangeIsCollapsed(key);
        }

        /// <summary>Collapses an expanded group or expands a collapsed one, and tells the listeners.</summary>
        public void ChangeIsCollapsed(Java.Lang.Object groupKey)
        {
            var source = Source;
            if (source == null) return;
            bool collapsed = source.SetCollapsed(groupKey, !source.IsCollapsed(groupKey));
            foreach (var l in listeners.ToArray())
            {
                if (collapsed) l.OnGroupCollapsed(groupKey);
                else l.OnGroupExpanded(groupKey);
            }
        }

        public interface ICollapseGroupListener : global::Android.Runtime.IJavaObject
        {
            void OnGroupCollapsed(Java.Lang.Object p0);
            void OnGroupExpanded(Java.Lang.Object p0);
        }
    }

    public class ListViewHolder : RecyclerView.ViewHolder
    {
        public ListViewHolder(View itemView) : base(itemView) { }
    }

    public class ListViewTextHolder : ListViewHolder
    {
        public ListViewTextHolder(View itemView) : base(itemView) { TextView = itemView as TextView; }

        public ListViewTextHolder(View itemView, int textViewId) : base(itemView) { TextView = itemView.FindViewById<TextView>(textViewId); }

        public TextView TextView { get; }
    }

    /// <summary>A list adapter over the app's items: one row per item.</summary>
    public class ListViewAdapter : RecyclerView.Adapter
    {
        /// <summary>The adapter works on the app's own list when it is one (List&lt;T&gt;), so changes either side make to it are shared.</summary>
        public ListViewAdapter(IEnumerable items) { Items = AsList(items); }

        static IList AsList(IEnumerable items) => items as IList ?? (items == null ? new ArrayList() : new ArrayList(items.Cast<object>().ToList()));

        protected IList Items { get; }

        public override int ItemCount => Items.Count;

        public virtual Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(Items[position]);

        public override long GetItemId(int position) => position;

        public virtual Java.Lang.Object Remove(int position)
        {
            var item = GetItem(position);
            Items.RemoveAt(position);
            NotifyDataSetChanged();
            return item;
        }

        /// <summary>Ends the swipe in progress: its content closes and the swipe listeners hear OnExecuteFinished.</summary>
        public void NotifySwipeExecuteFinished()
        {
            foreach (var list in Lists.OfType<RadListView>().ToArray())
                foreach (var b in list.Behaviors<SwipeExecuteBehavior>()) b.ExecuteFinished();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var text = new TextView(parent.Context);
            return new ListViewTextHolder(text);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) => OnBindListViewHolder((ListViewHolder)holder, position);

        public virtual void OnBindListViewHolder(ListViewHolder holder, int position)
        {
            if (holder is ListViewTextHolder text && text.TextView != null) text.TextView.Text = GetItem(position)?.ToString();
        }

        /// <summary>The swipe content of a row: a RelativeLayout holding a start and an end LinearLayout for the commands.</summary>
        public virtual ListViewHolder OnCreateSwipeContentHolder(ViewGroup parent)
        {
            var root = new RelativeLayout(parent.Context);
            root.AddView(new LinearLayout(parent.Context));
            root.AddView(new LinearLayout(parent.Context));
            return new ListViewHolder(root);
        }

        public virtual void OnBindSwipeContentHolder(ListViewHolder holder, int position) { }
    }

    /// <summary>A list adapter that groups its items by the group descriptors and orders them by the sort descriptors; each group gets a header row.</summary>
    public class ListViewDataSourceAdapter : ListViewAdapter
    {
        const int ItemViewType = 0, GroupViewType = 1;

        readonly List<IFunction> groupDescriptors = new List<IFunction>();
        readonly List<IFunction2> sortDescriptors = new List<IFunction2>();
        readonly List<Java.Lang.Object> collapsed = new List<Java.Lang.Object>();

        public ListViewDataSourceAdapter(IEnumerable items) : base(items) { }

        public void AddGroupDescriptor(IFunction descriptor) { groupDescriptors.Add(descriptor); NotifyDataSetChanged(); }
        public void AddSortDescriptor(IFunction2 descriptor) { sortDescriptors.Add(descriptor); NotifyDataSetChanged(); }

        sealed class Row
        {
            public bool IsGroup;
            public Java.Lang.Object Value;
        }

        List<Java.Lang.Object> SortedItems()
        {
            var items = Items.Cast<object>().Select(Java.Lang.Object.Wrap).ToList();
            foreach (var sort in Enumerable.Reverse(sortDescriptors))
            {
                var s = sort;
                items = items.Select((item, index) => (item, index)).OrderBy(p => p.item, Comparer<Java.Lang.Object>.Create((a, b) => (int)s.Apply(a, b))).ThenBy(p => p.index).Select(p => p.item).ToList();
            }
            return items;
        }

        internal List<Java.Lang.Object> GroupKeys()
        {
            var keys = new List<Java.Lang.Object>();
            if (groupDescriptors.Count == 0) return keys;
            foreach (var item in SortedItems())
            {
                var key = groupDescriptors[0].Apply(item);
                if (!keys.Contains(key)) keys.Add(key);
            }
            return keys;
        }

        internal bool IsCollapsed(Java.Lang.Object key) => collapsed.Contains(key);

        internal bool SetCollapsed(Java.Lang.Object key, bool value)
        {
            collapsed.Remove(key);
            if (value) collapsed.Add(key);
            NotifyDataSetChanged();
            return value;
        }

        List<Row> Rows()
        {
            var items = SortedItems();
            if (groupDescriptors.Count == 0) return items.Select(i => new Row { Value = i }).ToList();
            var rows = new List<Row>();
            foreach (var key in GroupKeys())
            {
                rows.Add(new Row { IsGroup = true, Value = key });
                if (!IsCollapsed(key)) rows.AddRange(items.Where(i => Equals(groupDescriptors[0].Apply(i), key)).Select(i => new Row { Value = i }));
            }
            return rows;
        }

        public override int ItemCount => Rows().Count;

        public override Java.Lang.Object GetItem(int position) => RowValue(position);

        internal Java.Lang.Object RowValue(int position) => Rows()[position].Value;

        public bool IsGroupHeader(int position) => position >= 0 && position < ItemCount && Rows()[position].IsGroup;

        public override int GetItemViewType(int position) => IsGroupHeader(position) ? GroupViewType : ItemViewType;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) =>
            viewType == GroupViewType ? OnCreateGroupViewHolder(parent, viewType) : OnCreateItemViewHolder(parent, viewType);

        public override void OnBindListViewHolder(ListViewHolder holder, int position)
        {
            var row = Rows()[position];
            if (row.IsGroup) OnBindGroupViewHolder(holder, row.Value);
            else OnBindItemViewHolder(holder, row.Value);
        }

        public virtual ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType) => new ListViewTextHolder(new TextView(parent.Context));

        public virtual void OnBindItemViewHolder(ListViewHolder holder, Java.Lang.Object entity)
        {
            if (holder is ListViewTextHolder text && text.TextView != null) text.TextView.Text = entity?.ToString();
        }

        public virtual ListViewHolder OnCreateGroupViewHolder(ViewGroup parent, int viewType) => new ListViewTextHolder(new TextView(parent.Context));

        public virtual void OnBindGroupViewHolder(ListViewHolder holder, Java.Lang.Object groupKey)
        {
            if (holder is ListViewTextHolder text && text.TextView != null) text.TextView.Text = groupKey?.ToString();
        }
    }
}
