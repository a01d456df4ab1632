/*
 * Drop-down adapter that shows the Description of each EnumWithDescription in a list and reuses
 * row views through a holder stored in each view's Tag. Positions index straight into the list
 * given to the constructor, and the indexer and GetItemAtPosition return the same item.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class EnumWithDescriptionAdapter : BaseAdapter<EnumWithDescription>
    {
        private Activity _context;
        private List<EnumWithDescription> _qleTypes;

        public EnumWithDescriptionAdapter(Activity context, List<EnumWithDescription> qleTypes)
        {
            _context = context;
            _qleTypes = qleTypes;
        }

        public override EnumWithDescription this[int position]
        {
            get => _qleTypes[position];
        }

        public override int Count
        {
            get => _qleTypes.Count;
        }

        /// <summary>
        /// The position doubles as the item ID.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder = null;
            var view = convertView;
            var item = _qleTypes[position];

            if (view != null)
            {
                holder = view.Tag as ViewHolder;
            }

            // A recycled view whose Tag is not a ViewHolder is treated like no view: a fresh row
            // is inflated and given a new holder.
            if (holder == null)
            {
                holder = new ViewHolder();
                view = _context.LayoutInflater.Inflate(Resource.Layout.item_dropDown, null);
                holder.DescriptionTV = view.FindViewById<TextView>(Resource.Id.lbl_dd_description);
                view.Tag = holder;
            }

            // Text and typeface are set on every call, because a reused row still shows the
            // previous item.
            holder.DescriptionTV.Text = item.Description;
            holder.DescriptionTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            return view;
        }

        public EnumWithDescription GetItemAtPosition(int position)
        {
            return _qleTypes[position];
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so that it can be stored in View.Tag.
    /// </summary>
    public class ViewHolder : Java.Lang.Object
    {
        public TextView DescriptionTV { get; set; }
    }
}
