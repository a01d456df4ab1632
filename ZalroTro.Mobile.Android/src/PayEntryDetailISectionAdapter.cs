/*
 * Supplies the header rows of the combined pay-detail list: one title per section, each drawn with
 * a title text and an add button. Pressing the button passes the displayed title and a record type
 * to the addDetail callback through Helper.Debounce. The owning adapter asks for views by section
 * index and replaces the titles through RefillList whenever sections are added.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.App;
using static ZalroTro.Presentation.Mobile.Enums;
using Android.Graphics;
using ZalroTro.Mobile.Android.Tools;

namespace ZalroTro.Mobile.Android
{
    public class PayEntryDetailISectionAdapter : BaseAdapter<String>
    {
        Activity context;
        List<String> items;
        private bool _isSupervisor = false;
        private Action<String, CheckDetailRecordType> _addDetail;

        public PayEntryDetailISectionAdapter(Activity context, List<String> items, Action<String, CheckDetailRecordType> addDetail, bool isSupervisor = false) 
            : base()
        {
            _isSupervisor = isSupervisor;
            this.context = context;
            // The titles are copied, so changes to the caller's list show only after RefillList.
            this.items = new List<string>();
            this.items.AddRange(items);
            _addDetail = addDetail;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override String this[int position]
        {
            get { return items[position]; }
        }

        public String GetItemAtPosition(int position)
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

            // Views are inflated only when the list has none to recycle. Click handlers are
            // therefore attached once per inflated view, not on every bind.
            if (convertView == null)
            {
                convertView = context.LayoutInflater.Inflate(Resource.Layout.PayDetailSectionRowCell, null);
               var btn = convertView.FindViewById<Button>(Resource.Id.btnAddThisRecord);
                var titleview = convertView.FindViewById<TextView>(Resource.Id.title);
                titleview.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // The button handler is attached when the view is inflated and reads the title
                // shown when pressed. The title is reapplied on every bind.
                CheckDetailRecordType type = CheckDetailRecordType.Earning;
                // Only a title equal to the Deduction enum name maps to Deduction. Every other
                // title maps to Earning.
                if (item == Enum.GetName(typeof(CheckDetailRecordType), CheckDetailRecordType.Deduction))
                {
                    type = CheckDetailRecordType.Deduction;
                }

                btn.Click -= (a, b) => 
                { 
                    Helper.Debounce(() =>
                    {
                        _addDetail(item, type);
                    }, 350);
                };
                btn.Click += (a, b) =>
                {
                    var currentItem = titleview.Text;
                    // The type is worked out again from the current title, because a recycled
                    // header may now show a different section than the one it was inflated for.
                    var currentType = currentItem == Enum.GetName(typeof(CheckDetailRecordType), CheckDetailRecordType.Deduction)
                        ? CheckDetailRecordType.Deduction
                        : CheckDetailRecordType.Earning;
                    Helper.Debounce(() =>
                    {
                        _addDetail(currentItem, currentType);
                    }, 350);
                };
            }
            // This runs for both new and recycled views, so the title always matches the requested
            // position. The click handler depends on that title.
            InitilizeView(convertView, item);
 
            return convertView;
        }

        /// <summary>
        /// The contents are replaced rather than appended, because the owner always passes its full
        /// title list.
        /// </summary>
        public void RefillList(List<String> items)
        {
            this.items.Clear();
            this.items.AddRange(items);
            NotifyDataSetChanged();
        }

        private void InitilizeView(View view, string header)
        {
            var titleView = view.FindViewById<TextView>(Resource.Id.title);
			titleView.Text = header;
        }
    }
}
