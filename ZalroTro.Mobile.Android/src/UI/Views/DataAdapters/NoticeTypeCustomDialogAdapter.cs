/*
 * Lists Enumish entries for a dialog, showing each entry's Category with its Description beneath.
 * Asking the adapter for an item or item ID also writes that entry's Category into the TextView
 * passed to the constructor, and GetItem returns the entry's IntValue.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;
using System.Collections.Generic;
using System.Linq;


namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class NoticeTypeCustomDialogAdapter : BaseAdapter
    {
        List<Enumish> list;
        Activity context;
        TextView editText;

        public NoticeTypeCustomDialogAdapter(Activity context, List<Enumish> list, TextView editText)
        {
            this.context = context;
            this.editText = editText;
            this.list = list;
        }

        public override int Count{ get { return list.Count(); } }

        public override Java.Lang.Object GetItem(int position)
        {
            editText.Text = list.ElementAt(position).Category;
            return list.ElementAt(position).IntValue;
        }

        public override long GetItemId(int position)
        {
            editText.Text = list.ElementAt(position).Category;
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // Each call inflates a fresh row with no parent, so convertView is never reused.
            view = context.LayoutInflater.Inflate(Resource.Layout.leave_request_custom_dialog, null);
            TextView textView = view.FindViewById<TextView>(Resource.Id.noteTV);
            TextView textViewSub = view.FindViewById<TextView>(Resource.Id.noteSubTV);

            textView.Text = list.ElementAt(position).Category;
            // Entries whose Category is exactly "Don't Know" have their description line hidden;
            // the description text is still set below but not shown.
            if (textView.Text == "Don't Know")
            {
                textViewSub.Visibility = ViewStates.Gone;
            }
            textViewSub.Text = list.ElementAt(position).Description;

            textView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            textViewSub.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            return view;
        }
    }
}
