// Stand-in for the Android support library widgets (Android.Support.V4.Widget, Android.Support.V7.Widget, V4.App, V7.App): plain views that hold their state; pulls and drawer moves come from the app or the host.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable ThumbDrawable { get; set; }
        public Drawable TrackDrawable { get; set; }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatImageButton : ImageButton
    {
        public AppCompatImageButton(Context context) : base(context) { }
        public AppCompatImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class PopupMenu : Android.Widget.PopupMenu
    {
        public PopupMenu(Context context, View anchor) : base(context, anchor) { }
    }
}

namespace Android.Support.V7.Widget.Helper
{
    public class ItemTouchHelper : Java.Lang.Object { }
}

namespace Android.Support.V7.Widget.Util
{
    public class SortedListAdapterCallback : Java.Lang.Object { }
}

namespace Android.Support.V4.Widget
{
    /// <summary>A layout with side drawers; it remembers which drawers are open.</summary>
    public class DrawerLayout : ViewGroup
    {
        readonly HashSet<global::Android.Views.View> openDrawers = new HashSet<global::Android.Views.View>();

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void OpenDrawer(global::Android.Views.View drawerView) => openDrawers.Add(drawerView);
        public void CloseDrawer(global::Android.Views.View drawerView) => openDrawers.Remove(drawerView);
        public bool IsDrawerOpen(global::Android.Views.View drawer) => openDrawers.Contains(drawer);
    }

    /// <summary>A layout the user pulls down to refresh; the host pulls it with Pull().</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        IOnRefreshListener listener;

        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Refreshing { get; set; }

        public void SetOnRefreshListener(IOnRefreshListener listener) => this.listener = listener;

        /// <summary>For the host: the pull-to-refresh gesture.</summary>
        public void Pull()
        {
            if (!Enabled || Refreshing) return;
            Refreshing = true;
            listener?.OnRefresh();
        }

        public interface IOnRefreshListener : Runtime.IJavaObject
        {
            void OnRefresh();
        }
    }

    public class NestedScrollView : FrameLayout
    {
        public NestedScrollView(Context context) : base(context) { }
        public NestedScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.Support.V4.App
{
    /// <summary>The support fragment behaves as the platform one.</summary>
    public class Fragment : Android.App.Fragment { }
}

namespace Android.Support.V7.App
{
    /// <summary>The support alert dialog behaves as the platform one.</summary>
    public class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context) { }
    }
}

// The app imports these namespaces of the support library without using a type from them.
namespace Android.Support.CustomView.Widget { public class ViewDragHelper : Java.Lang.Object { } }
namespace Android.Support.Animation { public class SpringForce : Java.Lang.Object { } }
