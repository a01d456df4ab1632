/*
 * Shows an employee's time card for one payroll period: the totals for each hour type, one row per
 * day, and an approve or decline button, all read from GlobalContext.ActivePayrollObject.
 * OnCreateView binds the views and, when a payroll id is set, starts a PayrollTask with this
 * fragment as its ITimeCardAsyncResponse. ReloadTimeCard then redraws the whole screen from the
 * active payroll. The next, previous and pay-period picker paths each start the same PayrollTask
 * with a different payroll id. Approval can go through the signature activity: OnActivityResult
 * stores the signature and calls OnApproveButtonClick again, which then runs ApproveTask.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using WebService.ZalroTroMobileTimeCardService;
using Fragment = Android.App.Fragment;
namespace ZalroTro.Mobile.Android
{
    public class EmTimeCardFragment : Fragment, ITimeCardAsyncResponse
    {
        /// <summary>
        /// Created lazily wherever a task is started, then reused by every PayrollTask and
        /// ApproveTask this fragment runs.
        /// </summary>
        private TimeCardService _timeCardService;
        /// <summary>
        /// Assigned in OnAttach, which Android calls before OnCreateView. It is the context for
        /// tasks, dialogs, intents and the EmMainActivity casts.
        /// </summary>
        private Activity mActivity;
        private View mView;
        /// <summary>
        /// Request code that lets OnActivityResult tell the signature activity's result apart from
        /// the day screen, which uses request code 0.
        /// </summary>
        private const int SignatureResult = 100;

        /// <summary>
        /// Builds one row per summed hour type, including the Total row that ReloadTimeCard later
        /// separates out. The row title is the HourType enum name. The value is hours-and-minutes
        /// text in minutes format; otherwise it is decimal hours rounded to two places, so 7.456
        /// shows as 7.46.
        /// </summary>
        private List<ListItem> GetHoursList()
        {
            var items = new List<ListItem>();
            foreach (SumHour h in GlobalContext.ActivePayrollObject.GetTotalHoursByType())
            {
                ListItem item = new ListItem
                (
                Enum.GetName(typeof(HourType), h.HourType),
                TimeTools.GetHourFormat() == (int)Enums.HourFormat.Minutes ? TimeTools.GetHoursAndMinutesFromDecimalHours(h.Hours) : Math.Round(h.Hours, 2).ToString()
                );
                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// One row per day of the active payroll, carrying that day's exceptions. The title format
        /// matters because listView_ItemClick passes it as the "Date" extra to the day screen.
        /// </summary>
        private List<ListItem> GetList()
        {
            var items = new List<ListItem>();
            foreach (Day day in GlobalContext.ActivePayrollObject.Days)
            {
                ListItem item = new ListItem
                    (
                    day.Date.ToString("ddd MM/dd/yyyy"),
                    day.GetDateHourDisplay(TimeTools.GetHourFormat()),
                    day.Exceptions
                    );

                items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Keeps only payrolls whose description, up to the first '-', converts to a date no later
        /// than seven days from today. A period starting exactly seven days ahead is kept; one
        /// starting eight days ahead is dropped. Returns null when DroidGlobalContext.PayrollList
        /// is null.
        /// </summary>
        private List<LookupEntity> GetPayrollListToDisplay()
        {
            var payrollListToDisplay = DroidGlobalContext.PayrollList?
                                .Where(item => Convert.ToDateTime((item.Description.Split('-')[0]).ToString()).Date <= 
                                DateTime.Now.Date.AddDays(7))
                                .ToList();
            return payrollListToDisplay;
        }

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Check which request we're responding to
            if (resultCode == Result.Ok)
            {
                // Only a successful result from the signature screen is acted on. Cancelled
                // results and results from the day screen fall through.
                if (requestCode == SignatureResult)
                {
                    // Storing the signature first makes the second pass through
                    // OnApproveButtonClick skip the signature prompt and send this value.
                    _signature = data.GetStringExtra("Signature64");
                    OnApproveButtonClick();
                }
            }
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }
        Button btnApproved;
        TextView txtHours, txtHourType, approveTV;
        LinearLayout dateLL;
        RelativeLayout timeCardApproved;
        /// <summary>
        /// The body runs inside Helper.ActionWrapper, and the inflated view is returned afterwards.
        /// The fields above are filled here and are reused by the setup, reload and button methods.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                base.OnCreateView(inflater, container, savedInstanceState);

                mView = inflater.Inflate(Resource.Layout.frmEmTimeCardApproved, container, false);
                txtHours = mView.FindViewById<TextView>(Resource.Id.TotalHoursRegularTV);
                txtHourType = mView.FindViewById<TextView>(Resource.Id.TotalHoursTV);
                dateLL = mView.FindViewById<LinearLayout>(Resource.Id.rangeDateLL);
                timeCardApproved = mView.FindViewById<RelativeLayout>(Resource.Id.approvedRY);
                approveTV = mView.FindViewById<TextView>(Resource.Id.ApproveTV);

                // Keeps the left menu highlighting the time card entry when this fragment is
                // reached without going through that menu item.
                if (((EmMainActivity)mActivity).selectedFragment.Equals("TIME CARD") == false)
                {
                    Helper.ChangeLeftMenuSelection("TIME CARD", ((EmMainActivity)mActivity).adapter.listViews);
                }
                // A payroll id of zero means none is selected, so no task runs and the view stays
                // as inflated.
                if (GlobalContext.PresentationManager?.CurrentPayrollID != 0)
                {

                    if (_timeCardService == null)
                        _timeCardService = new TimeCardService();

                    // The task gets the approved layout and this fragment as its response target.
                    PayrollTask task = new PayrollTask(mActivity, _timeCardService, timeCardApproved, this);
                    task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager?.CurrentPayrollID, GlobalContext.PresentationManager.SelectedEmployeeID);
                }

                // SetupActions must run before SetupFont, because SetupFont styles btnApproved and
                // that field is only assigned inside SetupActions.
                SetupActions();
                SetupFont();
            });

            return mView;
        }

        private void SetupFont()
        {
            TextView txtEmployeeNameL = mView.FindViewById<TextView>(Resource.Id.EmployeeNameLTV);
            TextView rangeTextView = mView.FindViewById<TextView>(Resource.Id.rangeDateTextView);
            TextView txtHoursLabel = mView.FindViewById<TextView>(Resource.Id.TotalHoursLTV);
            txtEmployeeNameL.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            rangeTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtHoursLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnApproved.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            txtHours.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            txtHourType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            approveTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Wires the menu, approve, next, previous and pay-period controls. Every tap goes through
        /// a debounce or throttle, so quick repeated taps do not open several dialogs or start
        /// several tasks.
        /// </summary>
        private void SetupActions()
        {
            //------------------side menu------------------
            Button menubutton = mView.FindViewById<Button>(Resource.Id.BtnLeftSlideMenu);
            menubutton.Click += (s, e) =>
            {
                Helper.Debounce(() =>
                {
                    ((EmMainActivity)Activity).OpenSideMenu();
                }, 350);
            };

            //------------------approve button action------------------
            btnApproved = mView.FindViewById<Button>(Resource.Id.ApprovedButton);
            // A single throttle is created per view and captured by the handler, so every tap on
            // this button shares the same 450 ms window.
            LeadingThrottle approveButtonClickDebounce = new LeadingThrottle(450);
            btnApproved.Click += (s, e) => approveButtonClickDebounce.Execute(OnApproveButtonClick);

            //---------------- Change Payroll --------------------
            //Next button clicked
            Button nextButton = mView.FindViewById<Button>(Resource.Id.NextButton);
            RelativeLayout nextBtnRelativeLyt = mView.FindViewById<RelativeLayout>(Resource.Id.nextBtnRelativeLayout);
            // The button and its surrounding layout share one handler, so a tap on either moves to
            // the next payroll.
            nextButton.Click += NextButton_Click;
            nextBtnRelativeLyt.Click += NextButton_Click;

            //Previous button clicked
            Button previousButton = mView.FindViewById<Button>(Resource.Id.PreviousButton);
            RelativeLayout preButtonRelativelyt = mView.FindViewById<RelativeLayout>(Resource.Id.prevtBtnRelativeLayout);
            previousButton.Click += PreviousButton_Click;
            preButtonRelativelyt.Click += PreviousButton_Click;

            //Select payroll clicked
            dateLL.Click += (s, e) =>
            {
                Helper.Debounce(() =>
                {
                    ShowPayrollListDialog();
                }, 350);
            };
        }

        /// <summary>
        /// A NextPayrollID of zero means there is no later payroll, so a message box is shown.
        /// Otherwise the next payroll loads through the same PayrollTask path as OnCreateView.
        /// </summary>
        private void NextButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (GlobalContext.ActivePayrollObject.NextPayrollID == 0)
                {
                    // The variable is declared before it is assigned so that the okEvent lambda
                    // can capture it and close the box it belongs to.
                    CustomMessageBox messageBox = null;
                    messageBox = new CustomMessageBox(
                        mActivity,
                        "Payroll Selection",
                        "This is the last payroll available!",
                        CustomMessageBox.MessageType.Error,
                        showCancelButton: false,
                        showOkButton: true,
                        okButtonText: "Ok",
                        okEvent: () =>
                        {
                            messageBox.Close();
                        }, allowClose: false);
                    messageBox.Show();
                }
                else
                {
                    if (_timeCardService == null)
                        _timeCardService = new TimeCardService();
                    PayrollTask task = new PayrollTask(
                        mActivity,
                        _timeCardService,
                        timeCardApproved,
                        this
                        );
                    task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.ActivePayrollObject.NextPayrollID, GlobalContext.PresentationManager.SelectedEmployeeID);
                }
            }, 350);
        }

        /// <summary>
        /// Mirror of NextButton_Click, using PreviousPayrollID; zero means the current payroll is
        /// the first one available.
        /// </summary>
        private void PreviousButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (GlobalContext.ActivePayrollObject.PreviousPayrollID == 0)
                {
                    CustomMessageBox messageBox = null;
                    messageBox = new CustomMessageBox(
                        mActivity,
                        "Payroll Selection",
                        "This is the 1st payroll available!",
                        CustomMessageBox.MessageType.Error,
                        showCancelButton: false,
                        showOkButton: true,
                        okButtonText: "Ok",
                        okEvent: () =>
                        {
                            messageBox.Close();
                        }, allowClose: false);
                    messageBox.Show();
                }
                else
                {
                    if (_timeCardService == null)
                        _timeCardService = new TimeCardService();

                    PayrollTask task = new PayrollTask(
                        mActivity,
                        _timeCardService,
                        timeCardApproved,
                        this
                        );
                    task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.ActivePayrollObject.PreviousPayrollID, GlobalContext.PresentationManager.SelectedEmployeeID);
                }
            }, 350);
        }

        /// <summary>
        /// Redraws everything from the active payroll in this order: period range, header total,
        /// per-type list, day list, then button state. Because it reads mView and the bound fields,
        /// it relies on OnCreateView having run.
        /// </summary>
        public void ReloadTimeCard()
        {
            TextView rangeTextView = mView.FindViewById<TextView>(Resource.Id.rangeDateTextView);
            rangeTextView.Text = GlobalContext.ActivePayrollObject.PeriodBegin.ToShortDateString() + " - " + GlobalContext.ActivePayrollObject.PeriodEnd.ToShortDateString();
            List<ListItem> dataList = GetHoursList();
            ListView hoursList = mView.FindViewById<ListView>(Resource.Id.hoursListView);

            string hours = Enum.GetName(typeof(HourType), HourType.Total);
            // The header shows the Total row's value, or null when the list has no Total row.
            txtHours.Text = dataList.Where(s => s.Title.Equals(hours)).Select(x => x.Description).FirstOrDefault();

            if (dataList.Any())
            {
                // Takes the Total row out of the adapter data, since the header already shows it.
                // This assumes a Total row exists whenever any row does.
                ListItem hourss = dataList.Where(x => x.Title.Equals(Enum.GetName(typeof(HourType), HourType.Total))).First();
                dataList.Remove(hourss);
                // Switch base on how many are in dataList
                hoursList.Visibility = ViewStates.Visible;
                hoursList.Adapter = new HoursAdapter(mActivity, dataList);
                int totalHeight = 0;

                if (dataList.Count > 0)
                {
                    // Only the first row is measured, with unspecified measure specs. Its height,
                    // the row count and the divider height then give a fixed list height through
                    // Helper.GetListHeightReMastered. If only Total was present, the count is 0
                    // and the measured height stays 0.
                    View listItem = hoursList.Adapter.GetView(0, null, hoursList);
                    if (listItem != null)
                    {
                        listItem.Measure(0, 0);
                        totalHeight += listItem.MeasuredHeight; //we need to get item height
                    }
                }
                hoursList.LayoutParameters.Height = Helper.GetListHeightReMastered(dataList.Count, 0, totalHeight, hoursList.DividerHeight);
            }
            else
            {
                hoursList.Visibility = ViewStates.Gone;
            }

            //Loads day and hours list
            ListView dayList = mView.FindViewById<ListView>(Resource.Id.listView);
            List<ListItem> dayDataList = GetList();
            dayList.Adapter = new TimeSheetAdapter(mActivity, dayDataList);
            // Removing the handler before adding it keeps repeated reloads on the same ListView
            // from attaching it twice. Otherwise one tap would open the day screen several times.
            dayList.ItemClick -= listView_ItemClick;
            dayList.ItemClick += listView_ItemClick;
            int dayTotalHeight = 0;
            if (dayDataList.Count > 0)
            {
                View listItem = dayList.Adapter.GetView(0, null, dayList);
                if (listItem != null)
                {
                    listItem.Measure(0, 0);
                    dayTotalHeight += listItem.MeasuredHeight; //we need to get item height
                }
            }
            // Same fixed-height calculation as the hours list, measured from the first day row.
            dayList.LayoutParameters.Height = Helper.GetListHeightReMastered(dayDataList.Count, 0, dayTotalHeight, dayList.DividerHeight);
            UpdateButton(GlobalContext.ActivePayrollObject.ISEmployeeApproved);
        }

        /// <summary>
        /// Approved cards show "Decline", which stays visible only while no admin or supervisor has
        /// approved, the card is not locked and employee approval is required. Unapproved cards
        /// show "Approve", visible only when employee approval is required. OnApproveButtonClick
        /// reads this text back to decide what to send.
        /// </summary>
        public void UpdateButton(bool approved)
        {
            if (approved)
            {
                btnApproved.Text = "Decline";
                if (!GlobalContext.ActivePayrollObject.IsAdminApproved && !GlobalContext.ActivePayrollObject.IsSupervisorApproved && !GlobalContext.ActivePayrollObject.IsLocaked && GlobalContext.PresentationManager.TimeSheetEmployeeNeedApproval)
                {
                    btnApproved.Visibility = ViewStates.Visible;
                }
                else
                {
                    btnApproved.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                btnApproved.Text = "Approve";
                if (!GlobalContext.PresentationManager.TimeSheetEmployeeNeedApproval)
                {
                    btnApproved.Visibility = ViewStates.Gone;
                }
                else
                {
                    btnApproved.Visibility = ViewStates.Visible;
                }
            }
        }
        /// <summary>
        /// Empty means no signature has been captured yet. It is set by OnActivityResult and
        /// cleared as soon as an ApproveTask starts.
        /// </summary>
        string _signature = "";
        /// <summary>
        /// Decides between approve and decline from the button text, then takes one of three paths:
        /// an error when no payroll is loaded, a signature prompt when a signature is required and
        /// missing, or an ApproveTask call.
        /// </summary>
        private void OnApproveButtonClick()
        {
            Button approveBtn = mView.FindViewById<Button>(Resource.Id.ApprovedButton);
            var isApproved = true;
            // "Decline" means the employee has already approved, so this tap sends isApproved as
            // false.
            if (approveBtn.Text == "Decline")
            {
                isApproved = false;
            }

            if (GlobalContext.ActivePayrollObject.CurrentPayrollID == 0)
            {
                CustomMessageBox dialog = null;
                dialog = new CustomMessageBox(
                    mActivity,
                    "Payroll Selection",
                    "No Payroll Selected",
                    CustomMessageBox.MessageType.Error,
                    showCancelButton: false,
                    showOkButton: true,
                    okButtonText: "OK",
                    okEvent: () =>
                    {
                        dialog.Close();
                    }, allowClose: false);
                dialog.Show();
            }
            else if (GlobalContext.PresentationManager.TimeSheetEmployeeNeedSignature && string.IsNullOrEmpty(_signature))
            {
                Intent addlintent = new Intent();
                addlintent.SetClass(mActivity, typeof(EmployeeTimeCardSignature));
                StartActivityForResult(addlintent, SignatureResult);
            }
            else
            {
                if (_timeCardService == null)
                    _timeCardService = new TimeCardService();
                ApproveTask task = new ApproveTask(mActivity, _timeCardService, this);
                task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.ActivePayrollObject.CurrentPayrollID, isApproved, _signature);
                // Clearing right after the task starts means the next approval or decline asks for
                // a new signature.
                _signature = "";
            }
        }

        /// <summary>
        /// Opens the day screen for the tapped row, passing the row title as "Date", with request
        /// code 0.
        /// </summary>
        private void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                var list = this.mView.FindViewById<ListView>(Resource.Id.listView);
                ListItem item = ((TimeSheetAdapter)list.Adapter).GetItemAtPosition(e.Position);
                Intent addlintent = new Intent();
                addlintent.SetClass(mActivity, typeof(TimeSheetDay));
                addlintent.PutExtra("Date", item.Title);
                StartActivityForResult(addlintent, 0);
            }, 350);
        }


        /// <summary>
        /// Lists the payrolls from GetPayrollListToDisplay. Each entry starts a PayrollTask for
        /// that payroll's id and closes the dialog. The entry lambdas run only on tap, after dialog
        /// has been assigned, so they close the right dialog.
        /// </summary>
        private void ShowPayrollListDialog()
        {
            var payrollListToDisplay = GetPayrollListToDisplay();
            ActionTitlesCustomDialog dialog = null;
            List<ActionTitle> actionTitlesCollection = payrollListToDisplay?.Select(item => new ActionTitle
            {
                Title = item.Description,
                Action = () =>
                {
                    if (_timeCardService == null)
                        _timeCardService = new TimeCardService();

                    PayrollTask task = new PayrollTask(
                        mActivity,
                        _timeCardService,
                        timeCardApproved,
                        this
                        );
                    task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, item.Id, GlobalContext.PresentationManager.SelectedEmployeeID);
                    dialog.Close();
                }
            }).ToList();

            dialog = new ActionTitlesCustomDialog(mActivity, actionTitlesCollection, "Select Pay Period");
            dialog.Show();
        }
    }
}
