/*
 * Supplies a fixed three-choice picker of All, Code and Description, rendered from
 * simple_list_item_from_list. All is painted in a fixed blue, while the other choices get the text
 * colours the layout had before any change, captured once from the first inflated row. Rows are
 * reused when the list passes one back, so every bind sets the colour again.
 */
namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    using System;
    using System.Collections.Generic;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Views;
    using global::Android.Widget;

    public class CostCenterSearchByListAdapter : BaseAdapter<string>
    {
        private string _selected;
        private global::Android.App.Activity context;
        private List<string> items;
        /// <summary>
        /// Null until GetView inflates its first row; afterwards it keeps that row's original
        /// colours for undoing the blue.
        /// </summary>
        private global::Android.Content.Res.ColorStateList _defaultTextColors;

        public CostCenterSearchByListAdapter(global::Android.App.Activity context)
        {
            this.context = context;
            items = new List<string>();
            items.Add("All");
            items.Add("Code");
            items.Add("Description");
        }

        public override string this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            string item = items[position];
            View view = convertView; // re-use an existing view, if one is available
            if (view == null)
            { // otherwise create a new one

                view = context.LayoutInflater.Inflate(
                    Resource.Layout.simple_list_item_from_list, null);
                if (_defaultTextColors == null)
                {
                    _defaultTextColors = view.FindViewById<TextView>(Resource.Id.item_from_list_simple_text_view).TextColors;
                }
            }

            var text = view.FindViewById<TextView>(Resource.Id.item_from_list_simple_text_view);
            text.Text = item;
            if (item.Equals("All"))
            {
                text.SetTextColor(Color.ParseColor("#0288D2"));
            }
            else if (_defaultTextColors != null)
            {
                text.SetTextColor(_defaultTextColors);
            }

            return view;
        }

        /// <summary>
        /// Same lookup as the indexer; positions outside 0 to 2 throw.
        /// </summary>
        public string GetItemAtPosition(int position)
        {
            return items[position];
        }
    }
}
