/*
 * Lists payroll validation messages with a severity icon beside each one. The constructor sorts
 * the incoming records by Severity, highest first. GetView builds each row once per position and
 * keeps it in the views dictionary, so later calls for that position return the same view object.
 * Each call then sets the message text and picks the icon from the severity.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Adapter to bind <see cref="PayrollValidationMessageRecord"/> data to a <see cref="ListView"/>.
    /// </summary>
    public class PayrollValidationAdapter : BaseAdapter<PayrollValidationMessageRecord>
    {
        private Activity context;
        private List<PayrollValidationMessageRecord> items;
        private Dictionary<int, View> views;

        /// <summary>
        /// Initializes a new instance of the <see cref="PayrollValidationAdapter"/> class.
        /// </summary>
        /// <param name="context">The current application context.</param>
        /// <param name="list">The list of <see cref="PayrollValidationMessageRecord"/>.</param>
        public PayrollValidationAdapter(Activity context, List<PayrollValidationMessageRecord> list)
        {
            this.context = context;

            // SetItems must run before Count or GetView are used. The view cache starts empty.
            SetItems(list);
            views = new Dictionary<int, View>();
        }

        /// <summary>
        /// Number of items
        /// </summary>
        public override int Count
        {
            get { return items.Count; }
        }

        public override PayrollValidationMessageRecord this[int position]
        {
            get { return items[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            var item = items[position];

            View view = convertView;

            // convertView is not reused. Each position gets its own inflated view, which is kept
            // for the adapter's lifetime because the cache is never cleared.
            if (!views.ContainsKey(position))
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.list_item_payroll_validation, null);

                holder = new ViewHolder();
                holder.Message = view.FindViewById<TextView>(Resource.Id.valMessage);
                holder.ValidationType = view.FindViewById<ImageView>(Resource.Id.valTypeIcon);

                holder.Message.SetTypeface(ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);

                view.Tag = holder;

                views[position] = view;
            }
            else
            {
                view = views[position];
            }

            // The holder is read from Tag on both paths, so the content is set again on every
            // call.
            holder = (ViewHolder)view.Tag;

            holder.Message.Text = item.Message;

            // Severity is stored as a number and cast to the enum. A value that matches no named
            // member falls through to the default icon.
            var severity = (SystemMessageSeverity)item.Severity;

            // Info uses the light info icon, Warning and Alert share the warning triangle, and any
            // other severity uses the plain info icon.
            switch (severity)
            {
                case SystemMessageSeverity.Info:
                    holder.ValidationType.SetImageResource(Resource.Drawable.A_Info_Sm_Light);
                    break;
                case SystemMessageSeverity.Warning:
                case SystemMessageSeverity.Alert:
                    holder.ValidationType.SetImageResource(Resource.Drawable.A_Warning_Triangle_Sm_Light);
                    break;
                default:
                    holder.ValidationType.SetImageResource(Resource.Drawable.A_Info_Sm);
                    break;
            }

            return view;
        }

        /// <summary>
        /// Sets the items.
        /// </summary>
        /// <param name="validationList">The validation list.</param>
        private void SetItems(List<PayrollValidationMessageRecord> validationList)
        {
            // OrderByDescending is a stable sort, so records of equal severity keep their input
            // order; severities 1, 3, 1 become 3, 1, 1. ToList builds a new list, so the caller's
            // list is not reordered.
            var sortedValidationList = validationList.OrderByDescending(a => a.Severity);
            items = sortedValidationList.ToList<PayrollValidationMessageRecord>();
        }

        private class ViewHolder : Java.Lang.Object
        {
            public TextView Message { get; set; }
            public ImageView ValidationType { get; set; }
        }
    }
}
