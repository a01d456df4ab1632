using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using Android.Text;
using Android.Graphics;
using Android.Content;
using System.Collections.Generic;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Shared.Models;
using WebService;
using ZalroTro.Presentation;
using Com.Telerik.Widget.List;
using Android.Graphics.Drawables;
using static Android.Views.View;
using Android.Content.Res;
using Com.Airbnb.Lottie;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Android.DataAdapters
{

    /// <summary>
    /// Draggable list adapter that shows an employee's direct deposits.
    /// </summary>
    public class DirectDepositDraggableListAdapter : Com.Telerik.Widget.List.ListViewAdapter
    {

        /// <summary>
        /// Activity that invokes the adapter.
        /// </summary>
        private Activity activity = null;

        /// <summary>
        /// Index of the dragged/stored cell
        /// </summary>
        public int mMobileCellPosition { get; set; }

        /// <summary>
        /// Direct deposit list
        /// </summary>
        private List<EmployeeDirectDeposit> directDepositList = null;

        /// <summary>
        /// Direct deposit list view
        /// </summary>
        private RadListView directDepositListView = null;

        /// <summary>
        /// Invoked when the hidden view of a cell is clicked
        /// </summary>
        private Action<int> DirectDepositListView_BackViewClicked;

        /// <summary>
        /// DirectDeposit's that changed during drag
        /// </summary>
        private List<EmployeeDirectDeposit> directDepositsToUpdate = new List<EmployeeDirectDeposit>();

        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZalroTro.Mobile.Android.DataAdapters.DirectDepositDraggableListAdapter"/> class
        /// with the specified data.
        /// </summary>
        /// <param name="_activity">Current activity.</param>
        /// <param name="_directDepositListView">List view that shows the direct deposits.</param>
        /// <param name="_directDepositList">List of direct deposits.</param>
        /// <param name="DirectDepositListView_BackViewClicked">Reveal the hidden view</param>
        public DirectDepositDraggableListAdapter(Activity _activity, RadListView _directDepositListView, List<EmployeeDirectDeposit> _directDepositList, Action<int> DirectDepositListView_BackViewClicked) : base(_directDepositList)
        {
            // The list is kept by reference. RemoveView and SwapItems change it in place, so the
            // caller's list changes with them.
            directDepositListView = _directDepositListView;
            activity = _activity;
            directDepositList = _directDepositList;
            this.DirectDepositListView_BackViewClicked = DirectDepositListView_BackViewClicked;
        }

        /// <summary>
        /// Gets the item by position.
        /// </summary>
        /// <returns>The item by position.</returns>
        /// <param name="position">Position.</param>
        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position itself, not the deposit. Use GetItemByPosition to get the
            // deposit object.
            return position;
        }

        /// <summary>
        /// Gets the specified item by it's position from the Direct Deposit's list.
        /// </summary>
        /// <returns>Direct deposit</returns>
        /// <param name="position">Index of the direct deposit in the Direct Deposit's list.</param>
        public EmployeeDirectDeposit GetItemByPosition(int position)
        {
            return directDepositList[position];
        }

        /// <summary>
        /// Retrieve Direct Deposit's Id.
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="position">Element's index.</param>
        public override long GetItemId(int position)
        {
            // Ids are row positions. After a swap or a removal, an id points to whatever deposit
            // now sits at that row, not to a fixed deposit.
            return position;
        }

        /// <summary>
        /// Removes the view.
        /// </summary>
        /// <param name="position">Position.</param>
        public void RemoveView(int position)
        {
            // Throws ArgumentOutOfRangeException when position is outside 0..Count-1. The Sequence
            // values of the remaining deposits are not renumbered, and directDepositsToUpdate is
            // left as it is.
            directDepositList.RemoveAt(position);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Invoked when dragged cell is placed.
        /// </summary>
        public void CellPlaced()
        {
            // Only an EmployeeCompensationAndPay host receives the changed deposits, and only
            // after at least one swap. The pending list is not cleared here, so every later drop
            // sends all deposits swapped so far.
            if (activity is EmployeeCompensationAndPay && directDepositsToUpdate.Any())
            {
                (activity as EmployeeCompensationAndPay).UpdateDirectDepositSequence(directDepositsToUpdate);
            }
        }

        /// <summary>
        /// Swaps items by index.
        /// </summary>
        /// <param name="indexOne">Index one.</param>
        /// <param name="indexTwo">Index two.</param>
        public void SwapItems(int indexOne, int indexTwo)
        {
            // If either index is -1 the swap does nothing. Any other index outside the list
            // throws.
            if (indexOne != -1 && indexTwo != -1)
            {
                // Sequence values swap along with the objects, so each row keeps its Sequence. For
                // example, A(seq 1) at 0 and B(seq 2) at 1 become B(seq 1) at 0 and A(seq 2) at 1.
                int sequence = directDepositList[indexOne].Sequence;

                directDepositList[indexOne].Sequence = directDepositList[indexTwo].Sequence;
                directDepositList[indexTwo].Sequence = sequence;
                EmployeeDirectDeposit emp = directDepositList[indexOne];

                directDepositList[indexOne] = directDepositList[indexTwo];
                directDepositList[indexTwo] = emp;

                directDepositList[indexOne].ModifiedOn = DateTime.Now;
                directDepositList[indexTwo].ModifiedOn = DateTime.Now;

                // After the swap, indexTwo holds the deposit that was at indexOne, so it becomes
                // the dragged cell's position.
                mMobileCellPosition = indexTwo;
                NotifyDataSetChanged();

                // directDepositsToUpdate holds at most one entry per EmployeeDirectDepositID. A
                // deposit already queued is replaced, not added again. So a drag across three rows
                // queues each touched deposit once.
                if (directDepositsToUpdate.Any(x => x.EmployeeDirectDepositID == directDepositList[indexOne].EmployeeDirectDepositID))
                {
                    int index = directDepositsToUpdate.FindIndex(x => x.EmployeeDirectDepositID == directDepositList[indexOne].EmployeeDirectDepositID);
                    directDepositsToUpdate[index] = directDepositList[indexOne];
                }
                else
                {
                    directDepositsToUpdate.Add(directDepositList[indexOne]);
                }

                if (directDepositsToUpdate.Any(x => x.EmployeeDirectDepositID == directDepositList[indexTwo].EmployeeDirectDepositID))
                {
                    var index = directDepositsToUpdate.FindIndex(x => x.EmployeeDirectDepositID == directDepositList[indexTwo].EmployeeDirectDepositID);
                    directDepositsToUpdate[index] = directDepositList[indexTwo];
                }
                else
                {
                    directDepositsToUpdate.Add(directDepositList[indexTwo]);
                }
            }
        }

        /// <summary>
        /// Creates the view holder for a list item.
        /// </summary>
        /// <returns>The view holder.</returns>
        /// <param name="parent">Parent.</param>
        /// <param name="viewType"></param>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = activity.LayoutInflater.Inflate(Resource.Layout.deposit_list_item, null);
            DirectoDepositItemViewHolder viewHolder = new DirectoDepositItemViewHolder(view);
            return viewHolder;
        }

        /// <summary>
        /// Applies data to each of view holders.
        /// </summary>
        /// <param name="viewHolder">View holder.</param>
        /// <param name="position">Index of view holder in the list.</param>
        public override void OnBindListViewHolder(Com.Telerik.Widget.List.ListViewHolder viewHolder, int position)
        {
            DirectoDepositItemViewHolder holder = viewHolder as DirectoDepositItemViewHolder;
            EmployeeDirectDeposit directDeposit = directDepositList[position];
            holder.BankAccountNickname.Text = directDeposit.NickName;
            // Every character except the last four becomes '*', so "123456789" shows as
            // "*****6789". Numbers of four characters or fewer are shown unmasked.
            if (directDeposit.AccountNumber.Length > 4)
            {
                string obfuscatedAcountNumber = new string('*', directDeposit.AccountNumber.Length - 4)
                    + directDeposit.AccountNumber.Substring(directDeposit.AccountNumber.Length - 4);
                holder.BankAccountNumber.Text = obfuscatedAcountNumber;
            }
            else
            {
                holder.BankAccountNumber.Text = directDeposit.AccountNumber;
            }

            // Percentage amounts get two decimals and a trailing "%" (12.5 gives "12.50%"). Any
            // other type gets a leading "$" ("$1,250.00"). N2 uses the current culture's
            // separators.
            if (directDeposit.CalculationType == (int)Enums.DDCalculationType.Percent)
            {
                holder.Percentage.Text = directDeposit.Amount.ToString("N2") + "%";
            }
            else
            {
                holder.Percentage.Text = "$" + directDeposit.Amount.ToString("N2");
            }

            // The first row hides its badge. Invisible still keeps the badge's space, so rows stay
            // aligned. Other rows show a 1-based number, so position 1 shows "2".
            if (position == 0)
            {
                holder.NumberIconView_TextView.Visibility = ViewStates.Invisible;
            }
            else
            {
                holder.NumberIconView_TextView.Visibility = ViewStates.Visible;
                holder.NumberIconView_TextView.Text = (position + 1).ToString();
            }

            // The edit button is wired only when the role rights allow "Edit" on
            // "ISelfServiceCompensation". Otherwise it is removed from the layout.
            if (Helper.IsAuthorizedWithAction("ISelfServiceCompensation", "Edit", GlobalContext.PresentationManager.RoleRights))
            {
                holder.EditButtonView.Click += (sender, e) =>
                {
                    // Taps go through Helper.Debounce with a 350 ms window.
                    Helper.Debounce(() =>
                    {
                        Intent intent = new Intent();
                        intent.SetClass(activity, typeof(EmployeeDirectDepositDetail));
                        intent.PutExtra("EmployeeDirectDepositView", (int)ViewHandler.View);
                        // The deposit travels as a JSON string, so EmployeeDirectDepositDetail has
                        // to read it back as an EmployeeDirectDeposit.
                        intent.PutExtra("EmployeeDirectDeposit", JsonConvert.SerializeObject(directDeposit));
                        activity.StartActivity(intent);
                    }, delayInMilliseconds: 350);
                };
            }
            else
            {
                holder.EditButtonView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Applies data to each of view holders.
        /// </summary>
        /// <param name="holder">View holder.</param>
        /// <param name="position">Index of view holder in the list.</param>
        public override void OnBindSwipeContentHolder(ListViewHolder holder, int position)
        {
            // Back View
            RelativeLayout contentRoot = (RelativeLayout)holder.ItemView;
            // Child 1 of the swipe root must be a LinearLayout, or the cast throws. Its old views
            // are cleared before the trash icon is added, so rebinding a recycled holder leaves
            // exactly one icon.
            LinearLayout layoutCommand = (LinearLayout)contentRoot.GetChildAt(1);
            var rootLayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            ImageView imgViewCommand = new ImageView(contentRoot.Context);
            rootLayoutParams.Gravity = GravityFlags.Center;
            // 15 dp is converted to pixels so the margin looks the same at every screen density.
            rootLayoutParams.RightMargin = Helper.ConvertDpToPixel(activity, 15);
            imgViewCommand.LayoutParameters = rootLayoutParams;
            imgViewCommand.SetImageResource(Resource.Drawable.trash_red);
            imgViewCommand.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                    {
                        // Passes the position captured when this row was bound.
                        DirectDepositListView_BackViewClicked.Invoke(position);
                    }
                    , delayInMilliseconds: 350);
            };

            layoutCommand.RemoveAllViews();
            layoutCommand.AddView(imgViewCommand);
        }

        /// <summary>
        /// Custom implementation of the ViewHolder Class
        /// </summary>
        public class DirectoDepositItemViewHolder : Com.Telerik.Widget.List.ListViewHolder
        {
            public TextView BankAccountNickname { get; set; }
            public TextView BankAccountNumber { get; set; }
            public RelativeLayout EditButtonView { get; set; }
            public TextView Percentage { get; set; }
            public TextView NumberIconView_TextView { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="T:ZalroTro.Mobile.Android.DataAdapters.DirectDepositDraggableListAdapter.DirectoDepositItemViewHolder"/> class.
            /// </summary>
            /// <param name="view">View.</param>
            public DirectoDepositItemViewHolder(View view) : base(view)
            {
                BankAccountNickname = view.FindViewById<TextView>(Resource.Id.account_nickname);
                BankAccountNumber = view.FindViewById<TextView>(Resource.Id.account_number);
                Percentage = view.FindViewById<TextView>(Resource.Id.account_percentage);
                EditButtonView = view.FindViewById<RelativeLayout>(Resource.Id.edit_item);
                NumberIconView_TextView = view.FindViewById<TextView>(Resource.Id.number_icon_text_view);
            }

        }

    }

}
