/*
 * Shows a list of payroll validation messages, each with its text and a severity icon. The
 * constructor sorts the messages by Severity, highest first. GetView builds the row for a position
 * the first time that position is asked for, then returns that same row on later calls and ignores
 * convertView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;
using static ZalroTro.Presentation.Mobile.Enums;

namespace ZalroTro.Mobile.Android
{
    public class OneClickPayrollValidationAdapter : BaseAdapter<PayrollValidationMessage>
    {
        private readonly Activity context;
        /// <summary>
        /// Sorted copy of the list passed to the constructor; Count, the indexer and GetView all
        /// read this list.
        /// </summary>
        private List<PayrollValidationMessage> items;
        /// <summary>
        /// Row views keyed by position; each row is inflated once and keeps its ViewHolder in Tag.
        /// </summary>
        private Dictionary<int, View> views;

        public OneClickPayrollValidationAdapter(Activity context, List<PayrollValidationMessage> list)
        {
            this.context = context;
            SetItems(list);
            this.views = new Dictionary<int, View>();
        }

        public override int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public override PayrollValidationMessage this[int position]
        {
            get
            {
                return this.items[position];
            }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = items[position];
            View view = convertView;

            if (!this.views.ContainsKey(position))
            {
                view = this.context.LayoutInflater.Inflate(Resource.Layout.elemQueemModal, null);
                var viewHolder = new ViewHolder();

                viewHolder.Message = view.FindViewById<TextView>(Resource.Id.elemq_textQueem);
                viewHolder.ValidationType = view.FindViewById<ImageView>(Resource.Id.elemq_imageQueem);
                viewHolder.Message.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                view.Tag = viewHolder;
                this.views[position] = view;
            }
            else
            {
                view = this.views[position];
            }

            ViewHolder holder = (ViewHolder)view.Tag;

            holder.Message.Text = item.Message;

            // Success gets the success icon and Error and Critical get the error icon. Any other
            // value, including numbers outside the enum, gets the warning icon.
            var severity = (SystemMessageSeverity)item.Severity;

            switch (severity)
            {
                case SystemMessageSeverity.Success:
                    holder.ValidationType.SetImageResource(Resource.Drawable.success_icon);
                    break;
                case SystemMessageSeverity.Error:
                case SystemMessageSeverity.Critical:
                    holder.ValidationType.SetImageResource(Resource.Drawable.error_icon);
                    break;
                default:
                    holder.ValidationType.SetImageResource(Resource.Drawable.warning_icon);
                    break;
            }

            return view;
        }

        void SetItems(List<PayrollValidationMessage> validationList)
        {
            // OrderByDescending is stable, so messages with equal Severity keep their input order.
            // Severities 1, 3, 2 come out as rows 3, 2, 1.
            this.items = validationList.OrderByDescending(a => a.Severity).ToList<PayrollValidationMessage>();
        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag stores only Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView Message { get; set; }
            public ImageView ValidationType { get; set; }
        }
    }
}
