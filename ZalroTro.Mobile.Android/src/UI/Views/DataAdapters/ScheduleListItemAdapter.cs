/*
 * Shows one day's schedule entries in a RecyclerView, one card per shift, with times, hours,
 * notes, cost centers, an optional job location and buttons for punching, trading and covering.
 * The constructor keeps only the schedules that start on the selected date, and ItemCount and
 * OnBindViewHolder work on that filtered list. OnCreateViewHolder inflates a card and wires its
 * click handlers once. OnBindViewHolder then refreshes the card's views and the per-row state on
 * the holder, such as ScheduleID, colorStr, jobAndCoords and costCentersDataList, each time a
 * holder is reused. The click handlers read that state when a tap happens, so they always act on
 * the row currently bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    public class ScheduleListItemAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Host activity: used to inflate layouts, read settings and resources, marshal work back
        /// to the UI thread and start the trade/cover screen.
        /// </summary>
        private Activity _mActivity;
        private List<TimeClockSchedule> _scheduleDetails;
        /// <summary>
        /// The day this adapter shows. It is compared with _currentDateTime to decide whether punch
        /// buttons and shift options appear.
        /// </summary>
        private DateTime _weekAdapterSelectedDate;
        private DateTime _currentDateTime;
        /// <summary>
        /// Supplied by the caller and invoked with an action label ("Punch In", "Punch Out" or
        /// "Transfer Punch") and the tapped row's cost-center entries.
        /// </summary>
        private Action<string, List<MenuEntity>> _punchAction;
        /// <summary>
        /// May be null. In that case the trade/cover row is hidden for every shift.
        /// </summary>
        private ScheduleSettingsObject _settings;

        // Provide a suitable constructor (depends on the kind of dataset)
        public ScheduleListItemAdapter(Activity mActivity, List<TimeClockSchedule> scheduleDetails, DateTime CurrentDateTime, DateTime date, Action<string, List<MenuEntity>> punchAction, ScheduleSettingsObject settings)
        {
            _mActivity = mActivity;
            _weekAdapterSelectedDate = date;
            _currentDateTime = CurrentDateTime;
            _punchAction = punchAction;
            // This is an exact DateTime comparison with StartTime.Date, so date must carry no time
            // part. A date of 09:00 on the right day would match no schedule and leave the list
            // empty.
            _scheduleDetails = scheduleDetails.Where(x => x.StartTime.Date.Equals(_weekAdapterSelectedDate)).ToList();
            _settings = settings;
        }

        /// <summary>
        /// Counts the filtered list, not the scheduleDetails passed to the constructor.
        /// </summary>
        public override int ItemCount { get => _scheduleDetails.Count; }

        /// <summary>
        /// Caches the card's views, plus per-row values written during binding and read later by
        /// click handlers and StartActivityIntent.
        /// </summary>
        public class ScheduleViewHolder : RecyclerView.ViewHolder
        {
            public TextView tvStartTime;
            public TextView tvEndTime;
            public TextView amTV;
            public TextView pmTV;
            public TextView dashTV;
            public TextView totalHoursTV;
            public TextView hrsTV;
            public TextView locationTV;
            public TextView notesTV;
            public TextView noteTV;
            public TextView absenceTV;
            public TextView requestCoverTV;
            public TextView tradeShiftTV;
            public LinearLayout hoursWorkedLL;
            public LinearLayout punchMenuLL;
            public LinearLayout locationLL;
            public Button scheduleInButton;
            public Button scheduleOutButton;
            public Button scheduleTransferButton;
            public ImageButton punchButtonMenu;
            public ListView costCentersLV;
            public JobAndCoords jobAndCoords;
            public string jobCode;
            public string colorStr;
            public View noteDivider;
            public View colorView;
            public View shiftOptionsDivider;
            public List<MenuEntity> costCentersDataList;
            public int ScheduleID;
            public RelativeLayout shiftOptionsRL;
            public RelativeLayout absenceAndLocationRL;
            public global::Android.Content.Res.ColorStateList[] defaultTimeColors;

            public ScheduleViewHolder(View itemView) : base(itemView)
            {
                // These starting values are replaced on every bind. jobAndCoords is reset to null
                // there until the location lookup finishes.
                jobAndCoords = new JobAndCoords();
                costCentersDataList = new List<MenuEntity>();
                tvStartTime = itemView.FindViewById<TextView>(Resource.Id.tvStartTime);
                tvEndTime = itemView.FindViewById<TextView>(Resource.Id.tvEndTime);
                amTV = itemView.FindViewById<TextView>(Resource.Id.amTV);
                pmTV = itemView.FindViewById<TextView>(Resource.Id.pmTV);
                dashTV = itemView.FindViewById<TextView>(Resource.Id.dashTV);
                totalHoursTV = itemView.FindViewById<TextView>(Resource.Id.totalHoursTV);
                hrsTV = itemView.FindViewById<TextView>(Resource.Id.hrsTV);
                hoursWorkedLL = itemView.FindViewById<LinearLayout>(Resource.Id.hoursWorkedLL);
                punchMenuLL = itemView.FindViewById<LinearLayout>(Resource.Id.punchMenuLL);
                scheduleInButton = itemView.FindViewById<Button>(Resource.Id.scheduleInButton);
                scheduleOutButton = itemView.FindViewById<Button>(Resource.Id.scheduleOutButton);
                scheduleTransferButton = itemView.FindViewById<Button>(Resource.Id.scheduleTransferButton);
                locationLL = itemView.FindViewById<LinearLayout>(Resource.Id.locationLL);
                punchButtonMenu = itemView.FindViewById<ImageButton>(Resource.Id.punchBtnMenu);
                locationTV = itemView.FindViewById<TextView>(Resource.Id.locationTV);
                notesTV = itemView.FindViewById<TextView>(Resource.Id.notesTV);
                noteTV = itemView.FindViewById<TextView>(Resource.Id.noteTV);
                noteDivider = itemView.FindViewById<View>(Resource.Id.noteDivider);
                costCentersLV = itemView.FindViewById<ListView>(Resource.Id.costCentersLV);
                absenceTV = itemView.FindViewById<TextView>(Resource.Id.absenceTV);
                colorView = itemView.FindViewById<View>(Resource.Id.colorView);
                tradeShiftTV = itemView.FindViewById<TextView>(Resource.Id.tradeShiftTV);
                requestCoverTV = itemView.FindViewById<TextView>(Resource.Id.requestCoverTV);
                shiftOptionsRL = itemView.FindViewById<RelativeLayout>(Resource.Id.shiftOptionsRL);
                shiftOptionsDivider = itemView.FindViewById<View>(Resource.Id.shiftOptionsDivider);
                absenceAndLocationRL = itemView.FindViewById<RelativeLayout>(Resource.Id.absenceAndLocationRL);
                // These are the text colours as inflated, stored so an absence row's red can be
                // undone when the holder is reused. The order is fixed: indices 0 to 5 are the
                // ones restored in OnBindViewHolder's non-absence branch.
                defaultTimeColors = new[] { totalHoursTV.TextColors, tvStartTime.TextColors, amTV.TextColors, tvEndTime.TextColors, pmTV.TextColors, hrsTV.TextColors };
            }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            Helper.ActionWrapper(_mActivity, () => {
                // The position indexes the filtered list built in the constructor.
                var item = _scheduleDetails[position];
                var vh = holder as ScheduleViewHolder;

                var startTime = item.StartTime;
                var endTime = item.EndTime;
                // The duration is end minus start. For 09:00 to 17:30 it is 8.5 hours, shown as
                // "8.5" by the "#.##" format below.
                var totalHours = endTime.Subtract(startTime);


                var jobID = item.JobID;

                vh.ScheduleID = item.TimeClockScheduleID;

                // "#.##" drops trailing zeros and rounds to two places: 8 hours gives "8", 7.333…
                // gives "7.33", and a zero duration gives an empty string.
                vh.totalHoursTV.Text = totalHours.TotalHours.ToString("#.##");
                var hourFormat = Helper.RetrieveSettings(_mActivity, ZalroTro.Mobile.Shared.Constants.SettingHourFormat);
                // Only the exact setting "24" selects 24-hour text through TimeTools. Any other
                // value takes the 12-hour branch.
                if (hourFormat.Equals("24"))
                {
                    vh.tvStartTime.Text = TimeTools.GetTimeFormat(startTime, hourFormat);
                    vh.amTV.Visibility = ViewStates.Gone;
                    vh.tvEndTime.Text = TimeTools.GetTimeFormat(endTime, hourFormat);
                    vh.pmTV.Visibility = ViewStates.Gone;
                }
                else
                {
                    // In 12-hour mode, 13:05 becomes "1:05" with "PM" in the separate label. The
                    // designator comes from the current culture and is upper-cased.
                    vh.tvStartTime.Text = startTime.ToString("h:mm");
                    vh.amTV.Text = startTime.ToString("tt").ToUpper();
                    vh.tvEndTime.Text = endTime.ToString("h:mm");
                    vh.pmTV.Text = endTime.ToString("tt").ToUpper();
                    vh.amTV.Visibility = ViewStates.Visible;
                    vh.pmTV.Visibility = ViewStates.Visible;
                }


                List<MenuEntity> allMenuList = Helper.GetEntityList(item);
                // Only entries whose Description is exactly the empty string are dropped. An entry
                // with a null Description is kept.
                vh.costCentersDataList = allMenuList.Where(x => x.Description != "").ToList();
                // The job code is the Description of the first entry titled "Job", or null when
                // there is none. In that case the location lookup below is skipped.
                vh.jobCode = allMenuList.Where(job => job.Title.Equals("Job")).Select(jobC => jobC.Description).FirstOrDefault();

                // The location row stays hidden until this shift's own location arrives.
                vh.jobAndCoords = null;
                vh.locationLL.Visibility = ViewStates.Gone;
                if (!String.IsNullOrEmpty(vh.jobCode))
                {
                    // The location list is fetched off the UI thread and the views are updated
                    // through RunOnUiThread. By the time the callback runs, the holder may already
                    // be bound to another row, so the result is applied only if it still shows the
                    // same schedule.
                    var boundScheduleID = item.TimeClockScheduleID;
                    System.Threading.ThreadPool.QueueUserWorkItem(async _ =>
                    {
                        // ConfigureAwait(false) lets the rest of this callback continue on a pool
                        // thread, which is why the view changes below go through RunOnUiThread.
                        List<JobAndCoords> jobAndCoordsList = await JobLocationTask.GetJobLocationList().ConfigureAwait(false);
                        JobAndCoords match = null;
                        if(jobID.HasValue)
                        {
                            // If jobID is null, no location is matched.
                            match = jobAndCoordsList.Where(x => x.DivisionJobID == jobID).FirstOrDefault();
                        }
                        
                        _mActivity.RunOnUiThread(() =>
                        {
                            if (vh.ScheduleID != boundScheduleID)
                            {
                                return;
                            }
                            vh.jobAndCoords = match;
                            if (vh.jobAndCoords != null){
                                // Coordinates of exactly 0,0 are treated as having no usable
                                // location.
                                if(vh.jobAndCoords.Latitude == 0 && vh.jobAndCoords.Longitude == 0){
                                    vh.locationLL.Visibility = ViewStates.Gone;
                                }else{
                                    vh.locationLL.Visibility = ViewStates.Visible;
                                    // A visible location shares the section with the notes, so the
                                    // divider above it is turned on as well.
                                    vh.noteDivider.Visibility = ViewStates.Visible;
                                }
                            }
                            else
                            {
                                vh.locationLL.Visibility = ViewStates.Gone;
                            }
                        });
                    });
                }

                // When this is false the list is hidden, though it keeps its old adapter from a
                // recycled row. The absence/location block further down relies only on hasCostCenters to
                // hide it.
                if (vh.costCentersDataList.Any()) // CostCenters count
                {
                    var localDisplayMetrics = _mActivity.Resources.DisplayMetrics;
                    // A new MenuEntityAdapter is created on every bind, so the list shows this
                    // row's entries rather than those of the row the holder last showed.
                    vh.costCentersLV.Adapter = new MenuEntityAdapter(_mActivity, vh.costCentersDataList, "Schedule", 1);
                    vh.costCentersLV.Visibility = ViewStates.Visible;
                    var height = 0;
                    if (vh.costCentersLV.Count != 0)
                    {
                        // Only the first row is built and measured, with unspecified size
                        // constraints (Measure(0, 0)). Its height stands in for the row height
                        // when the list's height is computed.
                        View listItem = vh.costCentersLV.Adapter.GetView(0, null, vh.costCentersLV);

                        if (listItem != null)
                        {
                            listItem.Measure(0, 0);
                            height += listItem.MeasuredHeight;
                        }

                    }

                    // Sets a fixed height for the list from the entry count, the measured
                    // first-row height and the divider height, as computed by
                    // Helper.GetListHeightReMastered.
                    vh.costCentersLV.LayoutParameters.Height = Helper.GetListHeightReMastered(vh.costCentersDataList.Count, 0, height, vh.costCentersLV.DividerHeight);
                }
                else
                {
                    vh.costCentersLV.Visibility = ViewStates.Gone;
                }


                if (GlobalContext.PresentationManager.AllowMobilePunch)
                {
                    // Punching is offered only when the shown day is today or tomorrow relative to
                    // _currentDateTime. If today is Monday, Monday's and Tuesday's rows get the
                    // menu.
                    if (_currentDateTime.Date.Equals(_weekAdapterSelectedDate) || _currentDateTime.AddDays(1).Date.Equals(_weekAdapterSelectedDate))
                    {
                        vh.punchButtonMenu.Visibility = ViewStates.Visible;
                        vh.punchMenuLL.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        vh.punchButtonMenu.Visibility = ViewStates.Gone;
                        vh.punchMenuLL.Visibility = ViewStates.Gone;
                    }
                }else{
                    vh.punchButtonMenu.Visibility = ViewStates.Gone;
                    vh.punchMenuLL.Visibility = ViewStates.Gone;
                }

                // This visibility can still be switched off further down by the settings check,
                // which runs later and so takes precedence.
                if(_weekAdapterSelectedDate.Date >= _currentDateTime.Date)
                {
                    //only show the trade/cover row if it is today or in the future.
                    vh.shiftOptionsRL.Visibility = ViewStates.Visible;
                    vh.shiftOptionsDivider.Visibility = ViewStates.Visible;
                }
                else
                {
                    vh.shiftOptionsRL.Visibility = ViewStates.Gone;
                    vh.shiftOptionsDivider.Visibility = ViewStates.Gone;
                }

                // With no notes, both the label and the text are hidden along with the divider.
                // The divider may be turned back on below by a visible location or an absence.
                if (String.IsNullOrEmpty(item.Notes))
                {
                    vh.noteDivider.Visibility = ViewStates.Gone;
                    vh.notesTV.Visibility = ViewStates.Gone;
                    vh.noteTV.Visibility = ViewStates.Gone;
                }
                else
                {
                    vh.noteDivider.Visibility = ViewStates.Visible;
                    vh.notesTV.Visibility = ViewStates.Visible;
                    vh.noteTV.Visibility = ViewStates.Visible;
                    vh.noteTV.Text = item.Notes;
                }

                // ScheduleType 1 marks an absence: the label is shown and the time texts turn red.
                // The else branch restores the colours the views were inflated with.
                if (item.ScheduleType == 1)
                {
                    // The parsed colour is applied to every time-related label, the same six views
                    // whose defaults are restored in the else branch.
                    var color = Color.ParseColor("#DE2424");
                    vh.absenceTV.Visibility = ViewStates.Visible;
                    vh.totalHoursTV.SetTextColor(color);
                    vh.tvStartTime.SetTextColor(color);
                    vh.amTV.SetTextColor(color);
                    vh.tvEndTime.SetTextColor(color);
                    vh.pmTV.SetTextColor(color);
                    vh.hrsTV.SetTextColor(color);
                    vh.noteDivider.Visibility = ViewStates.Visible;

                }
                else
                {
                    vh.absenceTV.Visibility = ViewStates.Gone;
                    vh.totalHoursTV.SetTextColor(vh.defaultTimeColors[0]);
                    vh.tvStartTime.SetTextColor(vh.defaultTimeColors[1]);
                    vh.amTV.SetTextColor(vh.defaultTimeColors[2]);
                    vh.tvEndTime.SetTextColor(vh.defaultTimeColors[3]);
                    vh.pmTV.SetTextColor(vh.defaultTimeColors[4]);
                    vh.hrsTV.SetTextColor(vh.defaultTimeColors[5]);
                }
                
                // Cost-center presence is computed here rather than read from costCentersLV's
                // visibility. It guards against a null list.
                bool hasCostCenters = vh.costCentersDataList?.Any() ?? false;

                //we don't need this layout visible if none of these are true
                if(vh.absenceTV.Visibility == ViewStates.Gone && !hasCostCenters && vh.locationLL.Visibility == ViewStates.Gone){
                    // This check runs synchronously, before the location callback above has had a
                    // chance to run.
                    vh.noteDivider.Visibility = ViewStates.Gone;
                    
                    //if we remove the whole absenceAndLocationRL and if there is no note, there will be no divider between color row and the final row
                    //this hides that divider in this instance.
                    if (String.IsNullOrEmpty(item.Notes))
                    {
                        // Hidden only when there are also no notes. With notes present, the notes
                        // section still separates the colour row from the shift options.
                        vh.shiftOptionsDivider.Visibility = ViewStates.Gone;
                    }
                    
                    // Hiding the container removes the absence label, cost centers and location
                    // row in one step.
                    vh.absenceAndLocationRL.Visibility = ViewStates.Gone;
                }
                else
                {
                    vh.absenceAndLocationRL.Visibility = ViewStates.Visible;
                }
                
                // The cast assumes the colour view's background is a GradientDrawable. Mutate
                // gives this drawable its own state, so SetColor changes only this row.
                GradientDrawable bgShape = (GradientDrawable)vh.colorView.Background.Mutate();

                if (!String.IsNullOrEmpty(item.ColorCode))
                {
                    // ColorCode is expected without the leading '#'. For example, "4CAF50" becomes
                    // "#4CAF50". colorStr is also passed to the trade/cover screen.
                    vh.colorStr = "#" + item.ColorCode;
                    bgShape.SetColor((int)Color.ParseColor(vh.colorStr));
                }
                else
                {
                    // With no colour code, this fallback is both painted on the card and stored in
                    // colorStr, so the next screen receives the same colour.
                    vh.colorStr = "#0288D2";
                    bgShape.SetColor((int)Color.ParseColor(vh.colorStr));
                }

                if(_settings != null)
                {
                    vh.requestCoverTV.Visibility = _settings.AllowUserToCoverShifts ? ViewStates.Visible : ViewStates.Gone;
                    vh.tradeShiftTV.Visibility = _settings.AllowUserToTradeShifts ? ViewStates.Visible : ViewStates.Gone;

                    // With both options off, the whole row is hidden, even for today or a future
                    // day where it was shown above.
                    if(_settings.AllowUserToTradeShifts == false && _settings.AllowUserToCoverShifts == false)
                    {
                        vh.shiftOptionsRL.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    vh.shiftOptionsRL.Visibility = ViewStates.Gone;
                }
                

                // SetupActions adds handlers with +=, so it is called once per holder in
                // OnCreateViewHolder rather than on every bind.
                FontSetup(vh);
            }, null, null);
        }
        
        /// <summary>
        /// Handlers are attached here, once per holder, because holders are reused across many
        /// binds while the click handlers read the holder's current fields.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = _mActivity.LayoutInflater.Inflate(Resource.Layout.schedule_list_item, null);
            var vh = new ScheduleViewHolder(itemView);
            SetupActions(vh);
            return vh;
        }

        /// <summary>
        /// Called on every bind. Time labels, buttons and action links get the medium weight, while
        /// location and note text get the regular Cera face.
        /// </summary>
        private static void FontSetup(ScheduleViewHolder vh)
        {
            vh.totalHoursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.hrsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.amTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.pmTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.tvStartTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.tvEndTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.dashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.scheduleInButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.scheduleOutButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.scheduleTransferButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.absenceTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.locationTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            vh.notesTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            vh.noteTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            vh.tradeShiftTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            vh.requestCoverTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Every handler is wrapped in Helper.Debounce with 350 ms and reads vh at tap time rather
        /// than capturing the row's values.
        /// </summary>
        void SetupActions(ScheduleViewHolder vh)
        {
            vh.punchButtonMenu.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // Visibility is checked by comparing the enum's name with "Gone". Each tap
                    // flips the punch menu between shown and hidden.
                    if (vh.punchMenuLL.Visibility.ToString().Equals("Gone"))
                    {
                        vh.punchMenuLL.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        vh.punchMenuLL.Visibility = ViewStates.Gone;
                    }
                }, 350);

            };
            vh.scheduleInButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // Passes the cost centers of whichever schedule the holder currently shows.
                    // The other two punch buttons differ only in their label.
                    _punchAction.Invoke("Punch In", vh.costCentersDataList);
                }, 350);

            };
            vh.scheduleOutButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    _punchAction.Invoke("Punch Out", vh.costCentersDataList);
                }, 350);

            };
            vh.scheduleTransferButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    _punchAction.Invoke("Transfer Punch", vh.costCentersDataList);
                }, 350);

            };
            vh.locationLL.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // This row is made visible only after the lookup stored a match with non-zero
                    // coordinates, so a tap normally finds jobAndCoords set.
                    var item = vh.jobAndCoords;
                    GMapDialog mapPopup = null;
                    // mapPopup is declared first so the close callback can refer to the dialog it
                    // is passed to.
                    mapPopup = new GMapDialog(_mActivity, item, () => mapPopup.Close());
                    mapPopup.Show();
                }, 350);
            };
            vh.tradeShiftTV.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    StartActivityIntent(vh, "Request Trade");
                }, 350);
            };
            vh.requestCoverTV.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    StartActivityIntent(vh, "Request Cover");
                }, 350);
            };
        }
        /// <summary>
        /// Builds the trade/cover request from what the card displays, so the extras carry
        /// formatted text rather than raw DateTime values.
        /// </summary>
        void StartActivityIntent(ScheduleViewHolder vh, String coverOrTrade)
        {
            var reqCoverTravel = new Intent();
            reqCoverTravel.SetClass(_mActivity, typeof(RequestCoverOrTradeActivity)).PutExtra("CurrentScreen", coverOrTrade);
            // Joins the time and designator labels. For example, "9:00" and "AM" become "9:00AM".
            // In 24-hour mode, the hidden label's current text is appended as it stands.
            reqCoverTravel.PutExtra("startTime", vh.tvStartTime.Text + vh.amTV.Text);
            reqCoverTravel.PutExtra("endTime", vh.tvEndTime.Text + vh.pmTV.Text);
            // Long date text, with weekday and month names from the current culture and a
            // two-digit day.
            reqCoverTravel.PutExtra("date", _weekAdapterSelectedDate.Date.ToString("dddd, MMMM dd, yyyy"));
            reqCoverTravel.PutExtra("hours", vh.totalHoursTV.Text);
            reqCoverTravel.PutExtra("color", vh.colorStr);
            reqCoverTravel.PutExtra("ScheduleID", vh.ScheduleID);

            // The selected date is also sent as JSON, so the receiving activity can deserialize
            // the exact DateTime instead of parsing the display string.
            string json = JsonConvert.SerializeObject(_weekAdapterSelectedDate);
            reqCoverTravel.PutExtra("SelectedDate", json);
            _mActivity.StartActivity(reqCoverTravel);
        }
    }
    
}
