/*
 * Adapts the section header rows: each string is a status header and its row shows a label, an
 * icon and a count taken from the counts dictionary by header text. The three view fields are
 * overwritten on every GetView call and then read by InitilizeView, so they always refer to the
 * row being bound right now.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;

namespace ZalroTro.Mobile.Android
{
    public class AbsencePolicySectionAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// Keyed by header text; InitilizeView looks up each header here, so a header missing from
        /// the dictionary throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, int> _counts;
        bool _isSupervisor;
        Activity context;
        List<string> items;
        /// <summary>
        /// These three view fields are shared state for the row currently being bound, not per-row
        /// storage.
        /// </summary>
        TextView AbsenceListtxtLeftLable;
        TextView AbsenceListtxRightLable;
        AppCompatImageView cellIcon;

        public AbsencePolicySectionAdapter(Activity context, List<string> items, Dictionary<string, int> counts, bool isSupervisor = false) : base()
        {
            _isSupervisor = isSupervisor;
            this.context = context;
            this.items = new List<string>();
            this.items.AddRange(items);
            _counts = counts;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override string this[int position]
        {
            get { return items[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            // A recycled convertView is reused, and both labels get the bold font on every bind.
            var view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.item_listview_absencestatus, null);
            AbsenceListtxtLeftLable = view.FindViewById<TextView>(Resource.Id.mainTitle);
            AbsenceListtxRightLable = view.FindViewById<TextView>(Resource.Id.subTitle);
            cellIcon = view.FindViewById<AppCompatImageView>(Resource.Id.cellIcon);

            AbsenceListtxtLeftLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            AbsenceListtxRightLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            InitilizeView(view, item);
            return view;
        }

        /// <summary>
        /// "Decline" is shown as "Declined" with the decline icon, "Approved" and "Used" are both
        /// shown as "Approved", and "Scheduled" keeps its text with the clock icon. Any other
        /// header sets no icon, so a recycled row keeps the image it had.
        /// </summary>
        private void InitilizeView(View view, string header)
        {
            AbsenceListtxtLeftLable.Text = header;
            // Compares the label just set from header, so this is the same test as comparing
            // header itself.
            if (AbsenceListtxtLeftLable.Text.Equals("Decline"))
            {
                AbsenceListtxtLeftLable.Text = "Declined";
                cellIcon.SetImageResource(Resource.Drawable.declinerequest);
            }
            // The label may now read "Approved" for a "Used" header, but the count below is still
            // looked up under the original header.
            if (header.Equals("Approved") || header.Equals("Used"))
            {
                AbsenceListtxtLeftLable.Text = "Approved";
                cellIcon.SetImageResource(Resource.Drawable.approved);

            }
            else if (header.Equals("Scheduled"))
            {
                cellIcon.SetImageResource(Resource.Drawable.randomexamclock);

            }
            // A count of 3 reads "3 Days" for employees and "3 Absence" for supervisors.
            if (!_isSupervisor)
            {
                AbsenceListtxRightLable.Text = _counts[header].ToString() + " Days";
            }
            else
            {
                AbsenceListtxRightLable.Text = _counts[header].ToString() + " Absence";

            }


        }
    }
}
