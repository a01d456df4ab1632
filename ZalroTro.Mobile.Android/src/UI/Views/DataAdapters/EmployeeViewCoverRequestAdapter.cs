/*
 * Fills a RecyclerView with the employees asked to cover one shift. Each row shows the employee's
 * name, a round avatar or generated initials, a status icon and a delete button. OnBindViewHolder
 * matches each cover request to an EmployeeAvatar by EmployeeID and stores the request's details
 * on the holder. A delete tap asks for confirmation, shows a progress dialog and calls
 * RemoveEmployeeFromCoverRequest. That method makes the server call from a thread-pool thread,
 * then goes back to the UI thread, removes the entries from the request list in place and redraws
 * the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    /// <summary>
    /// Rows come from the request list given to the constructor, and the adapter keeps a reference
    /// to that list, so entries removed after a successful delete also disappear from the caller's
    /// list.
    /// </summary>
    public class EmployeeViewCoverRequestAdapter : RecyclerView.Adapter
    {
        private Activity _activity;
        private List<TimeClockScheduleCoverRequest> _employeesRequestedForCoverList;
        private List<EmployeeAvatar> _employees;
        private ScheduleRequestPopup _scheduleRequestDetailsPopup;

        private string _scheduleColor;
        private string _startTime;
        private string _endTime;
        private string _date;
        private string _totalHours;

        /// <summary>
        /// Holds the dialog created by the most recent delete click; the success and failure
        /// callbacks of RemoveEmployeeFromCoverRequest read this field when they run, not when the
        /// click happened.
        /// </summary>
        CustomProgressDialog _progressDialog;

        /// <summary>
        /// Side length in pixels of the initials circle: 26 dp doubled to 52 dp and converted once
        /// in the constructor.
        /// </summary>
        private int _heightAndWidthRL;

        public EmployeeViewCoverRequestAdapter(Activity activity, List<TimeClockScheduleCoverRequest> employeesRequestedForCoverList, string color, string startTime, string endTime, string date, string totalHours, List<EmployeeAvatar> employees)
        {
            _activity = activity;
            _employeesRequestedForCoverList = employeesRequestedForCoverList;
            _scheduleColor = color;
            _startTime = startTime;
            _endTime = endTime;
            _date = date;
            _totalHours = totalHours;
            _employees = employees;
            _heightAndWidthRL = Helper.ConvertDpToPixel(_activity, (float)(26.0 * 2));
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with a null parent, so root layout attributes that need a parent are not
            // applied to the row.
            View itemView = _activity.LayoutInflater.Inflate(Resource.Layout.item_ScheduleViewRequestEmployee, null);
            return new EmployeeViewCoverRequestAdapterViewHolder(itemView) { };
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var employeeRequestedForCover = _employeesRequestedForCoverList[position];
            // First() throws if no avatar has the request's EmployeeID, so the employees list must
            // contain everyone in the request list.
            var employee = _employees.Where(x => x.EmployeeID == employeeRequestedForCover.EmployeeID).First();

            var holder = viewHolder as EmployeeViewCoverRequestAdapterViewHolder;

            holder.EmployeeName.Text = employee?.FirstName + " " + employee?.LastName;
            
            // Rows are recycled, so an initials view added by an earlier bind is taken out before
            // this row chooses between avatar and initials.
            if (holder.InitialsRL != null)
            {
                holder.EmployeeImageFL.RemoveView(holder.InitialsRL);
                holder.InitialsRL = null;
            }

            var avatar = employee.Avatar;
            if (avatar != null)
            {
                // The avatar bytes are decoded to a bitmap and wrapped in a circular drawable that
                // is stretched to fill the image view.
                var bm = BitmapFactory.DecodeByteArray(avatar, 0, avatar.Length);
                var drawable = RoundedBitmapDrawableFactory.Create(_activity.Resources, bm);
                drawable.Circular = true;

                holder.EmployeeIV.SetImageDrawable(drawable);
                holder.EmployeeIV.SetScaleType(ImageView.ScaleType.FitXy);
            }
            else
            {
                // Clearing the image keeps a recycled row from showing the previous employee's
                // photo under the initials.
                holder.EmployeeIV.SetImageDrawable(null);
                var layoutParams = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                layoutParams.AddRule(LayoutRules.CenterInParent);
                var relativeLayout = new RelativeLayout(_activity)
                {
                    LayoutParameters = layoutParams
                };

                // Only the names are copied into an EmployeeDirectory, the type
                // UITools.SetEmployeeInitials takes to draw the initials into the centred layout.
                var employeeName = new EmployeeDirectory()
                {
                    FirstName = employee.FirstName,
                    LastName = employee.LastName
                };

                UITools.SetEmployeeInitials(_activity, employeeName, relativeLayout);

                // The initials view is remembered on the holder so the next bind removes it.
                holder.EmployeeImageFL.AddView(relativeLayout);
                holder.InitialsRL = relativeLayout;
            }

            // Date and time of the request, joined by a tab; the time part is upper-cased, so a
            // 14:05 timestamp ends in 2:05 PM.
            holder.RequestDate = employeeRequestedForCover.RequestTimeStamp.ToString("dddd, MMMM dd, yyyy") + "\t" + employeeRequestedForCover.RequestTimeStamp.ToString("h:mm tt").ToUpper();
            holder.Note = employeeRequestedForCover.Notes;
            holder.TotalHours = _totalHours;
            // The delete handler reads coverID only when tapped, so it always matches the request
            // bound to the row at that moment.
            holder.coverID = employeeRequestedForCover.TimeClockScheduleCoverRequestID;

            // The status icon's layout params are changed in place and then reassigned so that the
            // new size takes effect.
            var statusIVParamaters = holder.StatusIV.LayoutParameters;
            var heightAndWidth = Helper.ConvertDpToPixel(_activity, 10);

            // Statuses 0 and 1 show the clock icon and leave its size as it is; 2 shows the
            // accepted icon at 14 dp wide by 10 dp high; 3 and 4 show the cancelled icon at 10 by
            // 10 dp. Any other value changes nothing.
            switch (employeeRequestedForCover.Status)
            {
                case 0:
                    holder.StatusIV.SetImageResource(Resource.Drawable.SCH_Clock_icon);
                    break;
                case 1:
                    holder.StatusIV.SetImageResource(Resource.Drawable.SCH_Clock_icon);
                    break;
                case 2:
                    statusIVParamaters.Height = heightAndWidth;
                    statusIVParamaters.Width = Helper.ConvertDpToPixel(_activity, 14);
                    holder.StatusIV.LayoutParameters = statusIVParamaters;
                    holder.StatusIV.SetImageResource(Resource.Drawable.SCH_Accepted_icon_2x);
                    break;
                case 3:
                    statusIVParamaters.Height = heightAndWidth;
                    statusIVParamaters.Width = heightAndWidth;
                    holder.StatusIV.LayoutParameters = statusIVParamaters;
                    holder.StatusIV.SetImageResource(Resource.Drawable.SCH_Cancelled_Icon_2x);
                    break;
                case 4:
                    statusIVParamaters.Height = heightAndWidth;
                    statusIVParamaters.Width = heightAndWidth;
                    holder.StatusIV.LayoutParameters = statusIVParamaters;
                    holder.StatusIV.SetImageResource(Resource.Drawable.SCH_Cancelled_Icon_2x);
                    break;
            }

            // The handler from the row's previous bind is removed before the new one is added.
            if (holder.DeleteClickHandler != null)
            {
                holder.DeleteIV.Click -= holder.DeleteClickHandler;
            }
            // The handler captures the holder, not the position. Cancel only closes the box; Yes
            // closes it, shows the progress dialog and sends a one-item ID list for removal.
            holder.DeleteClickHandler = (a, b) =>
            {
                _progressDialog = new CustomProgressDialog(_activity, "Removing selected employee from cover request....");
                // Declared before it is assigned so the button callbacks can refer to messageBox
                // and close it.
                CustomMessageBox messageBox = null;

                messageBox = new CustomMessageBox(_activity,
                                                  "Warning",
                                                  "Are you sure you want to remove selected employee?",
                                                  CustomMessageBox.MessageType.Warning,
                                                  true, true, false,
                                                  "Cancel", "Yes", false,
                                                  () =>
                                                  {
                                                      messageBox.Close();
                                                  },
                                                  () =>
                                                  {
                                                      messageBox.Close();
                                                      _progressDialog.Show();

                                                      var coverID = new List<int>();
                                                      coverID.Add(holder.coverID);
                                                      RemoveEmployeeFromCoverRequest(coverID);
                                                  });

                messageBox.Show();
            };
            holder.DeleteIV.Click += holder.DeleteClickHandler;

            holder.EmployeeName.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        public override int ItemCount
        {
            get
            {
                // Reads the live list, so the count drops as soon as a successful delete removes
                // entries.
                return _employeesRequestedForCoverList.Count;
            }
        }

        /// <summary>
        /// Deletes the given cover request IDs through ScheduleRequestCoverTask. The call starts on
        /// a thread-pool thread, and both callbacks switch back to the UI thread before they touch
        /// dialogs, the list or the adapter.
        /// </summary>
        private void RemoveEmployeeFromCoverRequest(List<int> coverIDList)
        {
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await ScheduleRequestCoverTask.DeleteScheduleCoverRequest(coverIDList, () =>
                {
                    _activity.RunOnUiThread(() =>
                    {
                        Helper.Success(_activity, "Successfully deleted the cover request", _progressDialog, () =>
                       {
                           // Each ID must still be in the list, because First() throws otherwise;
                           // the matching entries are removed and the whole list is redrawn.
                           for (var i = 0; i < coverIDList.Count; i++)
                           {
                               var selectedCoverRequest = _employeesRequestedForCoverList.Where(x => x.TimeClockScheduleCoverRequestID == coverIDList[i]).First();
                               _employeesRequestedForCoverList.Remove(selectedCoverRequest);
                           }

                           this.NotifyDataSetChanged();
                       });
                    });
                }, () =>
                {
                    _activity.RunOnUiThread(() =>
                    {
                        Helper.Failed
                        (
                            _activity, "There was an error while deleting your request. Do you want to try again?", _progressDialog,
                            () =>
                            {
                                // Retry calls this method again with the same ID list, which
                                // starts a new request.
                                RemoveEmployeeFromCoverRequest(coverIDList);
                            });
                    });
                }).ConfigureAwait(false);
            });
        }

    }

    /// <summary>
    /// Holds the row's views plus state from the latest bind: the request's ID and text values, the
    /// initials layout added when there is no avatar, and the current delete handler so that it can
    /// be detached on rebind.
    /// </summary>
    public class EmployeeViewCoverRequestAdapterViewHolder : RecyclerView.ViewHolder
    {
        public ImageView StatusIV { get; set; }
        public ImageView DeleteIV { get; set; }
        public ImageView EmployeeIV { get; set; }
        public TextView EmployeeName { get; set; }
        public FrameLayout EmployeeImageFL { get; set; }
        public string Note { get; set; }
        public string RequestDate { get; set; }
        public string TotalHours { get; set; }

        public int coverID { get; set; }

        public RelativeLayout InitialsRL { get; set; }
        public EventHandler DeleteClickHandler { get; set; }

        /// <summary>
        /// Looks up the row's views once, when the row is created; any id the item layout lacks
        /// leaves its property null.
        /// </summary>
        public EmployeeViewCoverRequestAdapterViewHolder(View itemView) : base(itemView)
        {
            EmployeeName = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleViewRequestEmployee_EmployeeName);
            StatusIV = itemView.FindViewById<ImageView>(Resource.Id.img_ScheduleViewRequestEmployee_Status);
            DeleteIV = itemView.FindViewById<ImageView>(Resource.Id.img_ScheduleViewRequestEmployee_Delete);
            EmployeeIV = itemView.FindViewById<ImageView>(Resource.Id.content_ScheduleViewRequestEmployee_Avatar);
            EmployeeImageFL = itemView.FindViewById<FrameLayout>(Resource.Id.img_ScheduleViewRequestEmployee_Image);
        }

    }
}
