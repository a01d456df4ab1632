/*
 * Shows employee expenses from the first value of a dictionary in a Telerik list, with position 0
 * drawn as a "Pending" header and every later position as an expense row. ExpenseRowViewHolder
 * looks up both the header and row layouts once, and OnBindItemViewHolder shows one and hides the
 * other by adapter position. Each non-header row's swipe area gets a delete image; its debounced
 * click passes the row position to the callback given to the constructor and then redraws the
 * list. Refresh replaces the list and refills the base items so row count and binding follow the
 * same data.
 */
using System;
using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using Com.Telerik.Widget.List;
using Com.Telerik.Widget.Data;
using System.Collections.Generic;
using System.Linq;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.Logging;
using Android.OS;
using LinearLayout = Android.Widget.LinearLayout;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Class to describe deletable expense data source adapter
    /// </summary>
    public class DeletableExpensesDataSourceAdapter : ListViewDataSourceAdapter
    {
        #region FIELDS

        /// <summary>
        /// Entity to hold the records
        /// </summary>
        private List<EmployeeExpense> expenseList;

        /// <summary>
        /// Activity object
        /// </summary>
        private Activity activity;

        /// <summary>
        /// Deletable view back click event
        /// </summary>
        private Action<int> DeletableExpense_BackViewClicked;

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// Method to instantiate the DeletableExpensesDataSourceAdapter class
        /// </summary>
        /// <param name="mActivity">
        /// Incoming activity object
        /// </param>
        /// <param name="deletableDataset">
        /// Incoming deletable data source object
        /// </param>
        /// <param name="deletableExpense_BackViewClicked"> 
        /// Deletable view back click event
        /// </param>
        public DeletableExpensesDataSourceAdapter(Activity mActivity, Dictionary<string, List<EmployeeExpense>> deletableDataset, Action<int> deletableExpense_BackViewClicked)
            : base(deletableDataset.Values.ElementAt(0).ToList())
        {
            this.activity = mActivity;
            // The base received a ToList copy, while this field keeps the dictionary's own list,
            // so changes to that list reach bound rows but not the base's item count until Refresh
            // runs. A dictionary with no values makes ElementAt(0) throw here and in the base
            // call.
            expenseList = deletableDataset.Values.ElementAt(0);
            this.DeletableExpense_BackViewClicked = deletableExpense_BackViewClicked;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            LayoutInflater layoutInflater = LayoutInflater.From(parent.Context);
            // attachToRoot is false because the list attaches the row view itself; parent is
            // passed only so the layout's root parameters are resolved.
            View expenseRowView = layoutInflater.Inflate(Resource.Layout.ExpenseListRow, parent, false);
            return new ExpenseRowViewHolder(expenseRowView);
        }

        public EmployeeExpense GetItemByPosition(int position)
        {
            // Positions map straight onto expenseList, where index 0 is the entry behind the
            // header row, so real expenses start at 1; a position past the end throws.
            return expenseList[position];
        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            // The row is read from expenseList by AdapterPosition instead of from the entity
            // argument, which is why this list and the base items must stay in step.
            EmployeeExpense employeeExpense = expenseList.ElementAt(viewHolder.AdapterPosition);
            ExpenseRowViewHolder holder = viewHolder as ExpenseRowViewHolder;
            if (viewHolder.AdapterPosition == 0)
            {
                // Both layouts get an explicit visibility on every bind because holders are
                // reused, and a recycled row would otherwise keep whichever layout it showed
                // before.
                holder.GroupRL.Visibility = ViewStates.Visible;
                holder.ChildRL.Visibility = ViewStates.Gone;
                holder.AbsenceListtxtLeftLable.Text = "Pending";
                // The first list entry fills the header slot, so it is left out of the count: a
                // list of 4 entries shows "3 Receipts".
                holder.AbsenceListtxRightLable.Text = (expenseList.Count - 1) + " Receipts";
                holder.AbsenceListtxtLeftLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                holder.AbsenceListtxRightLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

            }
            else
            {
                holder.GroupRL.Visibility = ViewStates.Gone;
                holder.ChildRL.Visibility = ViewStates.Visible;
                holder.DateText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.ExpenseDisplayText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.AmountText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.QuantityText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);


                // Rows with an attachment show the receipt drawable at 35dp; rows without one
                // clear the background and shrink to 25dp. Both branches set size and background
                // so a recycled view does not carry over the other state.
                if (employeeExpense.AttachmentID.HasValue){
                    holder.ExpenseImage.SetBackgroundResource(Resource.Drawable.receipt);
                    var imageWidths = Helper.ConvertDpToPixel(activity, 35);
                    var imageHeights = Helper.ConvertDpToPixel(activity, 35);
                    var imageParams = holder.ExpenseImage.LayoutParameters;
                    imageParams.Width = imageWidths;
                    imageParams.Height = imageHeights;
                    holder.ExpenseImage.LayoutParameters = imageParams;
                } else{
                    holder.ExpenseImage.SetBackgroundResource(0);
                    var imageWidths = Helper.ConvertDpToPixel(activity, 25);
                    var imageHeights = Helper.ConvertDpToPixel(activity, 25);
                    var imageParams = holder.ExpenseImage.LayoutParameters;
                    imageParams.Width = imageWidths;
                    imageParams.Height = imageHeights;
                    holder.ExpenseImage.LayoutParameters = imageParams;
                }
                

                // With "yyy" a four-digit year is printed in full.
                holder.DateText.Text = employeeExpense.Date.ToString("dddd, MMM dd, yyy");

                holder.ExpenseDisplayText.Text = DataContext.GetExpenseDisplay(employeeExpense.ExpenseTypeId);

                if (employeeExpense.Amount != null)
                {
                    // N2 adds group separators and two decimals in the current culture, so 1234.5
                    // becomes "$1,234.50" under a US-style culture; a null amount shows "$0".
                    holder.AmountText.Text = "$" + employeeExpense.Amount.Value.ToString("N2");
                }
                else
                {
                    holder.AmountText.Text = "$0";
                }

                // A null, zero or negative quantity hides the line. For example, quantity 3 with
                // rate 12.5 gives "QTY: 3 / 12.5", and quantity 3 with no positive rate gives
                // "QTY: 3".
                if (employeeExpense.Quantity != null && employeeExpense.Quantity > 0)
                {
                    var quantityString = "QTY: " + employeeExpense.Quantity;
                    if (employeeExpense.Rate != null && employeeExpense.Rate > 0)
                    {
                        quantityString = quantityString + " / " + employeeExpense.Rate;
                    }

                    holder.QuantityText.Text = quantityString;
                    holder.QuantityText.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.QuantityText.Visibility = ViewStates.Gone;
                }
            }
        }

        public override void OnBindSwipeContentHolder(ListViewHolder holder, int position)
        {
            // The header row gets no delete button in its swipe area.
            if (position != 0)
            {
                RelativeLayout rowLayout = (RelativeLayout)holder.ItemView;
                // Child index 1 of the row's RelativeLayout is taken to be the LinearLayout that
                // holds the swipe content; any other layout makes this cast throw.
                LinearLayout linearLayout = (LinearLayout)rowLayout.GetChildAt(1);
                var viewParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                ImageView btnBack = new ImageView(rowLayout.Context)
                {
                    LayoutParameters = viewParams
                };
                viewParams.Gravity = GravityFlags.Center;
                viewParams.RightMargin = Helper.ConvertDpToPixel(activity, 15);
                btnBack.SetImageResource(Resource.Drawable.ExpenseListDelete);
                // A new handler is attached to a new image on every bind, and it keeps the
                // position from that bind.
                btnBack.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                     {
                         DeletableExpense_BackViewClicked(position);
                         // The list redraws only after the callback has run, so whatever the
                         // callback changed is shown.
                         this.NotifyDataSetChanged();
                     });
                };


                // Clearing the container first means a rebind replaces the delete image instead of
                // adding another one beside it.
                linearLayout.RemoveAllViews();
                linearLayout.AddView(btnBack);
            }
        }

        public void Refresh(Dictionary<string, List<EmployeeExpense>> deletableDataset)
        {
            // expenseList is replaced and the base's rows are refilled from it, so the row count
            // follows the new list. As in the constructor, the first dictionary value is used.
            expenseList = deletableDataset.Values.ElementAt(0);
            Items.Clear();
            foreach (var expense in expenseList) Items.Add(expense);
            NotifyDataSetChanged();
        }

        #endregion METHODS

        #region VIEWHOLDER

        public class ExpenseRowViewHolder : ListViewHolder
        {
            public TextView AmountText { get; set; }

            public TextView DateText { get; set; }

            public TextView ExpenseDisplayText { get; set; }

            public TextView QuantityText { get; set; }

            public ImageView ExpenseImage { get; set; }

            public TextView AbsenceListtxtLeftLable { get; set; }

            public TextView AbsenceListtxRightLable { get; set; }

            public RelativeLayout GroupRL { get; set; }

            public RelativeLayout ChildRL { get; set; }

            /// <summary>
            /// The views are looked up once here, so each bind reuses these references instead of
            /// searching the row again.
            /// </summary>
            public ExpenseRowViewHolder(View view) : base(view)
            {
                DateText = view.FindViewById<TextView>(Resource.Id.daysTV);
                ExpenseDisplayText = view.FindViewById<TextView>(Resource.Id.GroupNameText);
                AmountText = view.FindViewById<TextView>(Resource.Id.amountText);
                QuantityText = view.FindViewById<TextView>(Resource.Id.quantityText);
                ExpenseImage = view.FindViewById<ImageView>(Resource.Id.AbsenceListimg);
                AbsenceListtxtLeftLable = view.FindViewById<TextView>(Resource.Id.AbsenceListtxtLeftLable);
                AbsenceListtxRightLable = view.FindViewById<TextView>(Resource.Id.AbsenceListtxRightLable);
                ChildRL = view.FindViewById<RelativeLayout>(Resource.Id.ChildRL);
                GroupRL = view.FindViewById<RelativeLayout>(Resource.Id.GroupRL);
            }
        }

        #endregion VIEWHOLDER
    }
}
