/*
 * Shows a timesheet list in which each ListItem is one day. Its Title is parsed as a date and
 * shown as weekday and date, its Description as text, and its number of unreviewed punch
 * exceptions sets a badge and the text color. ListItem holds the row data, and TimeSheetAdapter
 * binds it to the AuditHolder layout, reusing convertView when the list supplies one.
 */
#region

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Each constructor sets only its own properties and leaves the rest at their defaults: null
    /// Exceptions, an empty Guid and DateTime.MinValue.
    /// </summary>
    public class ListItem
    {
        public ListItem(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public ListItem(string title, string description, List<PunchException> exceptions)
        {
            Title = title;
            Description = description;
            Exceptions = exceptions;
        }

        public ListItem(string title, string description, Guid id, DateTime time)
        {
            Title = title;
            Description = description;
            ID = id;
            Time = time;
        }

        public List<PunchException> Exceptions { get; set; }
        public string Description { get; set; }
        public Guid ID { get; set; }
        public bool IsAdd { get; set; }
        public bool IsDelete { get; set; }
        public bool IsEdit { get; set; }
        public DateTime Time { get; set; }
        /// <summary>
        /// Must be a date string that Convert.ToDateTime can parse under the current culture, or
        /// GetView throws.
        /// </summary>
        public string Title { get; set; }
    }

    public class TimeSheetAdapter : BaseAdapter<ListItem>
    {
        private readonly Activity               _context;
        private readonly List<ListItem>         _items;

        /// <summary>
        /// Keeps the caller's list itself, so later changes to it are seen by Count and GetView.
        /// </summary>
        public TimeSheetAdapter(Activity context, List<ListItem> items)
        {
            _context = context;
            _items   = items;
        }

        public override int Count => _items.Count;

        public override ListItem this[int position] => _items[position];

        public ListItem GetItemAtPosition(int position)
        {
            return _items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = _items[position];
            // The parent is passed for layout parameters with attachToRoot false, because the
            // adapter returns the view and the list attaches it.
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.AuditHolder, parent, false);

            var date = Convert.ToDateTime(item.Title);

            var dayOfWeekTextView              = view.FindViewById<TextView>(Resource.Id.dayOfWeekTextView);
            var dateTextView                   = view.FindViewById<TextView>(Resource.Id.dateTextView);
            var descriptionTextView            = view.FindViewById<TextView>(Resource.Id.descriptionTextView);
            var countReviewException           = view.FindViewById<TextView>(Resource.Id.countReviewException);
            var redCircleCountReviewException  = view.FindViewById<RelativeLayout>(Resource.Id.redCircleCount);

            // "ddd" gives the abbreviated day name, and both formats follow the current culture.
            dayOfWeekTextView.Text   = date.ToString("ddd");
            dateTextView.Text        = date.ToString("MM/dd/yyyy");
            descriptionTextView.Text = item.Description;

            // When Exceptions is null the count is null, and null > 0 is false, so the row takes
            // the no-badge branch. Three exceptions with one reviewed give a count of 2, and the
            // badge shows "2".
            var reviedCount = item.Exceptions?.Where(a => a.Reviewed == false).Count();
            if (reviedCount > 0)
            {
                countReviewException.Text = reviedCount.ToString();
                descriptionTextView.SetTextColor(Color.ParseColor("#FF9F56"));
                redCircleCountReviewException.Visibility = ViewStates.Visible;
            }
            else
            {
                // Both branches set the color and the badge visibility because a recycled view may
                // still carry the previous row's state.
                descriptionTextView.SetTextColor(Color.ParseColor("#0288D2"));
                redCircleCountReviewException.Visibility = ViewStates.Gone;
            }

            dayOfWeekTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            dateTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            descriptionTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            countReviewException.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);

            return view;
        }
    }
}
