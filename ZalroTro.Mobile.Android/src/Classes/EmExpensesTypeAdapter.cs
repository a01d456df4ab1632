/*
 * Renders one group of employee expenses as list rows, sorted newest date first. GetView builds a
 * row once per position, filling date, expense type label, amount and an optional quantity and
 * rate line. It sizes the icon by whether the expense has an attachment, then stores the row in a
 * per-position cache. Later calls for that position return the cached row without binding it
 * again, so rows show the data as it was when first drawn. GetSelected reports keys from a
 * selection map kept alongside the rows.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using System.Linq;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Android.Classes
{
    public class EmExpensesTypeAdapter : BaseAdapter<EmployeeExpense>
    {
        private List<EmployeeExpense> ExpenseList;
        Activity activity;
        /// <summary>
        /// Maps row positions to a selected flag; only entries set to true count as selected.
        /// </summary>
        Dictionary<int, bool> _selected;
        /// <summary>
        /// Row views cached by position; once a position is present here, GetView returns that view
        /// unchanged.
        /// </summary>
        Dictionary<int, View> views;

        bool isSupervisor;

        /// <summary>
        /// Kept in the row view's Tag so a reused row skips the FindViewById lookups.
        /// </summary>
        private class ExpenseRowViewHolder : Java.Lang.Object
        {
            public TextView AmountText { get; set; }

            public TextView DateText { get; set; }

            public TextView ExpenseDisplayText { get; set; }

            public TextView QuantityText { get; set; }

            public ImageView ExpenseImage { get; set; }
        }

        public EmExpensesTypeAdapter(Activity context, List<EmployeeExpense> _itemsList, bool _isSupervisor = false)
        {
            isSupervisor = _isSupervisor;

            _selected = new Dictionary<int, bool>();
            activity = context;

            this.ExpenseList = new List<EmployeeExpense>();
            // Copies and sorts by Date descending, so positions used here and by the list adapter
            // refer to the sorted order, not the caller's list.
            this.ExpenseList.AddRange(_itemsList.OrderByDescending(a => a.Date));
            
            views = new Dictionary<int, View>();
        }

        public override int Count
        {
            get
            {
                return this.ExpenseList.Count;
            }
        }

        public override EmployeeExpense this[int position]
        {
            get { return this.ExpenseList[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public int[] GetSelected()
        {
            return this._selected.Where(a => a.Value).Select(b => b.Key).ToArray();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Only positions not yet cached are inflated or bound.
            if (!views.ContainsKey(position))
            {
                ExpenseRowViewHolder viewHolder = null;

                // A recycled view that is already cached for another position is ignored, since
                // binding it here would also change that position's cached row.
                var view = convertView != null && views.ContainsValue(convertView) ? null : convertView;
                if (view != null)
                {
                    viewHolder = view.Tag as ExpenseRowViewHolder;
                }

                // With no usable holder, a fresh row is inflated and its text views are given the
                // Cera font.
                if (viewHolder == null)
                {
                    viewHolder = new ExpenseRowViewHolder();

                    view = activity.LayoutInflater.Inflate(Resource.Layout.row_em_expense, null);
                    viewHolder.DateText = view.FindViewById<TextView>(Resource.Id.cellDateTextView);
                    viewHolder.ExpenseDisplayText = view.FindViewById<TextView>(Resource.Id.cellExpenseTextView);
                    viewHolder.AmountText = view.FindViewById<TextView>(Resource.Id.cellExpenseAmount);
                    viewHolder.QuantityText = view.FindViewById<TextView>(Resource.Id.cellQuantityRateTextView);
                    viewHolder.ExpenseImage = view.FindViewById<ImageView>(Resource.Id.expenseImage);

                    viewHolder.DateText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    viewHolder.ExpenseDisplayText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    viewHolder.AmountText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                    viewHolder.QuantityText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                    view.Tag = viewHolder;
                }

                var emExpense = ExpenseList[position];

                // Expenses with an attachment get a badge background and a 35dp icon; others get a
                // 25dp icon, both converted to pixels for the device density.
                if (emExpense.AttachmentID != null)
                {
                    viewHolder.ExpenseImage.SetBackgroundResource(Resource.Drawable.badge_circle_primary);

                    int width = Helper.ConvertDpToPixel(activity, 35);
                    int height = Helper.ConvertDpToPixel(activity, 35);
                    var imageParams = viewHolder.ExpenseImage.LayoutParameters;
                    imageParams.Width = width;
                    imageParams.Height = height;

                    viewHolder.ExpenseImage.LayoutParameters = imageParams;
                }
                else
                {
                    int width = Helper.ConvertDpToPixel(activity, 25);
                    int height = Helper.ConvertDpToPixel(activity, 25);
                    var imageParams = viewHolder.ExpenseImage.LayoutParameters;
                    imageParams.Width = width;
                    imageParams.Height = height;

                    viewHolder.ExpenseImage.LayoutParameters = imageParams;
                }

                // The pattern gives the full weekday name, the short month name, a two-digit day
                // and the year.
                viewHolder.DateText.Text = emExpense.Date.ToString("dddd, MMM dd, yyy");
                viewHolder.ExpenseDisplayText.Text = DataContext.GetExpenseDisplay(emExpense.ExpenseTypeId);
                // N2 uses the current culture, e.g. 1234.5 becomes $1,234.50 under en-US; a
                // missing amount shows $0.
                if (emExpense.Amount != null)
                {
                    viewHolder.AmountText.Text = "$" + emExpense.Amount.Value.ToString("N2");
                }
                else
                {
                    viewHolder.AmountText.Text = "$0";
                }

                // The quantity line appears only for a positive quantity: quantity 3 with rate
                // 12.5 shows QTY: 3 / 12.5, and a missing or non-positive rate leaves just QTY: 3.
                if (emExpense.Quantity != null && emExpense.Quantity > 0)
                {
                    string quantityrate = "QTY: " + emExpense.Quantity;

                    if (emExpense.Rate != null && emExpense.Rate > 0)
                    {
                        quantityrate += " / " + emExpense.Rate;
                    }

                    viewHolder.QuantityText.Text = quantityrate;
                    viewHolder.QuantityText.Visibility = ViewStates.Visible;
                }
                else
                {
                    viewHolder.QuantityText.Visibility = ViewStates.Gone;
                }

                this.views[position] = view;
            }

            return this.views[position];
        }
    }
}
