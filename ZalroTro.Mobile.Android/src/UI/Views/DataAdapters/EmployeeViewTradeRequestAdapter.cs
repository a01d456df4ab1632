/*
 * Fills a RecyclerView with the shifts other employees were asked to trade. Each row shows the
 * employee, the shift's colour, date, start and end time, length in hours and note, a status icon,
 * and quick-view and delete buttons. Each bind looks up the trade request by position, the
 * matching schedule by employee and schedule ID, and the employee's avatar, all inside a delegate
 * passed to Helper.ActionWrapper. Click handlers are attached once per holder and read the
 * holder's latest values. Delete confirms, shows a progress dialog and calls
 * RemoveEmployeeFromTradeRequest, which calls the server off the UI thread, then removes the
 * entries in place and redraws the list.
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
    /// The adapter keeps a reference to the request list, so entries removed after a successful
    /// delete also disappear from the caller's list.
    /// </summary>
    public class EmployeeViewTradeRequestAdapter : RecyclerView.Adapter
    {
        private Activity _activity;
        private List<TimeClockScheduleTradeRequest> _employeesRequestedForTradeList;
        private List<EmployeeAvatar> _employees;
        private ScheduleRequestPopup _scheduleRequestDetailsPopup;
        private List<TimeClockSchedule> _schedulesOfRequestees;
        /// <summary>
        /// Records the holders that already have click handlers: HashSet.Add returns true only on a
        /// holder's first bind. Holders stay referenced here for as long as the adapter exists.
        /// </summary>
        private HashSet<EmployeeViewTradeRequestAdapterViewHolder> _holdersWithClickHandlers = new HashSet<EmployeeViewTradeRequestAdapterViewHolder>();

        /// <summary>
        /// Set by the most recent delete click and read later by the success and failure callbacks
        /// when they run.
        /// </summary>
        CustomProgressDialog _progressDialog;

        /// <summary>
        /// Pixel side of the initials circle: 26 dp doubled to 52 dp.
        /// </summary>
        private int _heightAndWidthRL;

        public EmployeeViewTradeRequestAdapter(Activity activity, List<TimeClockScheduleTradeRequest> employeesRequestedForTradeList, List<TimeClockSchedule> schedules, List<EmployeeAvatar> employees)
        {
            _activity = activity;
            _employeesRequestedForTradeList = employeesRequestedForTradeList;
            _schedulesOfRequestees = schedules;
            _employees = employees;
            _heightAndWidthRL = Helper.ConvertDpToPixel(_activity, (float)(26.0 * 2));
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflated with a null parent, so root layout attributes that need a parent are not
            // applied.
            View itemView = _activity.LayoutInflater.Inflate(Resource.Layout.item_ScheduleTradeViewRequestEmployee, null);
            return new EmployeeViewTradeRequestAdapterViewHolder(itemView) { };
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            // Both lists are serialized to JSON on every bind and passed as the df and de members
            // of an anonymous object, the last argument of Helper.ActionWrapper, which also
            // receives the bind body.
            string key1 = JsonConvert.SerializeObject(_employeesRequestedForTradeList);
            string key2 = JsonConvert.SerializeObject(_schedulesOfRequestees);
            var obj = new { df = key1, de = key2 };

            Helper.ActionWrapper(_activity, () =>
            {
                var myScheduleTradeRequest = _employeesRequestedForTradeList[position];
                // The schedule must match both the trade-with employee ID and schedule ID. First()
                // throws if the schedules list lacks it, and the same holds for the employee
                // lookup below.
                var myScheduleThatWasTradeWith = _schedulesOfRequestees.Where(x => x.EmployeeID == myScheduleTradeRequest.TradeWithEmployeeID &&
                                                                                   x.TimeClockScheduleID == myScheduleTradeRequest.TradeWithTimeClockScheduleID)
                                                                       .First();

                var employee = _employees
                    .Where(x => x.EmployeeID == myScheduleTradeRequest.TradeWithEmployeeID).First();

                var holder = viewHolder as EmployeeViewTradeRequestAdapterViewHolder;


                holder.EmployeeName.Text = employee?.FirstName + " " + employee?.LastName;

                // The frame layout's Tag is where the current initials view is stored, so nothing
                // else may use that Tag.
                var previousInitials = holder.EmployeeImageFL.Tag as View;
                if (previousInitials != null)
                {
                    holder.EmployeeImageFL.RemoveView(previousInitials);
                    holder.EmployeeImageFL.Tag = null;
                }

                var avatar = employee.Avatar;
                if (avatar != null)
                {
                    // The avatar bytes become a circular drawable stretched to fill the image
                    // view.
                    var bm = BitmapFactory.DecodeByteArray(avatar, 0, avatar.Length);
                    var drawable = RoundedBitmapDrawableFactory.Create(_activity.Resources, bm);
                    drawable.Circular = true;

                    holder.EmployeeIV.SetImageDrawable(drawable);
                    holder.EmployeeIV.SetScaleType(ImageView.ScaleType.FitXy);
                }
                else
                {
                    var layoutParams = new RelativeLayout.LayoutParams(_heightAndWidthRL, _heightAndWidthRL);
                    layoutParams.AddRule(LayoutRules.CenterInParent);
                    var relativeLayout = new RelativeLayout(_activity)
                    {
                        LayoutParameters = layoutParams
                    };

                    var employeeName = new EmployeeDirectory()
                    {
                        FirstName = employee.FirstName,
                        LastName = employee.LastName
                    };

                    UITools.SetEmployeeInitials(_activity, employeeName, relativeLayout);

                    // A new initials view is added on every bind; the one from the row's previous
                    // use is removed above.
                    holder.EmployeeIV.SetImageDrawable(null);
                    holder.EmployeeImageFL.AddView(relativeLayout);
                    holder.EmployeeImageFL.Tag = relativeLayout;
                }

                // Mutate() gives this row's background its own drawable state, so setting the
                // colour does not recolour other rows that share it. The cast requires the
                // background to be a GradientDrawable.
                var drawableColorSched = (GradientDrawable)holder.ColorSchedView.Background.Mutate();

                // An empty or null ColorCode falls back to #0288D2; otherwise a leading # is
                // added, so FF8800 becomes #FF8800. Color.ParseColor throws on a code it cannot
                // parse.
                var colorCodeSchedule = string.IsNullOrEmpty(myScheduleThatWasTradeWith.ColorCode)
                    ? "#0288D2"
                    : "#" + myScheduleThatWasTradeWith.ColorCode;

                drawableColorSched.SetColor(Color.ParseColor(colorCodeSchedule));

                var startTime = myScheduleThatWasTradeWith.StartTime;
                var endTime = myScheduleThatWasTradeWith.EndTime;

                var StartTimeFormat = startTime.ToString("h:mm tt").ToUpper();
                // Shift length as a TimeSpan; for example, 09:00 to 16:30 gives 7.5 hours.
                var totalHours = endTime.Subtract(startTime);

                // Start and end times follow the hour-format setting read through
                // Helper.RetrieveSettings, then are upper-cased.
                holder.StartTimeTV.Text = TimeTools.GetTimeFormat(myScheduleThatWasTradeWith.StartTime, Helper.RetrieveSettings(_activity, Constants.SettingHourFormat)).ToUpper();
                holder.EndTimeTV.Text = TimeTools.GetTimeFormat(myScheduleThatWasTradeWith.EndTime, Helper.RetrieveSettings(_activity, Constants.SettingHourFormat)).ToUpper();
                holder.SheduleDateTV.Text = myScheduleThatWasTradeWith.StartTime.Date.ToString("dddd, MMMM dd, yyyy");
                holder.NoteTV.Text = myScheduleThatWasTradeWith.Notes;
                // #.## keeps at most two decimals and drops trailing zeros: 7.5 shows as 7.5, 8 as
                // 8, 7 h 20 min as 7.33, and 0 hours as an empty string.
                holder.HoursValueTV.Text = totalHours.TotalHours.ToString("#.##");
                // TradeID and Schedule are what the click handlers read, so they must be set on
                // every bind.
                holder.TradeID = myScheduleTradeRequest.TimeClockScheduleTradeRequestID;

                holder.Schedule = myScheduleThatWasTradeWith;

                // The status icon's layout params are changed in place and reassigned so the new
                // size applies.
                var statusIVParamaters = holder.StatusIV.LayoutParameters;
                var heightAndWidth = Helper.ConvertDpToPixel(_activity, 10);

                // Statuses 0 and 1 show the clock icon and leave its size as it is; 2 shows the
                // accepted icon at 14 dp wide by 10 dp high; 3 and 4 show the cancelled icon at 10
                // by 10 dp. Any other value changes nothing.
                switch (myScheduleTradeRequest.Status)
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

                // Click handlers are added only on a holder's first bind; they read the holder's
                // current state when clicked.
                var firstBind = _holdersWithClickHandlers.Add(holder);
                // Quick view builds a new popup from the holder and the texts on its views at tap
                // time, replacing the popup field on each tap.
                if (firstBind)
                holder.QuickViewIV.Click += (a, b) =>
                {
                    _scheduleRequestDetailsPopup = new ScheduleRequestPopup(_activity, holder, holder.Schedule.ColorCode, holder.StartTimeTV.Text, holder.EndTimeTV.Text, holder.SheduleDateTV.Text);
                    _scheduleRequestDetailsPopup.Show();
                };

                // Cancel only closes the box; Yes closes it, shows the progress dialog and removes
                // the holder's current TradeID.
                if (firstBind)
                holder.DeleteIV.Click += (a, b) =>
                {
                    _progressDialog = new CustomProgressDialog(_activity, "Removing selected employee from trade request....");
                    // Declared before it is assigned so the button callbacks can refer to
                    // messageBox and close it.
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

                                                          var tradeID = new List<int>();
                                                          tradeID.Add(holder.TradeID);
                                                          RemoveEmployeeFromTradeRequest(tradeID);
                                                      });

                    messageBox.Show();
                };

                holder.EmployeeName.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.SheduleDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.NoteTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.StartTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.EndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                holder.DashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            }, null, obj);
        }

        public override int ItemCount
        {
            get
            {
                // Reads the live list, so the count drops as soon as a successful delete removes
                // entries.
                return _employeesRequestedForTradeList.Count;
            }
        }

        /// <summary>
        /// Deletes the given trade request IDs through ScheduleRequestTradeTask from a thread-pool
        /// thread. Both callbacks switch back to the UI thread before they touch dialogs, the list
        /// or the adapter.
        /// </summary>
        private void RemoveEmployeeFromTradeRequest(List<int> tradeIDList)
        {
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await ScheduleRequestTradeTask.DeleteScheduleTradeRequest(tradeIDList, () =>
                {
                    _activity.RunOnUiThread(() =>
                    {
                        Helper.Success(_activity, "Successfully deleted the trade request", _progressDialog, () =>
                        {
                            // Each ID must still be in the list, because First() throws otherwise;
                            // the matching entries are removed and the whole list is redrawn.
                            for (var i = 0; i < tradeIDList.Count; i++)
                            {
                                var selectedScheduleTradeRequest = _employeesRequestedForTradeList.Where(x => x.TimeClockScheduleTradeRequestID == tradeIDList[i]).First();
                                _employeesRequestedForTradeList.Remove(selectedScheduleTradeRequest);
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
                                RemoveEmployeeFromTradeRequest(tradeIDList);
                            });
                    });
                }).ConfigureAwait(false);
            });
        }

    }

    /// <summary>
    /// Holds the row's views plus the schedule and trade request ID from the latest bind, which the
    /// click handlers read when tapped.
    /// </summary>
    public class EmployeeViewTradeRequestAdapterViewHolder : RecyclerView.ViewHolder
    {
        public ImageView StatusIV { get; set; }
        public ImageView QuickViewIV { get; set; }
        public ImageView DeleteIV { get; set; }
        public ImageView EmployeeIV { get; set; }
        public FrameLayout EmployeeImageFL { get; set; }
        public TextView EmployeeName { get; set; }
        public TextView SheduleDateTV { get; set; }
        public TextView NoteTV { get; set; }
        public TextView HoursValueTV { get; set; }
        public TextView StartTimeTV { get; set; }
        public TextView DashTV { get; set; }
        public TextView EndTimeTV { get; set; }
        public View ColorSchedView { get; set; }
        public TimeClockSchedule Schedule { get; set; }
        public int TradeID { get; set; }

        /// <summary>
        /// The status, delete and image-frame ids are the same ones the cover request row looks up,
        /// so this item layout must define them too.
        /// </summary>
        public EmployeeViewTradeRequestAdapterViewHolder(View itemView) : base(itemView)
        {
            EmployeeName = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleTradeViewRequestEmployee_EmployeeName);
            StatusIV = itemView.FindViewById<ImageView>(Resource.Id.img_ScheduleViewRequestEmployee_Status);
            DeleteIV = itemView.FindViewById<ImageView>(Resource.Id.img_ScheduleViewRequestEmployee_Delete);
            EmployeeIV = itemView.FindViewById<ImageView>(Resource.Id.content_ScheduleTradeViewRequestEmployee_Avatar);
            QuickViewIV = itemView.FindViewById<ImageView>(Resource.Id.img_ScheduleRequestTradeEmployee_QuickView);
            SheduleDateTV = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleTradeViewRequestEmployee_Date);
            NoteTV = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleTradeViewRequestEmployee_EmployeeNote);
            HoursValueTV = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleTradeViewRequestEmployee_EmployeeHourValue);
            StartTimeTV = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleTradeViewRequestEmployee_EmployeeStartTime);
            EndTimeTV = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleTradeViewRequestEmployee_EmployeeEndTime);
            DashTV = itemView.FindViewById<TextView>(Resource.Id.lbl_ScheduleTradeViewRequestEmployee_EmployeeDash);
            ColorSchedView = itemView.FindViewById<View>(Resource.Id.content_ScheduleTradeViewRequestEmployee_Sched);
            EmployeeImageFL = itemView.FindViewById<FrameLayout>(Resource.Id.img_ScheduleViewRequestEmployee_Image);
        }

    }
}
