/*
 * Shows the pay-entry detail rows of one section and writes edits typed into the hours and amount
 * fields back onto the PayEntryDetail objects. Rows are sorted by DisplaySequence whenever the
 * list is built or refilled. Each row view keeps a ViewHolder in its Tag. On every bind, the
 * holder's Item is updated, and the previous text-change handlers are detached before new ones
 * bound to the current item are attached. The remove button reports the holder's current RecordID
 * and record type to the removeDetail callback, and display text comes from DataContext lookups.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Text;
using Android.Content;
using Android.Graphics;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using System.Collections.Generic;
using ZalroTro.Mobile.Shared.DataAccess;
using System.Linq;
using ZalroTro.Mobile.Android.Tools;
using SQLite;

namespace ZalroTro.Mobile.Android
{
    public class PayEntryDetailItemAdapter : BaseAdapter<PayEntryDetail>
    {
        Action<int, CheckDetailRecordType> _removeDetail;
        Dictionary<int, bool> _selected = new Dictionary<int, bool>();

        /// <summary>
        /// Caches the child views and per-row state of one inflated row. It derives from
        /// Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        class ViewHolder : Java.Lang.Object
        {
            public TextView Description { get; set; }
            public TextView Rate { get; set; }
            public TextView Hours { get; set; }
            public TextView Amount { get; set; }
            public ImageView RemoveButton { get; set; }
            public ImageView HourImage { get; set; }
            public EmployeeDirectory Employee { get; set; }
            public PayEntryDetail Item { get; set; }
            /// <summary>
            /// The handler instances are kept so the exact same delegates can be removed on the
            /// next bind. A new lambda would not unsubscribe the old one.
            /// </summary>
            public EventHandler<TextChangedEventArgs> HoursChanged { get; set; }
            public EventHandler<TextChangedEventArgs> AmountChanged { get; set; }
        }

        Activity _context;
        List<PayEntryDetail> _items;

        /// <summary>
        /// The caller's list is copied in DisplaySequence order, and the caller's list itself is
        /// not reordered.
        /// </summary>
        public PayEntryDetailItemAdapter(Activity context, List<PayEntryDetail> items, Action<int, CheckDetailRecordType> removeDetail, bool isSupervisor = false)
            : base()
        {
            _context = context;
            _items = new List<PayEntryDetail>();
            _items.AddRange(items.OrderBy(a => a.DisplaySequence));
            _removeDetail = removeDetail;
        }

        public override int Count
        {
            get { return _items.Count;  }
        }

        public override PayEntryDetail this[int position]  
        {
            get { return _items[position]; }
        }

        public void ClearList()
        {
            _items.Clear();
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Opens a connection for this query and disposes it afterwards. The result is null when no
        /// employee matches, and GetView then leaves the rate as set from the item.
        /// </summary>
        private EmployeeDirectory GetEmployeeByEmployeeID(int employeeID)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                return conn.Table<EmployeeDirectory>().Where(a => a.EmployeeID == employeeID).FirstOrDefault();
            }
        }


        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            PayEntryDetail item = _items[position];
            ViewHolder holder = null;

            // The lambda captures convertView, so a view inflated inside it is what the method
            // returns, provided the delegate has run by the time of the return.
            Helper.ActionWrapper(_context, () =>
                {
                    // The pay entry is fetched on every bind. It supplies the employee ID and the
                    // base rate.
                    var pay = DataContext.GetPayEntryByPayEntry(item.PayEntryID);

                    if (convertView == null)
                    {
                        convertView = _context.LayoutInflater.Inflate(Resource.Layout.PayDetailItemCell, null);
                        holder = new ViewHolder();
                        holder.Description = convertView.FindViewById<TextView>(Resource.Id.txtDetailDescription);
                        holder.Rate = convertView.FindViewById<TextView>(Resource.Id.txtDetailRate);
                        holder.Hours = convertView.FindViewById<TextView>(Resource.Id.txtDetailHours);
                        holder.Amount = convertView.FindViewById<TextView>(Resource.Id.txtDetailAmount);
                        holder.RemoveButton = convertView.FindViewById<ImageView>(Resource.Id.btnDetailRemove);
                        holder.HourImage = convertView.FindViewById<ImageView>(Resource.Id.imgPayEntryDetailHour);


                        holder.Description.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                        holder.Rate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                        holder.Hours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                        holder.Amount.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);


                        // The employee is looked up only when a view is inflated, and a recycled
                        // view keeps the one it already holds.
                        holder.Employee = GetEmployeeByEmployeeID(pay.EmployeeID);

                        CheckDetailRecordType type = CheckDetailRecordType.Earning;
                        if (item.PayEntryDetailRecordType == (int)CheckDetailRecordType.Deduction)
                        {
                            type = CheckDetailRecordType.Deduction;
                        }
                        else
                        {
                            // Single-line mode is set only at inflation, based on the item the
                            // view first shows.
                            holder.Description.SetSingleLine(true);
                        }

                        // The item is read from the holder at click time, so a recycled row
                        // removes the record it currently shows. Any record type other than
                        // Deduction is reported as Earning.
                        holder.RemoveButton.Click += (a, b) =>
                        {
                            Helper.Debounce(() =>
                            {
                                var current = holder.Item;
                                _removeDetail(current.RecordID, current.PayEntryDetailRecordType == (int)CheckDetailRecordType.Deduction ? CheckDetailRecordType.Deduction : CheckDetailRecordType.Earning);
                            }, 350);
                        };


                        convertView.Tag = holder;
                    }
                    else
                    {
                        holder = (PayEntryDetailItemAdapter.ViewHolder)convertView.Tag;
                    }

                    holder.Item = item;

                    // The old handlers are detached before the Text assignments below. Otherwise,
                    // setting the text would fire them, writing into the previously bound item and
                    // flagging it as edited.
                    if (holder.HoursChanged != null)
                    {
                        holder.Hours.TextChanged -= holder.HoursChanged;
                    }

                    if (holder.AmountChanged != null)
                    {
                        holder.Amount.TextChanged -= holder.AmountChanged;
                    }

                    if (item.PayEntryDetailRecordType == (int)CheckDetailRecordType.Earning)
                    {
                        holder.Description.Text = DataContext.GetLookupEntityDisplay(Presentation.Mobile.Enums.LookupType.CodeEntry, item.CodeID);
                        // Null or zero hours show as empty, and other values get four decimals,
                        // for example 8 shows as 8.0000 in a culture using those separators.
                        holder.Hours.Text = item.Hours == null || item.Hours.Value == decimal.Zero ? "" : item.Hours.Value.ToString("N4");
                        holder.Hours.Visibility = ViewStates.Visible;
                        holder.HourImage.Visibility = ViewStates.Visible;
                        // A missing base rate falls back to zero.
                        var rate = pay.BaseRate.HasValue ? pay.BaseRate.Value : decimal.Zero;
                        // The item's own rate is shown as currency only when it is non-zero. When
                        // an employee record exists, it is overwritten below by the base rate with
                        // a suffix.
                        if(item.Rate.HasValue && item.Rate.Value != decimal.Zero)
                        {
                            holder.Rate.Text = item.Rate.Value.ToString("C");
                        }

                        if (holder.Employee != null)
                        {
                            if (holder.Employee.PayType.Equals("Hourly"))
                            {
                                // For example, a base rate of 15 under a US dollar culture shows
                                // as $15.00/hr. Any other PayType text is appended after a slash
                                // instead.
                                holder.Rate.Text = rate.ToString("C") + "/hr";
                            }
                            else
                            {
                                holder.Rate.Text = rate.ToString("C") + "/" + holder.Employee.PayType;
                            }
                        }
                    }
                    else
                    {
                        holder.Description.Text = DataContext.GetLookupEntityDisplay(Presentation.Mobile.Enums.LookupType.DeductionCode, item.CodeID);
                        // Invisible, rather than Gone, keeps the hour columns' space, so deduction
                        // rows stay aligned with earning rows.
                        holder.HourImage.Visibility = ViewStates.Invisible;
                        holder.Hours.Visibility = ViewStates.Invisible;

                        holder.Rate.Text = "";
                    }
                    // A zero amount shows as empty, and other amounts get two decimals, for
                    // example 12.5 shows as 12.50.
                    if (item.Amount != Decimal.Zero)
                    {
                        holder.Amount.Text = item.Amount.ToString("N2");
                    }
                    else
                    {
                        holder.Amount.Text = "";
                    }

                    // Empty text stores zero. Text that Convert.ToDecimal cannot parse throws, and
                    // the exception is logged, leaving Hours unchanged. Items flagged IsAdd are
                    // not also flagged IsEdit.
                    holder.HoursChanged = (a, b) =>
                    {
                        try
                        {
                            item.Hours = Convert.ToDecimal(string.IsNullOrEmpty(holder.Hours.Text) ? Decimal.Zero : Convert.ToDecimal(holder.Hours.Text));
                            if(!item.IsAdd)
                            {
                                item.IsEdit = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            DataContext.SaveException("PayEntryDetailItemAdapter.TextChanged", ex);
                        }
                    };
                    // The handler is attached only after the text was set above, so binding a row
                    // does not mark its item as edited.
                    holder.Hours.TextChanged += holder.HoursChanged;

                    holder.AmountChanged = (a, b) =>
                    {
                        try
                        {
                            // Empty text stores zero, and unparsable text is logged with the
                            // Amount left as it was.
                            item.Amount = string.IsNullOrEmpty(holder.Amount.Text) ? Decimal.Zero : Convert.ToDecimal(holder.Amount.Text);
                            if (!item.IsAdd)
                            {
                                item.IsEdit = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            DataContext.SaveException("PayEntryDetailItemAdapter.TextChanged", ex);
                        }
                    };
                    holder.Amount.TextChanged += holder.AmountChanged;
                });
            return convertView;
        }

        /// <summary>
        /// The current rows are replaced by the new values in DisplaySequence order, and the list
        /// is notified so visible rows rebind.
        /// </summary>
        public void RefillList(List<PayEntryDetail> values)
        {
            _items.Clear();
            _items.AddRange(values.OrderBy(a => a.DisplaySequence));
            NotifyDataSetChanged();
        }

    }
}
