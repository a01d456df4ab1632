/*
 * Fills a grid of report menu tiles, each with a title, an icon chosen by that title and a tap
 * action. The constructor can filter the menu by a title substring, and it moves the MyReports
 * entry to the end of the list it was given. OnCreateViewHolder inflates a tile and
 * ReportsViewHolder keeps references to its child views. OnBindViewHolder sets the text, font,
 * icon and click handler, and sets the grid's span lookup on every bind.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using Orientation = Android.Widget.Orientation;
using static Android.Widget.LinearLayout;

namespace ZalroTro.Mobile.Android
{
    public class ReportsAdapter: RecyclerView.Adapter
    {
        Activity mActivity;
        List<SupervisorItemMenu> items = new List<SupervisorItemMenu>();
        GridLayoutManager layoutManager;

        public ReportsAdapter(Activity mActivity, List<SupervisorItemMenu> items, GridLayoutManager layoutManager, string filterValue = "")
        {
            this.mActivity = mActivity;
            this.items = items;
            // Runs before the reordering below, so when a filter is given, this.items is a new
            // list taken from the original order.
            SearchItems(this.items, filterValue);
            this.layoutManager = layoutManager;
            // Moves the first MyReports entry to the end of the caller's list. The break leaves
            // the loop right after the change, so the enumerator never advances over the changed
            // list. With no filter, this.items is that same list, so the entry is shown last.
            foreach (var item in items)
            {
                if (item.Title.Equals("MyReports"))
                {
                    items.Remove(item);
                    items.Add(item);
                    break;
                }
            }
        }
        /// <summary>
        /// A null or empty filter keeps the given list as it is. Otherwise titles are matched by
        /// case-insensitive substring, so "pay" keeps "Payroll" and drops "Company".
        /// </summary>
        private void SearchItems(List<SupervisorItemMenu> itemsToFilter, string filterValue)
        {
            if (string.IsNullOrEmpty(filterValue))
            {
                items = itemsToFilter;
            }
            else
            {
                List<SupervisorItemMenu> filterResult = new List<SupervisorItemMenu>();
                foreach (var item in itemsToFilter)
                {
                    if (item.Title.ToLower().Contains(filterValue.ToLower()))
                    {
                        filterResult.Add(item);
                    }
                }
                items = filterResult;
            }
        }
        public override int ItemCount => items.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];

            var viewHolder = holder as ReportsViewHolder;
            viewHolder.supervisorMenutxtTitle.Text = item.Title;
            viewHolder.supervisorMenutxtTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            // Holders are recycled, so the handler from the item bound earlier is removed first.
            // Without this, one tap would run the events of every item the holder had shown.
            if (viewHolder.clickHandler != null)
            {
                viewHolder.supervisorLayout.Click -= viewHolder.clickHandler;
            }
            // The lambda captures this bind's item, so a tap runs the event of the tile now shown.
            viewHolder.clickHandler = delegate {
                Helper.Debounce(() =>
                {
                    item.Event();
                });
            };
            viewHolder.supervisorLayout.Click += viewHolder.clickHandler;
            // A title not listed here keeps whatever icon the holder showed last. Two titles also
            // get a display text in place of their key.
            switch (item.Title) {
                case "Company":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportCompany);
                    break;
                case "Employee":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportEmployees);
                    break;
                case "TimeCard":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportTimecard);
                    break;
                case "Payroll":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportPayroll);
                    break;
                case "Schedule":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportSchedule);
                    break;
                case "Policies":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportPolicies);
                    break;
                case "Attendance":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportAttendance);
                    break;
                case "Favorites":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportFavorites);
                    break;
                case "MyReports":
                    viewHolder.itemLinearLayout.Orientation = Orientation.Horizontal;
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportMy);
                    viewHolder.supervisorMenutxtTitle.Text = "My Reports";
                    var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                    layoutParams.SetMargins(20, 0, 0, 0);
                    layoutParams.Gravity = GravityFlags.CenterVertical;
                    viewHolder.supervisorMenutxtTitle.LayoutParameters = layoutParams;
                    break;
                case "Audit":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportAudit);
                    break;
                case "EmployeeSelfService":
                    viewHolder.imageIcon.SetImageResource(Resource.Drawable.ReportEmployeeSelfService);
                    viewHolder.supervisorMenutxtTitle.Text = "Employee Self-Service";
                    break;
            }
            // Position 10 takes two spans and every other position takes one. In an unfiltered
            // list of eleven entries, index 10 is the last one, where the constructor places
            // MyReports.
            layoutManager.SetSpanSizeLookup(new UI.Tools.GridLayoutManagerSpanSizeLookup(pos => {
                switch (pos)
                {
                    case 10: return 2;
                    default: return 1;
                }
            }));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = mActivity.LayoutInflater.Inflate(Resource.Layout.RecyclerItemReportsLayout, null);
            return new ReportsViewHolder(itemView);
        }

        /// <summary>
        /// Looks up the tile's child views once per holder. clickHandler keeps the handler attached
        /// now, so the next bind can detach it.
        /// </summary>
        public class ReportsViewHolder : RecyclerView.ViewHolder
        {
            public TextView supervisorMenutxtTitle;
            public ImageView imageIcon;
            public RelativeLayout supervisorLayout;
            public LinearLayout itemLinearLayout;
            public System.EventHandler clickHandler;

            public ReportsViewHolder(View itemView) : base(itemView)
            {
                supervisorMenutxtTitle = itemView.FindViewById<TextView>(Resource.Id.supervisorMenutxtTitle);
                imageIcon = itemView.FindViewById<ImageView>(Resource.Id.imageIcon);
                supervisorLayout = itemView.FindViewById<RelativeLayout>(Resource.Id.supervisorLayout);
                itemLinearLayout = itemView.FindViewById<LinearLayout>(Resource.Id.itemLinearLayout);
            }
        }
    }
}
