/*
 * Binds a list of ListItem objects to rows inflated from hour_item_layout, each showing an icon, a
 * bold title followed by a colon, and a description. GetView reuses the recycled row when Android
 * passes one and inflates a new one otherwise. It then turns the HourType.None name into "Regular"
 * on the item itself and hands the title to SetImageIcon. SetImageIcon picks the icon and the
 * description text colour with an exact, case-sensitive string match on that title. Titles outside
 * its cases keep whatever icon and colour the reused row already had.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using static ZalroTro.Presentation.Mobile.Enums;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The list is kept by reference, so changes the caller makes to it show up in Count and the
    /// indexer.
    /// </summary>
    public class HoursAdapter : BaseAdapter<ListItem>
    {
        Activity context;
        List<ListItem> items;
        public HoursAdapter(Activity context, List<ListItem> items)
        {
            this.context = context;
            this.items = items;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }


        public override ListItem this[int position]
        {
            get
            {
                return items[position];
            }
        }

        /// <summary>
        /// The id is just the position, so it changes whenever items are inserted or removed ahead
        /// of a row.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            // Android passes a previously shown row here for reuse, or null, in which case one is
            // inflated below.
            View view = convertView;
            Typeface type = Typeface.CreateFromAsset(context.Assets, "fonts/Cera.otf");
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.hour_item_layout, parent, false);
            }

            // Writing "Regular" back into the item changes the shared list. Later calls for this
            // position therefore skip this branch and take the "Regular" case in SetImageIcon
            // instead.
            if (item.Title == nameof(HourType.None))
            {
                item.Title = "Regular";
                view.FindViewById<ImageView>(Resource.Id.regularClockImg).SetImageResource(Resource.Drawable.regular_bold);
            }

            // This must run after the rename above, so that a None item matches the "Regular" case
            // and gets the green description colour.
            SetImageIcon(item.Title, view);
            var title = view.FindViewById<TextView>(Resource.Id.legendTitle);
            var description = view.FindViewById<TextView>(Resource.Id.legendDescription);
            // The colon is added only for display; item.Title itself stays without it.
            title.Text = item.Title + ":";
            title.SetTypeface(ZalroTroFonts.Cera(),TypefaceStyle.Bold);            
            description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            description.Text = item.Description;
            return view;
        }


        /// <summary>
        /// If the row has no regularClockImg view, nothing is set at all, including the description
        /// colour. For example, a title of "regular" in lower case matches no case and leaves the
        /// row as it was.
        /// </summary>
        void SetImageIcon(string title, View view)
        {
            var img = view.FindViewById<ImageView>(Resource.Id.regularClockImg);
            var description = view.FindViewById<TextView>(Resource.Id.legendDescription);
            if (img != null)
            {
                switch (title)
                {
                    case "Regular":
                        img.SetImageResource(Resource.Drawable.regular_bold);
                        description.SetTextColor(Color.ParseColor("#2CA14C"));
                        break;
                    case "Overtime":
                        img.SetImageResource(Resource.Drawable.overtime_bold);
                        description.SetTextColor(Color.ParseColor("#DE2424"));
                        break;
                    case "Holiday":
                        img.SetImageResource(Resource.Drawable.holiday_bold);
                        description.SetTextColor(Color.ParseColor("#25b640"));
                        break;
                    case "Absence":
                        img.SetImageResource(Resource.Drawable.absence_bold);
                        description.SetTextColor(Color.ParseColor("#00b0f3"));
                        break;
                    case "Total Paid Hours":
                        img.SetImageResource(Resource.Drawable.paid_hours_bold);
                        description.SetTextColor(Color.ParseColor("#25b540"));
                        break;
                    case "Premium":
                        img.SetImageResource(Resource.Drawable.premium_bold);
                        description.SetTextColor(Color.ParseColor("#9dc235"));
                        break;
                    case "Break":
                        img.SetImageResource(Resource.Drawable.break_bold);
                        description.SetTextColor(Color.ParseColor("#01AEF0"));
                        break;
                    case "Misc":
                        img.SetImageResource(Resource.Drawable.misc_bold);
                        description.SetTextColor(Color.ParseColor("#9dc636"));
                        break;
                    case "Meal":
                        img.SetImageResource(Resource.Drawable.meal_bold);
                        description.SetTextColor(Color.ParseColor("#9dc636"));
                        break;
                    case "CompTime":
                        img.SetImageResource(Resource.Drawable.comp_time_bold);
                        description.SetTextColor(Color.ParseColor("#25b640"));
                        break;
                }
              
            }
        }
    }
}
