/*
 * Describes profile menu rows as items holding a title, an icon resource and an action, and
 * renders them with a plain list adapter. GetView inflates each position's row once, fills in its
 * title and icon, and stores the view in a dictionary keyed by position. Later calls for that
 * position return the stored view and ignore convertView. The adapter reads only the title and the
 * icon; it never calls ItemAction.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android.DataAdapters
{
    /// <summary>
    /// Values are plain settable properties; the parameterless constructor leaves the title and
    /// action null and the icon resource 0.
    /// </summary>
    public class EmployeeProfileItem : Java.Lang.Object
    {
        public EmployeeProfileItem()
        {

        }
        public EmployeeProfileItem(string titleString, int iconResource, Action itemAction)
        {
            TitleString = titleString;
            IconResource = iconResource;
            ItemAction = itemAction;
        }

        public int IconResource
        {
            get;
            set;
        }

        public string TitleString
        {
            get;
            set;
        }

        public Action ItemAction
        {
            get;
            set;
        }
    }

    public class EmployeeProfileListAdapter : BaseAdapter
    {
        private Activity activity = null;
        private List<EmployeeProfileItem> listItems = null;
        /// <summary>
        /// Inflated rows keyed by position; entries are never removed, so a position keeps its
        /// first rendering even if listItems changes later.
        /// </summary>
        private Dictionary<int, View> views = null;

        public EmployeeProfileListAdapter(Activity _activity, List<EmployeeProfileItem> _listItems)
        {
            activity = _activity;
            listItems = _listItems;
            views = new Dictionary<int, View>();
        }

        public override int Count
        {
            get { return listItems.Count; }
        }

        public override int ViewTypeCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Returns the position rather than the item.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // if position is less than zero 
            if (position < 0) return null;

            ViewHolder holder = null;
            var type = GetItemViewType(position);

            // The first request for a position builds its row; because rows are cached per
            // position, convertView passed in by the list is not reused.
            if (!views.ContainsKey(position))
            {
                //inflate layout
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.employee_profile_action_row, parent, false);
                holder = new ViewHolder();

                TextView tv = convertView.FindViewById<TextView>(Resource.Id.row_action_title);
                ImageView iv = convertView.FindViewById<ImageView>(Resource.Id.employee_profile_nav_chevron);
                tv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                tv.Text = listItems[position].TitleString;

                // The icon is set only when the inflated layout contains the chevron ImageView.
                if (iv != null)
                {
                    iv.SetImageResource(listItems[position].IconResource);
                }

                holder.Title = tv;
                holder.Icon = iv;

                // Stored so every later call for this position returns this same view.
                views[position] = convertView;
            }
            else
            {
                // have the view, just update it
                convertView = views[position];
            }

            // assign holder and local var
            holder = (ViewHolder)convertView.Tag;

            // Return the Assembled View
            return convertView;
        }

        private class ViewHolder : Java.Lang.Object
        {
            public ImageView Icon
            {
                get;
                set;
            }

            public TextView Title
            {
                get;
                set;
            }
        }
    }
}
