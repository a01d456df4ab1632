/*
 * Backs an Android list of reports, filtered once when constructed. The constructor copies the
 * matching reports into its own list. GetView builds one row per position, caches it in a
 * dictionary, and rebinds text, visibility and fonts on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using Java.Lang;

namespace ZalroTro.Mobile.Android
{
    public class ReportListAdapter : BaseAdapter<Report>
    {
        Activity context;
        List<Report> items;
        Dictionary<int, View> views;

        /// <summary>
        /// An empty filterValue keeps every report. Otherwise a report is kept when its Code or
        /// Description contains the filter, ignoring case; for example, "inv" keeps Code "INV01".
        /// </summary>
        public ReportListAdapter(Activity context, List<Report> items, string filterValue = "")
        {
            this.context = context;
            // Copies into a new list, so later changes to the caller's list do not affect the
            // adapter.
            this.items = new List<Report>();
            views = new Dictionary<int, View>();
            this.items.AddRange(filterValue == ""
                ? items
                : items.Where(a => a.Code.ToLower().Contains(filterValue.ToLower()) ||
                                   a.Description.ToLower().Contains(filterValue.ToLower())));
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override Report this[int position]
        {
            get { return items[position]; }
        }

        public Report GetItemAtPosition(int position)
        {
            return items[position];
        }

        /// <summary>
        /// Ids are positions within the filtered list.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            var view = convertView;
            ViewHolder holder;

            // The first call for a position inflates the row and stores it; later calls reuse it,
            // so convertView is not used.
            if (!views.ContainsKey(position))
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.ReportMenuListItem,parent,false);

                holder = new ViewHolder();
                holder.LongDescription = view.FindViewById<TextView>(Resource.Id.longDescriptionText);
                holder.Description = view.FindViewById<TextView>(Resource.Id.description);
                holder.Code = view.FindViewById<TextView>(Resource.Id.codeTextView);

                view.Tag = holder;

                views[position] = view;
            }
            else
            {
                view = views[position];
            }

            holder = (ViewHolder) view.Tag;

            // The TextView named Description shows the report's Code, and the one named Code shows
            // its Description.
            holder.Description.Text = item?.Code;
            holder.LongDescription.Text = item?.LongDescription;
            holder.LongDescription.Visibility =
                string.IsNullOrEmpty(item?.LongDescription) ? ViewStates.Gone : ViewStates.Visible;

            // A report without a code hides the first line, and the Code view is then left unset.
            if (string.IsNullOrEmpty(item.Code))
            {
                holder.Description.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.Code.Text = item.Description;
            }


            holder.LongDescription.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            holder.Description.SetTypeface(ZalroTroFonts.CeraMedium(),TypefaceStyle.Normal);
            holder.Code.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Normal);
            return view;
        }
        private class ViewHolder : Java.Lang.Object
        {
            public TextView Description { get; set; }
            public TextView Code { get; set; }
            public TextView LongDescription { get; set; }

        }
    }
}
