/*
 * Supplies a fixed three-entry list of benefit categories to an Android list or dialog, and styles
 * each row in the Cera font. The entries are "Current Plans", "History" and "Pending", and a
 * position is a direct list index, so position 0 is always "Current Plans". Callers read the
 * chosen label back through the indexer or GetItemAtPosition.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.Resources.Values;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class BenefitTypeListAdapter : BaseAdapter<string>
    {
        /// <summary>
        /// Activity whose LayoutInflater builds each row.
        /// </summary>
        Activity context;
        List<string> items;

        public BenefitTypeListAdapter(Activity context) : base()
        {
            this.context = context;
            
            // The list is filled once here and not changed anywhere else in the class, so Count is
            // always 3.
            items = new List<string>();
            
            items.Add("Current Plans");
            items.Add("History");
            items.Add("Pending");
        }

        public override string this[int position]
        {
            get
            {
                return items[position];
            }
        }
        
        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// The id is just the position; there is no separate stable key.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            string item = items[position];
    
            View view = convertView;
            
            if (view == null)
            {
                // Inflated with a null parent, so the root layout parameters in the row layout are
                // not resolved against the list.
                view = context.LayoutInflater.Inflate(Resource.Layout.custom_dialog_list_item, null);
                
                    
                view.FindViewById<TextView>(Resource.Id.cdrib_textview_list_item).Text = item;
                view.FindViewById<TextView>(Resource.Id.cdrib_textview_list_item).SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            }
                    
            
            return view;
        }    
        
        /// <summary>
        /// Same lookup as the indexer; an out-of-range position throws ArgumentOutOfRangeException
        /// from the list.
        /// </summary>
        public string GetItemAtPosition(int position)
        {
            return items[position];
        }    
    }
}
