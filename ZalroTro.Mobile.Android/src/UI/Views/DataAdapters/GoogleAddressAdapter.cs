/*
 * Array adapter for a list of address strings. Each row shows one string in the address-result
 * layout, and row views are reused through a holder kept in the view's Tag. Count and GetView read
 * the array given to the constructor.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Android.Tools;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    class GoogleAddressAdapter<T> : ArrayAdapter
    {
        private Context _context;

        private string[] _objects;

        public GoogleAddressAdapter(Context context, int resource, string[] objects) : base(context, resource, objects)
        {
            _context = context;
            _objects = objects;
        }

        /// <summary>
        /// Returns the address string itself; GetItem below returns the position instead, so
        /// callers that need the text use this method.
        /// </summary>
        public string GetItemAtPosition(int position)
        {
            return _objects[position];
        }

        /// <summary>
        /// The int position is converted to a Java object and returned as the item.
        /// </summary>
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
            var view = convertView;
            var item = _objects[position];

            GoogleAddressAdapterViewHolder holder = null;

            // A recycled view without this holder type in its Tag is replaced by a newly inflated
            // one.
            if (view != null) holder = view.Tag as GoogleAddressAdapterViewHolder;
            if (holder == null)
            {
                holder = new GoogleAddressAdapterViewHolder { };

                var inflater = _context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>();
                // Inflating against the parent without attaching it lets the row's root layout
                // attributes apply.
                view = inflater.Inflate(Resource.Layout.item_AddLocation_AddressResults, parent, false);

                holder.TextView = view.FindViewById<TextView>(Resource.Id.lbl_AddLocation_AddressResults_Value);
                view.Tag = holder;
            }

            holder.TextView.Text = item.ToString();
            holder.TextView.SetTypeface(ZalroTroFonts.CeraMedium(), global::Android.Graphics.TypefaceStyle.Normal);
            return view;
        }

        public override int Count
        {
            get
            {
                return _objects.Length;
            }
        }

    }

    /// <summary>
    /// Derives from Java.Lang.Object so that it can be stored in View.Tag.
    /// </summary>
    class GoogleAddressAdapterViewHolder : Java.Lang.Object
    {
        public TextView TextView { get; set; }
    }
}
