/*
 * Shows a fixed list of section titles, one row per string, each set in the bold Cera typeface.
 * The titles are copied into a new list at construction, so later changes to the caller's list do
 * not reach the adapter. Rows reuse any recycled view because InitilizeView sets the text on every
 * call.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using static ZalroTro.Presentation.Mobile.Enums;
using ZalroTro.Mobile.Android.Tools;

namespace ZalroTro.Mobile.Android
{
    public class PayCalendarDetailISectionAdapter : BaseAdapter<string>
    {
        bool _isSupervisor;
        Activity context;
        List<string> items;

        public PayCalendarDetailISectionAdapter(Activity context, List<string> items, bool isSupervisor = false)
            : base()
        {
            _isSupervisor = isSupervisor;
            this.context = context;
            this.items = new List<string>();
            this.items.AddRange(items);
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override string this[int position]
        {
            get { return items[position]; }
        }

        public string GetItemAtPosition(int position)
        {
            return items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];

            var view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.PayCalendarDetailSectionItem, null);

            InitilizeView(view, item);
            return view;
        }

        /// <summary>
        /// The CheckDetailRecordType names Deduction and Earning become "Scheduled Deductions" and
        /// "Scheduled Earnings". Any other title, including one that matches no enum name, is shown
        /// as given.
        /// </summary>
        void InitilizeView(View view, string header)
        {
            var section_txt = view.FindViewById<TextView>(Resource.Id.section_txt);
            section_txt.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Bold);

            if (header == System.Enum.GetName(typeof(CheckDetailRecordType), CheckDetailRecordType.Deduction))
                header = "Scheduled Deductions";

            if (header == System.Enum.GetName(typeof(CheckDetailRecordType), CheckDetailRecordType.Earning))
                header = "Scheduled Earnings";

            section_txt.Text = header;
        }
    }
}
