/*
 * Feeds a swipeable Telerik list of employee absences in which position 0 is a header row and
 * every later position is an absence. Rows are inflated from one layout that holds both a group
 * section and a child section, and binding shows one and hides the other according to position.
 * Swiping a non-header row fills its back view with a single delete icon. Tapping that icon
 * reports the row position to the callback given at construction and then refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using static Android.Views.View;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class DeletableAbsenceDataSourceAdapter : ListViewDataSourceAdapter
    {
        private Activity activity;
        private List<EmployeeAbsence> absenceList;
        /// <summary>
        /// Receives the position of the row whose delete icon was tapped; the adapter does not
        /// remove the entry itself.
        /// </summary>
        private Action<int> DeletableExpense_BackViewClicked;

        /// <summary>
        /// Only the first list in the dictionary is used, and an empty dictionary makes ElementAt
        /// throw. The base class gets a ToList copy while absenceList keeps the dictionary's own
        /// list, so the two are separate list objects.
        /// </summary>
        public DeletableAbsenceDataSourceAdapter(Activity mActivity, Dictionary<int, List<EmployeeAbsence>> deletableDataset, Action<int> deletableExpense_BackViewClicked) : base(deletableDataset.Values.ElementAt(0).ToList())
        {
            activity = mActivity;
            DeletableExpense_BackViewClicked = deletableExpense_BackViewClicked;
            absenceList = deletableDataset.Values.ElementAt(0);
        }

        public override ListViewHolder OnCreateItemViewHolder(ViewGroup parent, int viewType)
        {
            LayoutInflater inflater = LayoutInflater.From(parent.Context);
            View view = inflater.Inflate(Resource.Layout.ListviewItemSwipeableAbsencesList, parent, false);
            return new AbsenceRowViewHolder(view);
        }

        public EmployeeAbsence GetItemByPosition(int position)
        {
            // Indexes the same list the binder reads, so position 0 returns the entry that sits
            // behind the header row.
            return absenceList[position];
        }

        public override void OnBindItemViewHolder(ListViewHolder viewHolder, Java.Lang.Object entity)
        {
            AbsenceRowViewHolder holder = viewHolder as AbsenceRowViewHolder;
            // AdapterPosition, not the entity argument, decides the row's content, and position 0
            // always renders as the header.
            if (viewHolder.AdapterPosition == 0)
            {
                holder.GroupRL.Visibility = ViewStates.Visible;
                holder.ChildRL.Visibility = ViewStates.Gone;
                holder.AbsenceListtxtLeftLable.Text = "Pending";
                // The header counts every entry except itself, so a list of four entries reads "3
                // Receipts".
                holder.AbsenceListtxRightLable.Text = (absenceList.Count - 1).ToString() + " Receipts";
                holder.AbsenceListtxtLeftLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                holder.AbsenceListtxRightLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            }
            else
            {
                // A non-header row is read from absenceList by AdapterPosition, so that list must
                // stay in step with the adapter's data.
                EmployeeAbsence entityObj = absenceList.ElementAt(viewHolder.AdapterPosition);
                holder.GroupRL.Visibility = ViewStates.Gone;
                holder.ChildRL.Visibility = ViewStates.Visible;
                holder.PolicyName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                holder.BottomLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.AbsenceHours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                holder.BottomLabel.Text = entityObj.Date.ToLongDateString();
                holder.PolicyName.Text = DataContext.GetAbsenceDisplay(entityObj.AbsencePolicyId);
                // The hours text is written only when hours are above zero, and cleared otherwise.
                if (entityObj.Hours > 0)
                {
                    // In minutes mode, TimeTools turns the decimal hours into an hours-and-minutes
                    // string; otherwise the number prints in the current culture's format, for
                    // example "7.5 Hours".
                    if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes)
                    {
                        string hoursAndMinutesFromDecimalHours = TimeTools.GetHoursAndMinutesFromDecimalHours(entityObj.Hours);
                        holder.AbsenceHours.Text = hoursAndMinutesFromDecimalHours + " Hours";
                    }
                    else
                    {
                        holder.AbsenceHours.Text = entityObj.Hours.ToString() + " Hours";
                    }
                }
                else
                {
                    holder.AbsenceHours.Text = string.Empty;
                }
            }
        }

        public override void OnBindSwipeContentHolder(ListViewHolder holder, int position)
        {
            // The header row gets no swipe content, so it offers no delete icon.
            if (position != 0)
            {
                RelativeLayout mainView = (RelativeLayout)holder.ItemView;
                
                // The item root must be a RelativeLayout whose second child is the LinearLayout
                // for the back view; any other layout shape makes these casts throw.
                LinearLayout layoutDelete = (LinearLayout)mainView.GetChildAt(1);

                LinearLayout.LayoutParams deleteBtnLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                ImageView deleteButton = new ImageView(mainView.Context);

                deleteBtnLayoutParams.Gravity = GravityFlags.Center;
                // Adds 15 dp of horizontal margin on each side, converted to pixels for this
                // activity.
                deleteBtnLayoutParams.SetMargins(Helper.ConvertDpToPixel(activity, 15f), 0, Helper.ConvertDpToPixel(activity, 15f), 0);
                deleteButton.LayoutParameters = deleteBtnLayoutParams;
                deleteButton.SetImageResource(Resource.Drawable.error);
                // The handler captures position as it was at swipe-bind time, and
                // NotifyDataSetChanged rebinds the rows after the callback has run.
                deleteButton.Click += (sender, args) =>
                {
                    Helper.Debounce(() =>
                    {
                        DeletableExpense_BackViewClicked.Invoke(position);
                        NotifyDataSetChanged();            
                    }, 350);                    
                };
                // Clearing first keeps a single delete icon however many times the row is swiped.
                layoutDelete.RemoveAllViews();
                layoutDelete.AddView(deleteButton);
            }
        }

        public class AbsenceRowViewHolder : ListViewHolder
        {
            public TextView PolicyName { get; set; }
            public TextView BottomLabel { get; set; }
            public TextView AbsenceHours { get; set; }
            public TextView AbsenceListtxtLeftLable { get; set; }
            public TextView AbsenceListtxRightLable { get; set; }
            public RelativeLayout GroupRL { get; set; }
            public RelativeLayout ChildRL { get; set; }
            public AbsenceRowViewHolder(View view) : base(view)
            {
                PolicyName = view.FindViewById<TextView>(Resource.Id.entity_name);
                BottomLabel = view.FindViewById<TextView>(Resource.Id.bottomLabel);
                AbsenceHours = view.FindViewById<TextView>(Resource.Id.Hours);
                AbsenceListtxtLeftLable = view.FindViewById<TextView>(Resource.Id.AbsenceListtxtLeftLabel);
                AbsenceListtxRightLable = view.FindViewById<TextView>(Resource.Id.AbsenceListtxtRightLabel);
                ChildRL = view.FindViewById<RelativeLayout>(Resource.Id.childRL);
                GroupRL = view.FindViewById<RelativeLayout>(Resource.Id.dateLayout);

            }
        }
    }
}
