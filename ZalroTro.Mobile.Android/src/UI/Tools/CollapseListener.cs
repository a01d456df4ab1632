/*
 * Handles collapse and expand events from a Telerik list by setting the Tag of the ImageView
 * stored for that group in TasksActivity.adapter.views, with one constant for collapsed and
 * another for expanded.
 */
using Com.Telerik.Widget.List;
using Java.Lang;
using ZalroTro.Mobile.Android.UI.Activities;
using Android.Widget;

namespace ZalroTro.Mobile.Android.UI.Tools
{
    public class CollapseListener : Java.Lang.Object, CollapsibleGroupsBehavior.ICollapseGroupListener
    {
        public void OnGroupCollapsed(Java.Lang.Object p0)
        {
            // The group object is cast to int to index views, so the group key must be an integer.
            ImageView img = TasksActivity.adapter.views[(int)p0];

            img.Tag = 2131230851;
            TasksActivity.adapter.views[(int)p0] = img;
        }

        public void OnGroupExpanded(Java.Lang.Object p0)
        {
            ImageView img = TasksActivity.adapter.views[(int)p0];

            img.Tag = 2131230850;
            TasksActivity.adapter.views[(int)p0] = img;
        }
    }
}
