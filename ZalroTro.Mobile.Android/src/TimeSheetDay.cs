/*
 * Shows one work day's punches for the employee in
 * GlobalContext.PresentationManager.SelectedEmployeeID, with hour totals by type and any punch
 * exceptions for that day. OnCreate runs four setup steps in a fixed order after the content view
 * is set: SetupLayout looks up the views and stores them in fields, and the later steps need those
 * fields. LoadAndSetupValues then starts a background SupervisorDayDetailTask to fetch the day,
 * and LoadData fills the hours list, punch list and exception rows from a Day. Adding and editing
 * punches goes through the TimeAdapter, and Submit sends only the changed punches through
 * SupervisorDayDetailUpdateTask. Tapping a punch opens a detail dialog once its location text has
 * been worked out on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Newtonsoft.Json;
using WebService;
using ThreadPool=System.Threading.ThreadPool;
using WaitCallback=System.Threading.WaitCallback;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locked to portrait with no title bar. The "Date" string extra is required, because the Date
    /// property parses it on every read.
    /// </summary>
    [Activity(Label = "TimeSheetDay", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TimeSheetDay : MainActivity
    {
        /// <summary>
        /// Start and finish entries are turned off, so each logger.CatchAndLog call here records
        /// only what that helper itself writes.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("TimeSheetDay") { LogStart = false, LogFinish = false };

        /// <summary>
        /// True when the launching Intent has any non-null "DailyDetails" extra. It picks the date
        /// format sent to the fetch task, clears the screen before fetching, and turns
        /// UpdatePayrollObject into a no-op.
        /// </summary>
        private bool _isDailyDetails;

        /// <summary>
        /// Created lazily in three places, whichever runs first. After that the same instance is
        /// reused by the fetch task and the update task.
        /// </summary>
        private MyTimeCardService _timeCardService;

        /// <summary>
        /// Holds display descriptions (not Ids) of a punch's cost centers, job and task for the
        /// detail dialog. A field is "" when the punch has no value or its Id is not in the lookup,
        /// and it stays null when that field is turned off.
        /// </summary>
        public class TimeCardDayOverlayParams
        {
            public string CostCenter1 { get; set; }
            public string CostCenter2 { get; set; }
            public string CostCenter3 { get; set; }
            public string CostCenter4 { get; set; }
            public string CostCenter5 { get; set; }
            public string Job { get; set; }
            public string Task { get; set; }
        }

        /// <summary>
        /// Replaced with a new instance on every punch tap, so nothing from a previous punch
        /// carries over.
        /// </summary>
        private TimeCardDayOverlayParams overlayParams;

        private TextView txtTimeSheetTotalsText;
        private TextView txtHours;
        private TextView txtHourType;
        private Button btnAdd;
        private Button btnSubmit;
        private Button btnBack;
        private Button btnPrevoius;
        private TextView txtHeader;
        private TextView txtDate;

        private TextView exceptionTV;
        private TextView exceptionCountTV;
        private RelativeLayout warningRL;
        private LinearLayout exceptionsParentLL;

        /// <summary>
        /// Parsed again on each access with the current culture. If the extra is missing or not a
        /// date, the read throws.
        /// </summary>
        private DateTime Date
        {
            get { return DateTime.Parse(Intent.GetStringExtra("Date")); }
        }

        /// <summary>
        /// On Ok the returned punch replaces the edited one in the TimeAdapter, and data is read
        /// without a null check. On Canceled the adapter's CancelEdit runs only when data was
        /// returned. Any other result code is ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                var punch = Punch.GetInstance(data.GetStringExtra(Constants.PunchObject));
                var listView = FindViewById<ListView>(Resource.Id.timelistView);
                ((TimeAdapter)listView.Adapter).EditItem(punch);
            }

            if (resultCode == Result.Canceled)
            {
                if(data != null)
                {
                    var punch = Punch.GetInstance(data.GetStringExtra(Constants.PunchObject));
                    var listView = FindViewById<ListView>(Resource.Id.timelistView);
                    ((TimeAdapter)listView.Adapter).CancelEdit(punch);
                }
            }
        }

        /// <summary>
        /// Taken from the "RequestCode" extra in LoadAndSetupValues, with -1 when absent. Only the
        /// value 999 changes behaviour, in the Submit handler.
        /// </summary>
        private int RequestCode = -1;

        protected override void OnCreate(Bundle bundle)
        {
            // Each step is its own CatchAndLog call, so each one is logged under its own name and
            // step number. Step 1 must set the content view before SetupLayout can find any views.
            logger.CatchAndLog("TimeSheetDay.OnCreate", new { bundle = bundle?.Serializable(), step = 1 }, () =>
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.TimeSheetDay);

                if (Intent.GetStringExtra("DailyDetails") != null)
                {
                    _isDailyDetails = true;
                }
			});

            logger.CatchAndLog("TimeSheetDay.SetupLayout", new { bundle = bundle?.Serializable(), step = 2 }, SetupLayout);
            logger.CatchAndLog("TimeSheetDay.LoadAndSetupValues", new { bundle = bundle?.Serializable(), step = 3 }, LoadAndSetupValues);
            logger.CatchAndLog("TimeSheetDay.SetupActions", new { bundle = bundle?.Serializable(), step = 4 }, SetupActions);
            logger.CatchAndLog("TimeSheetDay.SetupFonts", new { bundle = bundle?.Serializable(), step = 5 }, SetupFonts);
        }

        /// <summary>
        /// Sets the date header, starts the day fetch, and applies edit rights. It reads the "Date"
        /// extra twice, once through Convert.ToDateTime and once through Date, and both parse the
        /// same string.
        /// </summary>
        void LoadAndSetupValues()
        {
            RequestCode = Intent.GetIntExtra("RequestCode", -1);

            // The Previous button is always hidden on this screen.
            btnPrevoius.Visibility = ViewStates.Invisible;
            var day = Intent.GetStringExtra("Date");
            var dateTime = Convert.ToDateTime(day);
            // The pattern gives full weekday name, full month name, two-digit day and four-digit
            // year, in the current culture.
            var date = dateTime.ToString("dddd, MMMM dd, yyyy");
            txtDate.Text = date;

            if (!_isDailyDetails)
            {
                if (_timeCardService == null)
                {
                    _timeCardService = new MyTimeCardService();
                }

                // This branch sends the date as a round-trippable local time with its UTC offset.
                // The DailyDetails branch below sends Date.ToString() in the culture's default
                // format instead.
                var date2 = Date.ToString("yyyy-MM-ddTHH:mm:sszzz");
                SupervisorDayDetailTask task = new SupervisorDayDetailTask(this, _timeCardService);
                task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, date2, GlobalContext.PresentationManager.SelectedEmployeeID);
            }
            else
            {
                if (_timeCardService == null)
                {
                    _timeCardService = new MyTimeCardService();
                }

                //Clear Time Sheet!
                LoadData(new Day());

                SupervisorDayDetailTask task = new SupervisorDayDetailTask(this, _timeCardService);
                task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, Date.ToString(), GlobalContext.PresentationManager.SelectedEmployeeID);
            }

            // Without the "Edit" right for this activity, Add and Submit are removed from the
            // layout and the header is left as it is. With the right, a supervisor sees the
            // selected employee's name as the header.
            if (!Helper.IsAuthorizedWithAction(typeof(TimeSheetDay).Name, "Edit", GlobalContext.PresentationManager.RoleRights))
            {
                btnAdd.Visibility = ViewStates.Gone;
                btnSubmit.Visibility = ViewStates.Gone;
            }
            else
            {

                if (GlobalContext.IsSupervisor)
                {
                    // SingleOrDefault throws if more than one employee shares the ID. If none
                    // matches, the header is not changed.
                    Employee employee = GlobalContext.EmployeeList.Employees.SingleOrDefault(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID);
                    if (employee != null)
                    {
                        txtHeader.Text = employee.Name;
                    }
                }
            }
        }

        private void SetupActions()
        {
            // Each handler runs through Helper.Debounce, which limits how often repeated taps
            // reach the action.
            btnAdd.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var listView = FindViewById<ListView>(Resource.Id.timelistView);
                    ((TimeAdapter)listView.Adapter).AddItem(Date);
                });
            };

            btnSubmit.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var listView = FindViewById<ListView>(Resource.Id.timelistView);
                    var day = new Day();
                    day.Date = Convert.ToDateTime(Date);

                    foreach (Punch item in ((TimeAdapter)listView.Adapter).Items)
                    {
                        // The condition simplifies to IsAdd || IsDelete || IsEdit. A punch with
                        // all three flags false is untouched and is not sent. For example, with
                        // three punches where only one has IsEdit set, Punchs holds just that one.
                        if (!(!item.IsAdd && !item.IsDelete) || item.IsEdit)
                            day.Punchs.Add(item);
                    }

                    // When nothing changed, no request is sent and no result is set.
                    if (day.Punchs.Count > 0)
                    {
                        if (_timeCardService == null)
                        {
                            _timeCardService = new MyTimeCardService();
                        }

                        SupervisorDayDetailUpdateTask task = new SupervisorDayDetailUpdateTask(this, _timeCardService);
                        // The day payload goes as Day.Serialize() output, together with the
                        // credentials and the selected employee.
                        task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, Date.ToString(), GlobalContext.PresentationManager.SelectedEmployeeID, day.Serialize());

                        // The caller that started this screen with request code 999 gets Result.Ok
                        // once the update has been started. The activity stays open.
                        if (RequestCode == 999)
                        {
                            this.SetResult(Result.Ok);
                        }
                    }
                    
                });
            };

            btnBack.Click += (a, b) =>
            {
                // Back only closes this activity; unsubmitted changes in the adapter are dropped
                // with it.
                Helper.Debounce(Finish);
            };
        }

        /// <summary>
        /// Fills every view field used later. If it fails or is skipped, the other steps find those
        /// fields null.
        /// </summary>
        private void SetupLayout()
        {
            btnAdd = FindViewById<Button>(Resource.Id.btnAdd);
            btnPrevoius = FindViewById<Button>(Resource.Id.btnPrevious);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
            txtHeader = FindViewById<TextView>(Resource.Id.txtPunchListHeader);
            btnBack = FindViewById<Button>(Resource.Id.btnBack);
            txtDate = FindViewById<TextView>(Resource.Id.pagerdate);
            txtHours = FindViewById<TextView>(Resource.Id.txtHours);
            txtHourType = FindViewById<TextView>(Resource.Id.txtHourType);
            txtTimeSheetTotalsText = FindViewById<TextView>(Resource.Id.txtTimesheetTotalstext);
            exceptionTV = FindViewById<TextView>(Resource.Id.exceptionTextView);
            exceptionCountTV = FindViewById<TextView>(Resource.Id.exceptionCountTextView);
            warningRL = FindViewById<RelativeLayout>(Resource.Id.warningRelativeLayout);
            exceptionsParentLL = FindViewById<LinearLayout>(Resource.Id.exceptionsParentLinearLayout);
        }

        /// <summary>
        /// Only sets typefaces, so it must run after SetupLayout has assigned the views.
        /// </summary>
        private void SetupFonts()
        {
            txtHours.SetTypeface(Tools.ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            txtHourType.SetTypeface(Tools.ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            txtHeader.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtTimeSheetTotalsText.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            txtDate.SetTypeface(Tools.ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnBack.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            exceptionCountTV.SetTypeface(Tools.ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            exceptionTV.SetTypeface(Tools.ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Builds one row per SumHour from day.GetTotalHoursByType(). The title is the HourType
        /// enum name, and every row carries the day's exception list. A null day gives an empty
        /// list.
        /// </summary>
        private List<ListItem> GetHoursList(Day day)
        {
            var items = new List<ListItem>();

            if (day == null)
                return items;

            foreach (SumHour sumHour in day.GetTotalHoursByType())
            {
                // The hours text follows the app's hour format. In minutes mode it is converted by
                // TimeTools.GetHoursAndMinutesFromDecimalHours. Otherwise it is rounded to two
                // decimals and printed in the current culture, so 7.456 becomes "7.46".
                var item = new ListItem(Enum.GetName(typeof(HourType), sumHour.HourType), TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes ? TimeTools.GetHoursAndMinutesFromDecimalHours(sumHour.Hours) : (Math.Round(sumHour.Hours, 2)).ToString(), day.Exceptions);
                items.Add(item);
            }

            return items;
        }

 	    /// <summary>
 	    /// Replaces everything shown for the day: Normal hours, the other hour types, the punch
 	    /// list and its click handler, and the exceptions area. Within this file it is called only
 	    /// with an empty Day, to clear the screen before fetching.
 	    /// </summary>
 	    public void LoadData(Day day)
        {

            var listView = FindViewById<ListView>(Resource.Id.hourslistView);
            var items = GetHoursList(day);

            string hours = Enum.GetName(typeof(HourType), HourType.Normal);
            // With no Normal row this yields null, which leaves the hours text empty.
            txtHours.Text = items.Where(s => s.Title.Equals(hours)).Select(x => x.Description).FirstOrDefault();

            if (items.Any())
            {
                // The Normal entry, when present, is shown in txtHours and removed so the list
                // holds only the other types.
                ListItem listItem = items.Where(x => x.Title.Equals(Enum.GetName(typeof(HourType), HourType.Normal))).FirstOrDefault();
                // Removing null (no Normal row) returns false and leaves the list unchanged.
                items.Remove(listItem);

                listView.Visibility = ViewStates.Visible;
                listView.Adapter = new HoursAdapter(this, items);

                int itemsHeight = 0;
                // If Normal was the only type, the list stays Visible with an empty adapter and a
                // measured row height of 0.
                if (items.Count != 0)
                {
                    var hoursItemView = listView.Adapter.GetView(0, null, listView);

                    if (hoursItemView != null)
                    {
                        // Measure(0, 0) passes UNSPECIFIED specs, so the row reports its natural
                        // height. Only the first row is measured; that height, the row count and
                        // the divider height go to Helper.GetListHeightReMastered to set the
                        // list's height.
                        hoursItemView.Measure(0, 0);
                        itemsHeight += hoursItemView.MeasuredHeight;
                    }
                }
                listView.LayoutParameters.Height = Helper.GetListHeightReMastered(items.Count, 0, itemsHeight, listView.DividerHeight);
            }
            else
            {
                listView.Visibility = ViewStates.Gone;
            }


            var timeListView = FindViewById<ListView>(Resource.Id.timelistView);
            var punchs = day.Punchs;
            // The adapter is built over day.Punchs, so the punches shown are day.Punchs as it was
            // passed in.
            timeListView.Adapter = new TimeAdapter(this, punchs);

            // Removing the handler before adding it keeps repeated LoadData calls from attaching
            // it more than once. Without this, one tap would open several dialogs.
            timeListView.ItemClick -= timelistView_ItemClick;
            timeListView.ItemClick += timelistView_ItemClick;

            var itemsHeight2 = 0;

            if (punchs.Count != 0)
            {
                var punchesListItem = timeListView.Adapter.GetView(0, null, timeListView);

                if (punchesListItem != null)
                {
                    punchesListItem.Measure(0, 0);
                    itemsHeight2 += punchesListItem.MeasuredHeight;
                }
            }

            timeListView.LayoutParameters.Height = Helper.GetListHeightReMastered(punchs.Count, 0, itemsHeight2, timeListView.DividerHeight);

            // With no exceptions both the warning strip and the list container are hidden;
            // otherwise ShowExceptionList makes both visible.
            if (day.Exceptions.Any())
            {
                ShowExceptionList(day.Exceptions);
            }
            else
            {
                warningRL.Visibility = ViewStates.Gone;
                exceptionsParentLL.Visibility = ViewStates.Gone;
            }
        }
 	 
 	    /// <summary>
 	    /// Adds one horizontal row per exception to exceptionListView, each made of an icon and a
 	    /// text. The badge count includes only unreviewed exceptions: for two reviewed and one
 	    /// unreviewed it shows "1".
 	    /// </summary>
 	    private void ShowExceptionList(List<PunchException> exceptionList)
        {
            LinearLayout linearLayout = FindViewById<LinearLayout>(Resource.Id.exceptionListView);

            exceptionsParentLL.Visibility = exceptionList?.Any() == true ? ViewStates.Visible : ViewStates.Gone;

            exceptionCountTV.Text = exceptionList.Where(x => x.Reviewed == false).Count().ToString();
            warningRL.Visibility = ViewStates.Visible;


            foreach (PunchException exception in exceptionList)
            {
                var exceptionColor = "";
                var exceptionImageSource = 0;
                // Reviewed and unreviewed exceptions get a different circle drawable and text
                // color.
                if (exception.Reviewed)
                {
                    exceptionImageSource = Resource.Drawable.reviewedexceptioncircle;
                    exceptionColor = "#2CA14C";
                }
                else
                {
                    exceptionImageSource = Resource.Drawable.exceptioncircle;
                    exceptionColor = "#FF9F56";
                }

                var exceptionImage = new ImageView(this);
                var imageLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                // The 16dp icon size and the 13dp margins are converted to pixels for the current
                // screen density.
                imageLayoutParams.Width = Helper.ConvertDpToPixel(this, 16);
                imageLayoutParams.Height = Helper.ConvertDpToPixel(this, 16);
                imageLayoutParams.Gravity = GravityFlags.CenterVertical;

                exceptionImage.SetImageResource(exceptionImageSource);
                exceptionImage.LayoutParameters = imageLayoutParams;

                var textLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                textLayoutParams.Gravity = GravityFlags.CenterVertical;
                textLayoutParams.LeftMargin = Helper.ConvertDpToPixel(this, 13);

                var exceptionText = new TextView(this);
                exceptionText.TextSize = Helper.ConvertDpToPixel(this, 6.1f);
                exceptionText.Text = exception.Exception;
                exceptionText.SetTextColor(global::Android.Graphics.Color.ParseColor(exceptionColor));
                exceptionText.SetTypeface(Tools.ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                exceptionText.LayoutParameters = textLayoutParams;

                // Each row fills the parent's width and has a 13dp bottom margin that separates it
                // from the next row.
                var listItemLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);

                var listItem = new LinearLayout(this);
                listItemLayoutParams.BottomMargin = Helper.ConvertDpToPixel(this, 13);
                listItem.LayoutParameters = listItemLayoutParams;
                listItem.Orientation = Orientation.Horizontal;

                listItem.AddView(exceptionImage);
                listItem.AddView(exceptionText);

                linearLayout.AddView(listItem);
            }
        }

        /// <summary>
        /// Recomputes the punch list height in the same way as LoadData, measuring the first row of
        /// the adapter now attached and taking the row count from list. Public; nothing in this
        /// file calls it.
        /// </summary>
        public void ResetTimeHeight(List<Punch> list)
        {
            var timeListView = FindViewById<ListView>(Resource.Id.timelistView);
            var itemsHeight2 = 0;
            if (list.Count != 0)
            {
                var item = timeListView.Adapter.GetView(0, null, timeListView);
                if (item != null)
                {
                    item.Measure(0, 0);
                    itemsHeight2 += item.MeasuredHeight;
                }
            }

            timeListView.LayoutParameters.Height = Helper.GetListHeightReMastered(list.Count, 0, itemsHeight2, timeListView.DividerHeight);
        }

        /// <summary>
        /// Puts day into GlobalContext.ActivePayrollObject.Days in place of the first entry with an
        /// equal Date, at the same index. When no date matches, nothing is added. In DailyDetails
        /// mode it does nothing.
        /// </summary>
        public void UpdatePayrollObject(Day day)
        {
            if (!_isDailyDetails)
            {
                var count = 0;

                foreach (Day item in GlobalContext.ActivePayrollObject.Days)
                {
                    if (item.Date == day.Date)
                    {
                        GlobalContext.ActivePayrollObject.Days.RemoveAt(count);
                        GlobalContext.ActivePayrollObject.Days.Insert(count, day);

                        // The break must follow right after the list is changed. Calling MoveNext
                        // on a List<T> enumerator after such a change throws
                        // InvalidOperationException.
                        break;
                    }

                    count++;
                }
            }
        }

        /// <summary>
        /// Fills overlayParams for one punch. Each of the five cost centers is resolved only when
        /// its label is non-empty, and Job and Task only when their lookups have entries. The Id is
        /// matched against lookup Ids, and the matching entry's Description is used.
        /// </summary>
        private void SelectedCostCenters(Punch punch)
        {
            var cnt = 0;

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
            {
                if (punch.CostCenter1 != null)
                {
                    // ToArray copies the lookup so Array.FindIndex can search it. The index is
                    // then used on the original list, whose order is the same. For example, if the
                    // punch's CostCenter1 matches the entry at index 2, that entry's Description
                    // is used.
                    var index = Array.FindIndex(GlobalContext.PresentationManager.CostCenter1Lookup.ToArray(), w => w.Id == punch.CostCenter1);
                    overlayParams.CostCenter1 = index >= 0 ? GlobalContext.PresentationManager.CostCenter1Lookup[index].Description : "";
                }
                else
                {
                    overlayParams.CostCenter1 = "";
                }
                cnt++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
            {
                if (punch.CostCenter2 != null)
                {
                    var index = Array.FindIndex(GlobalContext.PresentationManager.CostCenter2Lookup.ToArray(), w => w.Id == punch.CostCenter2);
                    overlayParams.CostCenter2 = index >= 0 ? GlobalContext.PresentationManager.CostCenter2Lookup[index].Description : "";
                }
                else
                {
                    overlayParams.CostCenter2 = "";
                }
                cnt++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
            {
                if (punch.CostCenter3 != null)
                {
                    var index = Array.FindIndex(GlobalContext.PresentationManager.CostCenter3Lookup.ToArray(), w => w.Id == punch.CostCenter3);
                    overlayParams.CostCenter3 = index >= 0 ? GlobalContext.PresentationManager.CostCenter3Lookup[index].Description : "";
                }
                else
                {
                    overlayParams.CostCenter3 = "";
                }
                cnt++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
            {
                if (punch.CostCenter4 != null)
                {
                    var index = Array.FindIndex(GlobalContext.PresentationManager.CostCenter4Lookup.ToArray(), w => w.Id == punch.CostCenter4);
                    overlayParams.CostCenter4 = index >= 0 ? GlobalContext.PresentationManager.CostCenter4Lookup[index].Description : "";
                }
                else
                {
                    overlayParams.CostCenter4 = "";
                }
                cnt++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
            {
                if (punch.CostCenter5 != null)
                {
                    var index = Array.FindIndex(GlobalContext.PresentationManager.CostCenter5Lookup.ToArray(), w => w.Id == punch.CostCenter5);
                    overlayParams.CostCenter5 = index >= 0 ? GlobalContext.PresentationManager.CostCenter5Lookup[index].Description : "";
                }
                else
                {
                    overlayParams.CostCenter5 = "";
                }
                cnt++;
            }

            // Job and Task are controlled by whether their lookups have entries, not by a label.
            if (GlobalContext.PresentationManager.JobLookup.Any())
            {
                if (punch.Job != null)
                {
                    var index = Array.FindIndex(GlobalContext.PresentationManager.JobLookup.ToArray(), w => w.Id == punch.Job);
                    overlayParams.Job = index >= 0 ? GlobalContext.PresentationManager.JobLookup[index].Description : "";
                }
                else
                {
                    overlayParams.Job = "";
                }
                cnt++;
            }

            if (GlobalContext.PresentationManager.TaskLookup.Any())
            {
                if (punch.Task != null)
                {
                    var index = Array.FindIndex(GlobalContext.PresentationManager.TaskLookup.ToArray(), w => w.Id == punch.Task);
                    overlayParams.Task = index >= 0 ? GlobalContext.PresentationManager.TaskLookup[index].Description : "";
                }
                else
                {
                    overlayParams.Task = "";
                }
                cnt++;
            }
        }

        /// <summary>
        /// Builds the strings for the punch detail dialog on the UI thread. It then works out the
        /// location text on a thread-pool thread and shows the dialog back on the UI thread. The
        /// 350 is the interval passed to Helper.Debounce.
        /// </summary>
        private void timelistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() => {

                var listView = FindViewById<ListView>(Resource.Id.timelistView);
                Punch item = ((TimeAdapter)listView.Adapter).GetItemAtPosition(e.Position);

                overlayParams = new TimeCardDayOverlayParams();
                SelectedCostCenters(item);

                string punch_str = "";
                // Punch types other than In, Out and Transfer leave the label empty.
                switch (item.PunchType)
                {
                    case (int)PunchType.In: punch_str = "In Punch"; break;
                    case (int)PunchType.Out: punch_str = "Out Punch"; break;
                    case (int)PunchType.Transfer: punch_str = "Transfer Punch"; break;
                }

                // A punch with no time prints as "" and so gives an empty string. Otherwise the
                // text is the date as MM/dd/yy, followed by the time in the format chosen by the
                // saved hour-format setting.
                var time_str = string.IsNullOrWhiteSpace(item.TimePunch.ToString()) ? "" : ((DateTime)item.TimePunch).ToString("MM/dd/yy") + " " + TimeTools.GetTimeFormat((DateTime)item.TimePunch, Helper.RetrieveSettings(this, Constants.SettingHourFormat));
                var location_str = PunchTools.GetLocationStringFromPunchDetails(item.Details);
                var note_str = string.IsNullOrWhiteSpace(item.Note) ? "" : item.Note;
                var entry_str = SupervisorPunch.GetEntryTypeString(item.EntryType);

                // The async lambda runs on a worker thread so that reverse geocoding does not
                // block the UI. Any exception inside it is caught by the try below.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    try
                    {
                        string result = "";

                        // Details that, once trimmed, start with "{" and end with "}" are read as
                        // a JSON LocationEntity and turned into a place name. Any other Details
                        // text is shown as it is. If the JSON gives null coordinates, the location
                        // is "".
                        if (item.Details != null && item.Details.Trim().StartsWith("{") && item.Details.Trim().EndsWith("}")) //Grab placemark
                        {
                            var coords = JsonConvert.DeserializeObject<LocationEntity>(item.Details);
                            if (coords != null)
                            {
                                var place = await GeocoderTask.PlatformGetPlacemarksAsync(Convert.ToDouble(coords.Latitude), Convert.ToDouble(coords.Longitude)).ConfigureAwait(false);
                                //Set Description
                                result = place;
                            }
                        }
                        else //Not json return the description stored
                        {
                            //Set Description
                            result = item.Details;
                        }

                        // The dialog must be built on the UI thread. The geocoding above continues
                        // off it because of ConfigureAwait(false).
                        RunOnUiThread(() => {

                            // msgBox is declared before it is assigned so that the Ok callback can
                            // refer to it and close the dialog.
                            CustomMessageBox msgBox = null;
                            msgBox = new CustomMessageBox(this, overlayParams, item, "Punch Detail Information", punch_str, time_str, entry_str, result, note_str, true, "Ok", () =>
                            {
                                msgBox.Close();
                            });
                            msgBox.Show();

                        });

                    }
                    catch (Exception ex)
                    {
                        // Any failure in the lookup is saved here and no dialog is shown.
                        DataContext.SaveException("TimeSheetDay.timelistView_ItemClick", ex);
                    }

                });
            },350);
        }
    }
}
