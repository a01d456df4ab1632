/*
 * Draws the header cell for each expense group, with its title, an icon for some titles and a
 * receipt count. The list adapter passes the group index, which selects the title from itemsList.
 * That title is also the key into the counts map shared with the list adapter.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using System.Collections.Generic;
using System;

namespace ZalroTro.Mobile.Android.Classes
{
    /// <summary>
    /// Represent an Expense list header cells cell. MUST have "cell_header_emexpenselist" layout
    /// </summary>
    public class EmExpensesTypeSectionAdapter : BaseAdapter<string>
    {
        Activity activity;
        List<string> itemsList;
        Dictionary<string, int> counts;

        bool isSupervisor;
        global::Android.Support.V7.Widget.AppCompatImageView cellIcon;
        /// <summary>
        /// itemsList is copied, but counts is kept by reference and must hold every title, or the
        /// count lookup throws KeyNotFoundException.
        /// </summary>
        public EmExpensesTypeSectionAdapter(Activity context, List<string> _itemsList, Dictionary<string, int> _counts, bool _isSupervisor = false)
        {
            isSupervisor = _isSupervisor;
            activity = context;
            itemsList = new List<string>();
            itemsList.AddRange(_itemsList);
            counts = _counts;
        }

        public override int Count
        {
            get
            {
                return this.itemsList.Count;
            }
        }

        public override string this[int position]
        {
            get { return this.itemsList[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var header = itemsList[position];

            var view = convertView; // re-use an existing view, if one is available

            if (view == null)
            {
                // otherwise create a new one
                view = activity.LayoutInflater.Inflate(Resource.Layout.cell_header_emexpenselist, null);
            }

            InitilizeView(view, header);

            return view;
        }

        /// <summary>
        /// Binds the cell on every call, including reused cells, so each header's title and count
        /// replace those shown before.
        /// </summary>
        private void InitilizeView(View view, string header)
        {
            var cellTitle = view.FindViewById<TextView>(Resource.Id.cellTitle);
            cellIcon = view.FindViewById<global::Android.Support.V7.Widget.AppCompatImageView>(Resource.Id.cellIcon);
            cellTitle.Text = header;

            // Only Approved and Declined set an icon here; other titles leave the icon the cell
            // already has.
            if (header.Equals("Approved"))
            {
                cellIcon.SetImageResource(Resource.Drawable.ic_approved);
                
            }
            else if (header.Equals("Declined"))
            {
                cellIcon.SetImageResource(Resource.Drawable.ic_declined);
            }


            // Requested is displayed as Pending, but the count below is still looked up under
            // Requested.
            if (header == "Requested")
            {
                cellTitle.Text = "Pending";
            }


            var cellDetails = view.FindViewById<TextView>(Resource.Id.cellDetails);
            if (!isSupervisor)
            {
                cellDetails.Text = counts[header] + " Receipts";
            }
            else
            {
                cellDetails.Text = counts[header] + " Receipts";
            }

            cellTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            cellDetails.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
        }
    }
}
