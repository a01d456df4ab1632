/*
 * Feeds an Android list one text row per string in the array, reusing recycled rows through a
 * holder kept in each view's Tag. GetItem and GetItemId both return the position, not the string.
 */
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class LegalAdapter : BaseAdapter
    {
        Activity context;
        string[] items;

        public LegalAdapter(Activity context, string[] items)
        {
            this.context = context;
            this.items = items;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView; // re-use an existing view, if one is available
            string item = items[position];

            LegalAdapterViewHolder holder = null;

            // A recycled view is reused only when its Tag holds this adapter's holder; otherwise,
            // including the first call when convertView is null, a fresh row is inflated.
            if (view != null)
                holder = view.Tag as LegalAdapterViewHolder;

            if(holder == null)
            {
                holder = new LegalAdapterViewHolder();
                // Passing parent with attachToRoot false gives the row the parent's layout
                // parameters without adding it; the list adds the returned view itself.
                view = context.LayoutInflater.Inflate(Resource.Layout.legal_list_item, parent, false);
                holder.Title = view.FindViewById<TextView>(Resource.Id.legalTxt);                      
                holder.Title.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                view.Tag = holder;
            }
            holder.Title.Text = item;

            return view;
        }

        public override int Count { get { return items.Count(); } }
    }
    internal class LegalAdapterViewHolder : Java.Lang.Object
    {
        public TextView Title { get; set; }
    }
}
