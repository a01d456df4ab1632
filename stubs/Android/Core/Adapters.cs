// Stand-in for the Android platform (Mono.Android): Android.Widget adapters and adapter views (lists ask their adapter for rows when shown).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        int ViewTypeCount { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        int GetItemViewType(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public interface IExpandableListAdapter : IJavaObject
    {
        int GroupCount { get; }
        bool HasStableIds { get; }
        bool IsEmpty { get; }
        bool AreAllItemsEnabled();
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetChildId(int groupPosition, int childPosition);
        int GetChildrenCount(int groupPosition);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        Java.Lang.Object GetGroup(int groupPosition);
        long GetGroupId(int groupPosition);
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        bool IsChildSelectable(int groupPosition, int childPosition);
        void OnGroupCollapsed(int groupPosition);
        void OnGroupExpanded(int groupPosition);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        /// <summary>
        /// Observers may be registered twice here, and unregistering an unknown observer is
        /// silently ignored. Android's DataSetObservable throws IllegalArgumentException for a null
        /// or already registered observer and IllegalStateException for an unregistered one. It
        /// also notifies from the last registered observer to the first, while this stub goes in
        /// registration order. BaseExpandableListAdapter's list below behaves the same way.
        /// </summary>
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool HasStableIds => false;
        public virtual bool IsEmpty => Count == 0;
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual void NotifyDataSetChanged() { foreach (var o in observers.ToList()) o.OnChanged(); }
        public virtual void NotifyDataSetInvalidated() { foreach (var o in observers.ToList()) o.OnInvalidated(); }
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        protected BaseAdapter() { }
        protected BaseAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(this[position]);
    }

    /// <summary>Rows from a list of items; each row is a text view showing the item.</summary>
    public class ArrayAdapter : BaseAdapter, IFilterable
    {
        internal readonly List<object> Items;
        readonly int resource, textViewResourceId;
        protected Context Context { get; }

        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, System.Collections.IList objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IList objects)
        {
            Context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            Items = objects.Cast<object>().ToList();
        }

        public override int Count => Items.Count;
        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.Wrap(Items[position]);
        public override long GetItemId(int position) => position;
        /// <summary>
        /// Android's ArrayAdapter filter narrows the shown items to those matching the constraint.
        /// This returns a new Filter whose InvokeFilter bodies are empty, so filtering never
        /// changes the rows.
        /// </summary>
        public Filter Filter => new Filter();
        /// <summary>
        /// Android uses this resource for the drop-down rows. Here the argument is ignored, and
        /// GetDropDownView renders the same view as GetView.
        /// </summary>
        public void SetDropDownViewResource(int resource) { }
        public void Add(Java.Lang.Object item) { Items.Add(item); NotifyDataSetChanged(); }
        public void Clear() { Items.Clear(); NotifyDataSetChanged(); }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // Android always inflates the resource. It throws IllegalStateException when the text
            // view is missing or is not a TextView, and it calls toString on a null item, which
            // throws. Here, resource 0 or a framework resource (package byte 0x01) gets a bare
            // TextView with id Text1. A missing text view leaves the row blank, and a null item
            // gives null text.
            if (view == null)
                view = resource == 0 || resource >> 24 == 0x01
                    ? new TextView(Context) { Id = Android.Resource.Id.Text1 }
                    : LayoutInflater.From(Context).Inflate(resource, parent, false);
            var text = textViewResourceId == 0 ? view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1) : view.FindViewById<TextView>(textViewResourceId);
            if (text != null) text.Text = Items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, objects.ToList()) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, objects.ToList()) { }
        public new T GetItem(int position) => (T)Items[position];
        public void Add(T item) { Items.Add(item); NotifyDataSetChanged(); }
        public void AddAll(ICollection<T> collection) { Items.AddRange(collection.Cast<object>()); NotifyDataSetChanged(); }
        public void Remove(T item) { Items.Remove(item); NotifyDataSetChanged(); }
        public int GetPosition(T item) => Items.IndexOf(item);
    }

    public interface IFilterable : IJavaObject { Filter Filter { get; } }

    public class Filter : Java.Lang.Object
    {
        public void InvokeFilter(string constraint) { }
        public void InvokeFilter(Java.Lang.ICharSequence constraint) { }
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        protected BaseExpandableListAdapter() { }
        protected BaseExpandableListAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int GroupCount { get; }
        public abstract bool HasStableIds { get; }
        public virtual bool IsEmpty => GroupCount == 0;
        public virtual bool AreAllItemsEnabled() => true;
        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);
        public abstract long GetChildId(int groupPosition, int childPosition);
        public abstract int GetChildrenCount(int groupPosition);
        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        public abstract Java.Lang.Object GetGroup(int groupPosition);
        public abstract long GetGroupId(int groupPosition);
        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        public abstract bool IsChildSelectable(int groupPosition, int childPosition);
        public virtual int GroupTypeCount => 1;
        public virtual int ChildTypeCount => 1;
        public virtual int GetGroupType(int groupPosition) => 0;
        public virtual int GetChildType(int groupPosition, int childPosition) => 0;
        public virtual void OnGroupCollapsed(int groupPosition) { }
        public virtual void OnGroupExpanded(int groupPosition) { }
        public virtual void NotifyDataSetChanged() { foreach (var o in observers.ToList()) o.OnChanged(); }
        public virtual void NotifyDataSetInvalidated() { foreach (var o in observers.ToList()) o.OnInvalidated(); }
        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);
        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);
    }

    /// <summary>A view whose children come from an adapter. GetRowViews renders the rows (what the host shows).</summary>
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal abstract IAdapter RawAdapter { get; }
        /// <summary>
        /// Headers and footers are left out of this count. Android's ListView wraps the adapter
        /// when headers or footers exist, so its count and positions include them.
        /// </summary>
        public int Count => RawAdapter?.Count ?? 0;
        View emptyView;
        /// <summary>As on Android: shown in the list's place while the adapter has no rows (the list is gone then), hidden otherwise.</summary>
        public View EmptyView { get => emptyView; set { emptyView = value; UpdateEmptyStatus(); } }
        void UpdateEmptyStatus()
        {
            if (emptyView == null) return;
            bool empty = this is ExpandableListView e && e.ExpandableListAdapter != null ? e.ExpandableListAdapter.IsEmpty : RawAdapter == null || RawAdapter.IsEmpty;
            emptyView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;
            Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
        }
        public int SelectedItemPosition { get; protected set; } = -1;
        public Java.Lang.Object SelectedItem => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetItem(SelectedItemPosition) : null;
        public long SelectedItemId => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? RawAdapter.GetItemId(SelectedItemPosition) : long.MinValue;
        /// <summary>
        /// Android returns the selected child view and the rows actually on screen. Here the
        /// selected view is always null, and visible positions are fixed at 0 through Count-1, as
        /// if every row were shown.
        /// </summary>
        public View SelectedView => null;
        public int FirstVisiblePosition => 0;
        public int LastVisiblePosition => Count - 1;
        /// <summary>
        /// Android returns null and Long.MinValue when the adapter is null or the position is
        /// negative. Here, a null adapter gives an id of -1, and a negative position is passed on
        /// to the adapter.
        /// </summary>
        public Java.Lang.Object GetItemAtPosition(int position) => RawAdapter?.GetItem(position);
        public long GetItemIdAtPosition(int position) => RawAdapter?.GetItemId(position) ?? -1;
        public virtual void SetSelection(int position) => SelectedItemPosition = position;

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;
        IOnItemClickListener itemClickListener;
        public IOnItemClickListener OnItemClickListener { get => itemClickListener; set => itemClickListener = value; }
        public void SetOnItemClickListener(IOnItemClickListener listener) => itemClickListener = listener;

        /// <summary>The rows as laid out: GetChildAt gives these, and the app may change them in place until the data changes.</summary>
        IList<View> laidOut;
        internal void ForgetRows() => laidOut = null;
        internal View RowAt(int index)
        {
            if (laidOut == null || laidOut.Count != GetRowCount()) laidOut = GetRowViews();
            return index >= 0 && index < laidOut.Count ? laidOut[index] : null;
        }
        int GetRowCount() => (this is ExpandableListView e && e.ExpandableListAdapter != null ? e.RowPositions().Count : Count) + (this is ListView l ? l.HeaderViewsCount + l.FooterViewsCount : 0);
        protected void WatchRows(IAdapter adapter) { ForgetRows(); UpdateEmptyStatus(); adapter?.RegisterDataSetObserver(new RowsObserver(this)); }
        protected sealed class RowsObserver : DataSetObserver
        {
            readonly AdapterView list;
            public RowsObserver(AdapterView list) { this.list = list; }
            public override void OnChanged() { list.ForgetRows(); list.UpdateEmptyStatus(); }
            public override void OnInvalidated() { list.ForgetRows(); list.UpdateEmptyStatus(); }
        }

        /// <summary>Renders every row through the adapter (what a shown list asks for).</summary>
        public virtual IList<View> GetRowViews()
        {
            var rows = new List<View>();
            var adapter = RawAdapter;
            if (adapter == null) return rows;
            for (int i = 0; i < adapter.Count; i++) rows.Add(adapter.GetView(i, null, this));
            return rows;
        }

        public virtual bool PerformItemClick(View view, int position, long id)
        {
            bool handled = ItemClick != null || itemClickListener != null;
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            itemClickListener?.OnItemClick(this, view, position, id);
            return handled;
        }

        /// <summary>The host clicks row number <paramref name="position"/> (rendering it first).</summary>
        public bool PerformItemClick(int position)
        {
            var rows = GetRowViews();
            if (position < 0 || position >= rows.Count) return false;
            if (!(this is ExpandableListView) && RawAdapter is IListAdapter list && position < list.Count && !list.IsEnabled(position)) return false;
            return PerformItemClick(rows[position], position, RawAdapter?.GetItemId(position) ?? position);
        }

        public bool PerformItemLongClick(int position)
        {
            if (ItemLongClick == null) return false;
            var args = new ItemLongClickEventArgs(true, this, null, position, RawAdapter?.GetItemId(position) ?? position);
            ItemLongClick(this, args);
            return args.Handled;
        }

        /// <summary>Selects a row (a spinner's choice) and raises ItemSelected.</summary>
        public void SelectItem(int position)
        {
            SelectedItemPosition = position;
            if (position >= 0 && position < Count) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, null, position, RawAdapter.GetItemId(position)));
            else NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
        }

        public interface IOnItemClickListener : IJavaObject { void OnItemClick(AdapterView parent, View view, int position, long id); }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        T adapter;
        public virtual T Adapter { get => adapter; set { adapter = value; WatchRows(value); } }
        internal override IAdapter RawAdapter => Adapter;
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        readonly Dictionary<int, bool> checkedItems = new Dictionary<int, bool>();

        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ChoiceMode ChoiceMode { get; set; }
        public bool FastScrollEnabled { get; set; }
        public bool SmoothScrollbarEnabled { get; set; }
        public bool StackFromBottom { get; set; }
        public bool ScrollingCacheEnabled { get; set; }
        public TranscriptMode TranscriptMode { get; set; }
        public Drawable Selector { get; set; }
        /// <summary>
        /// The resource id is ignored, and no selector is set; Android replaces the selector
        /// drawable.
        /// </summary>
        public void SetSelector(int resID) { }
        public int CheckedItemCount => checkedItems.Count(kv => kv.Value);
        /// <summary>
        /// Android returns -1 unless ChoiceMode is Single with one checked item. This returns the
        /// first checked position in any mode, or -1 when none is checked.
        /// </summary>
        public int CheckedItemPosition => checkedItems.Where(kv => kv.Value).Select(kv => kv.Key).DefaultIfEmpty(-1).First();
        /// <summary>
        /// Android returns null when ChoiceMode is None. This always builds an array, even an empty
        /// one.
        /// </summary>
        public SparseBooleanArray CheckedItemPositions { get { var a = new SparseBooleanArray(); foreach (var kv in checkedItems) a.Put(kv.Key, kv.Value); return a; } }
        public bool IsItemChecked(int position) => checkedItems.TryGetValue(position, out var c) && c;
        /// <summary>
        /// Android ignores this call when ChoiceMode is None. Here, the check is recorded in every
        /// mode.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (ChoiceMode == ChoiceMode.Single && value) checkedItems.Clear();
            checkedItems[position] = value;
        }
        public void ClearChoices() => checkedItems.Clear();
        /// <summary>
        /// The smooth-scroll calls do nothing here, and SetSelectionFromTop drops its y offset. On
        /// Android, both scroll the list.
        /// </summary>
        public void SmoothScrollToPosition(int position) { }
        public void SmoothScrollToPositionFromTop(int position, int offset) { }
        public void SetSelectionFromTop(int position, int y) => SetSelection(position);
        /// <summary>
        /// Android rebuilds its child views here. In this stub it does nothing, and rows cached by
        /// RowAt stay until the adapter reports a change.
        /// </summary>
        public void InvalidateViews() { }
        public event EventHandler<ScrollEventArgs> Scroll;
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
        /// <summary>
        /// The listener is ignored and never called. Only the Scroll and ScrollStateChanged events
        /// hear of scrolling, and only through ScrollToEnd. Android calls the listener on every
        /// scroll.
        /// </summary>
        public void SetOnScrollListener(IOnScrollListener l) { }

        /// <summary>A user's scroll to the end of the list: the scroll listeners hear of it.</summary>
        public void ScrollToEnd()
        {
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.TouchScroll));
            Scroll?.Invoke(this, new ScrollEventArgs(this, Math.Max(0, Count - 1), Math.Min(1, Count), Count));
            ScrollStateChanged?.Invoke(this, new ScrollStateChangedEventArgs(this, ScrollState.Idle));
        }

        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState);
        }

        public class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }

        public class ScrollStateChangedEventArgs : EventArgs
        {
            public ScrollStateChangedEventArgs(AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
            public AbsListView View { get; }
            public ScrollState ScrollState { get; }
        }
    }

    public class ListView : AbsListView
    {
        readonly List<View> headers = new List<View>(), footers = new List<View>();

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int DividerHeight { get; set; }
        public Drawable Divider { get; set; }
        public bool ItemsCanFocus { get; set; }
        public int HeaderViewsCount => headers.Count;
        public int FooterViewsCount => footers.Count;
        public void SetAdapter(IListAdapter adapter) => Adapter = adapter;
        public void AddHeaderView(View v) => headers.Add(v);
        /// <summary>
        /// The data and isSelectable arguments are ignored. Android makes a non-selectable header
        /// unclickable, but here headers are rows like any other for PerformItemClick(int).
        /// </summary>
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) => headers.Add(v);
        public void AddFooterView(View v) => footers.Add(v);
        public void AddFooterView(View v, Java.Lang.Object data, bool isSelectable) => footers.Add(v);
        public bool RemoveHeaderView(View v) => headers.Remove(v);
        public bool RemoveFooterView(View v) => footers.Remove(v);

        public override IList<View> GetRowViews() => headers.Concat(base.GetRowViews()).Concat(footers).ToList();
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int NumColumns { get; set; }
        public void SetNumColumns(int numColumns) => NumColumns = numColumns;
    }

    /// <summary>Groups with children; GetRowViews renders each group and, when expanded, its children.</summary>
    public class ExpandableListView : ListView
    {
        readonly HashSet<int> expanded = new HashSet<int>();
        IExpandableListAdapter adapter;

        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ExpandableListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected ExpandableListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IExpandableListAdapter ExpandableListAdapter => adapter;
        public void SetAdapter(IExpandableListAdapter adapter) { this.adapter = adapter; expanded.Clear(); WatchRows(null); adapter?.RegisterDataSetObserver(new RowsObserver(this)); }
        public new int Count => adapter == null ? 0 : Enumerable.Range(0, adapter.GroupCount).Sum(g => 1 + (expanded.Contains(g) ? adapter.GetChildrenCount(g) : 0));
        /// <summary>
        /// The indicator calls do nothing; Android draws the group and child indicators with these
        /// drawables and bounds.
        /// </summary>
        public void SetGroupIndicator(Drawable groupIndicator) { }
        public void SetChildIndicator(Drawable childIndicator) { }
        public void SetIndicatorBounds(int left, int right) { }

        public event EventHandler<GroupClickEventArgs> GroupClick;
        public event EventHandler<ChildClickEventArgs> ChildClick;
        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        public bool IsGroupExpanded(int groupPosition) => expanded.Contains(groupPosition);
        public bool ExpandGroup(int groupPosition) => ExpandGroup(groupPosition, false);
        public bool ExpandGroup(int groupPosition, bool animate)
        {
            if (!expanded.Add(groupPosition)) return false;
            adapter?.OnGroupExpanded(groupPosition);
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            return true;
        }
        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition)) return false;
            adapter?.OnGroupCollapsed(groupPosition);
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            return true;
        }

        /// <summary>(group, child) for each shown row; child is -1 for a group row.</summary>
        public IList<(int group, int child)> RowPositions()
        {
            var rows = new List<(int, int)>();
            if (adapter == null) return rows;
            for (int g = 0; g < adapter.GroupCount; g++)
            {
                rows.Add((g, -1));
                if (expanded.Contains(g)) for (int c = 0; c < adapter.GetChildrenCount(g); c++) rows.Add((g, c));
            }
            return rows;
        }

        public override IList<View> GetRowViews()
        {
            if (adapter == null) return base.GetRowViews();
            return RowPositions().Select(p => p.child < 0
                ? adapter.GetGroupView(p.group, expanded.Contains(p.group), null, this)
                : adapter.GetChildView(p.group, p.child, p.child == adapter.GetChildrenCount(p.group) - 1, null, this)).ToList();
        }

        /// <summary>A click on a flat row: a group row expands or collapses unless a GroupClick handler handles it.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            if (adapter == null) return base.PerformItemClick(view, position, id);
            var rows = RowPositions();
            if (position < 0 || position >= rows.Count) return false;
            var (g, c) = rows[position];
            if (c < 0)
            {
                var args = new GroupClickEventArgs(this, view, g, adapter.GetGroupId(g));
                GroupClick?.Invoke(this, args);
                if (GroupClick != null && args.Handled) return true;
                if (expanded.Contains(g)) CollapseGroup(g); else ExpandGroup(g);
                return true;
            }
            var cargs = new ChildClickEventArgs(this, view, g, c, adapter.GetChildId(g, c)) { Handled = false };
            ChildClick?.Invoke(this, cargs);
            return cargs.Handled || ChildClick != null;
        }

        public class GroupClickEventArgs : EventArgs
        {
            public GroupClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, long id) { Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; Id = id; }
            public bool Handled { get; set; } = true;
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public long Id { get; }
        }

        public class ChildClickEventArgs : EventArgs
        {
            public ChildClickEventArgs(ExpandableListView parent, View clickedView, int groupPosition, int childPosition, long id) { Parent = parent; ClickedView = clickedView; GroupPosition = groupPosition; ChildPosition = childPosition; Id = id; }
            public bool Handled { get; set; } = true;
            public ExpandableListView Parent { get; }
            public View ClickedView { get; }
            public int GroupPosition { get; }
            public int ChildPosition { get; }
            public long Id { get; }
        }

        public class GroupExpandEventArgs : EventArgs { public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; } public int GroupPosition { get; } }
        public class GroupCollapseEventArgs : EventArgs { public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; } public int GroupPosition { get; } }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context) { }
        protected AbsSpinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>As on Android, the selection a new adapter or SetSelection makes is reported on the next layout (the UI queue).</summary>
        public override ISpinnerAdapter Adapter
        {
            get => base.Adapter;
            // Android's AbsSpinner.setAdapter resets the selection to 0, or to -1 when the adapter
            // is empty. Here, the earlier position is kept and clamped to the new range. For
            // example, with position 3 and a new two-item adapter, this gives 1, where Android
            // gives 0.
            set { base.Adapter = value; SetSelection(value != null && value.Count > 0 ? Math.Max(0, Math.Min(SelectedItemPosition, value.Count - 1)) : -1); }
        }

        public override void SetSelection(int position)
        {
            SelectedItemPosition = position;
            Android.App.AndroidHost.Post(() => { if (SelectedItemPosition == position && reported != position) { reported = position; SelectItem(position); } });
        }

        int reported = int.MinValue;
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Prompt { get; set; }
        /// <summary>
        /// The animate flag is ignored.
        /// </summary>
        public void SetSelection(int position, bool animate) => SetSelection(position);
    }

    public class Gallery : AbsSpinner
    {
        public Gallery(Context context) : base(context) { }
        public Gallery(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Spacing { get; private set; }
        public void SetSpacing(int spacing) => Spacing = spacing;
        /// <summary>
        /// The alpha is ignored; Android applies it to unselected items.
        /// </summary>
        public void SetUnselectedAlpha(float unselectedAlpha) { }
    }
}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}
