/*
 * Shows a read-only view of one time-off request, identified by the "AbsenceID" intent extra, and
 * lets allowed users edit or delete it. OnCreate first sets the content view, then binds the view
 * fields, then fills values, wires the back button and applies typefaces, each step run through
 * the logger. SetupValues creates the presenter and, when the ID is non-zero, fetches the request
 * on a pool thread and builds the cost-centre grid back on the UI thread. The view-interface
 * properties at the bottom format values into the text views and parse them back out. A successful
 * edit is passed back to this screen's caller, and a successful delete closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Android.Views;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Presenters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.UI.Tools;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;
using PresentationManager = ZalroTro.Presentation.Mobile.PresentationManager;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locks the screen to portrait and keeps the soft keyboard hidden when the screen opens.
    /// </summary>
    [global::Android.App.Activity(Label = "AbsenceRequestLocked", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class TimeOffDetailLockedActivity : MainActivity, IAbsenceRequestView
    {
        /// <summary>
        /// Created in SetupValues with this activity as its view, so it works through the
        /// view-interface properties below.
        /// </summary>
        AbsenceRequestPresenter _presenter;
        /// <summary>
        /// Request code given to the edit screen; OnActivityResult reacts only to results that
        /// carry this code.
        /// </summary>
        private int _updateRequestCode = 9;
        /// <summary>
        /// Each wrapped step is reported under this activity's tag; start and finish logging are
        /// switched off, so steps are not traced on entry and exit.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger("TimeOffDetailLockedActivity")
        {
            LogStart = false,
            LogFinish = false
        };
        /// <summary>
        /// Reacts only when the edit screen started with _updateRequestCode returns Ok. The result
        /// code and data are then handed on to this screen's caller and the screen finishes, so the
        /// caller sees the edit. Cancelled edits and other request codes leave the screen as it is.
        /// </summary>
        protected override void OnActivityResult (int requestCode, global::Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == _updateRequestCode && resultCode == global::Android.App.Result.Ok)
            {
                SetResult(resultCode, data);
                Finish();
                SetupCCList();
            }
        }
        /// <summary>
        /// The order of the five steps matters. SetupLayout needs the content view set in step 1,
        /// and SetupValues, SetupActions and SetupFonts all use fields that SetupLayout assigns.
        /// The bundle is logged in serialized form, or as null on a first launch.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            _logger.CatchAndLog("TimeOffDetailActivity.OnCreate", new { Bundle = bundle == null ? null : IntentHelper.Serializable(bundle), Step = 1 }, () =>
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.activity_timeoff_locked);
            });

            _logger.CatchAndLog("TimeOffDetailActivity.SetupLayout", new { Step = 2 }, SetupLayout);
            _logger.CatchAndLog("TimeOffDetailActivity.SetupValues", new { Step = 3 }, SetupValues);
            _logger.CatchAndLog("TimeOffDetailActivity.SetupActions", new { Step = 4 }, SetupActions);
            _logger.CatchAndLog("TimeOffDetailActivity.SetupFonts", new { Step = 5 }, SetupFonts);

        }
        /// <summary>
        /// The checks below read the current text of the status, time and hours views. Anything
        /// meant to change which buttons and rows appear must be written to those views before this
        /// method reaches them.
        /// </summary>
        void SetupValues()
        {
            _presenter = new AbsenceRequestPresenter(this);
            _presenter.OnInitilizePreseneter();
            // Supervisors see the name of the selected employee in the header, found by
            // SelectedEmployeeID in the cached employee list.
            if (GlobalContext.IsSupervisor)
            {
                _txtMainHeaderTex.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID).Name;
            }

            // get data from API
            if (AbsenceRequestID != 0)
            {
                // The request is fetched only for a non-zero ID. A missing extra yields 0, so no
                // fetch runs and the cost-centre grid is not built here.
                Helper.ActionWrapper(this, () =>
                {
                    ThreadPool.QueueUserWorkItem(async _ =>
                    {
                        // Because of ConfigureAwait(false), the code after the await may run on
                        // any thread, so the grid is built inside RunOnUiThread, as Android views
                        // may only be touched on the UI thread.
                        _swagAbsence = await AbsenceRequestsTasks.EmployeeAbsenceGet(AbsenceRequestID).ConfigureAwait(false);
                        this.RunOnUiThread(() =>
                        {
                            SetupCCList();
                        });
                    });
                });
            }
            // Edit and delete are offered in two cases: a supervisor whose role rights include
            // ApproveAbsenceRequest for the absence-requests address, or a non-supervisor viewing
            // a request whose status text is exactly "Pending". For example, a non-supervisor
            // viewing a "Scheduled" request gets neither button, and the row visibility below is
            // left as the layout defines it.
            if ((Helper.IsAuthorizedWithActionAndControl(Constants.EmployeeAbsenceRequestsAddress, string.Empty, "ApproveAbsenceRequest", GlobalContext.PresentationManager.RoleRights) &&
                GlobalContext.IsSupervisor) ||
                (!GlobalContext.IsSupervisor && _txtStatus.Text == "Pending"))
            {
                var button = FindViewById<ImageButton>(Resource.Id.frmClocksEditButton);
                button.Visibility = ViewStates.Visible;
                // Opens the edit screen in edit mode for the same AbsenceID and waits for a result
                // under _updateRequestCode.
                button.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        Intent intent = new Intent();
                        intent.PutExtra("isEdit", true);
                        intent.SetClass(this, typeof(TimeOffDetailActivity));
                        intent.PutExtra("AbsenceID", AbsenceRequestID);
                        StartActivityForResult(intent, _updateRequestCode);
                    });
                };
                ShowDeleteButton();

                // The time row and its divider are hidden only when both start and end time are
                // empty. If either one has text, the row is shown.
                if (string.IsNullOrEmpty(_txtEndTime.Text) && string.IsNullOrEmpty(_txtStartTime.Text))
                {
                    _timeAbsenceLL.Visibility = ViewStates.Gone;
                    _dividerTime.Visibility = ViewStates.Gone;
                }
                else
                {
                    _timeAbsenceLL.Visibility = ViewStates.Visible;
                    _dividerTime.Visibility = ViewStates.Visible;
                }

                // The hours row and its divider follow the hours text: hidden when it is empty,
                // shown otherwise.
                if (string.IsNullOrEmpty(_txtHours.Text))
                {
                    _hoursAbsenceLL.Visibility = ViewStates.Gone;
                    _dividerHours.Visibility = ViewStates.Gone;
                }
                else
                {
                    _hoursAbsenceLL.Visibility = ViewStates.Visible;
                    _dividerHours.Visibility = ViewStates.Visible;
                }
            }
        }
        /// <summary>
        /// The back button closes the screen; the close goes through Helper.Debounce.
        /// </summary>
        void SetupActions()
        {
            _btnBack.Click += (a, b) =>
            {
                Helper.Debounce(Finish);
            };
        }
        /// <summary>
        /// Builds label/description pairs for the cost-centre grid. For each of the five
        /// cost-centre levels, an entry is added only when the manager has a non-empty label for
        /// that level, that level's lookup has entries, and the absence carries an ID for it. Job
        /// and Task use fixed labels and need only a non-empty lookup and an ID. The description
        /// comes from the lookup entry whose Id matches. With no presentation manager or no absence
        /// loaded yet, the result is an empty list.
        /// </summary>
        private List<MenuEntity> GetList(TimeClockEmployeeAbsence swagAbsence)
        {
            PresentationManager presentationManager = GlobalContext.PresentationManager;

            List<MenuEntity> menusList = new List<MenuEntity>();
            if (presentationManager != null)
            {
                // Example: label "Region", a lookup holding Id 7 "North" and an absence with
                // CostCenter1ID 7 together produce the entry ("Region", "North").
                if (!string.IsNullOrEmpty(presentationManager.CostCenterLable1) && presentationManager.CostCenter1Lookup.Any())
                {
                    if (swagAbsence != null && swagAbsence.CostCenter1ID != null)
                    {
                        var lookup = presentationManager.CostCenter1Lookup.Where(x => x.Id == swagAbsence.CostCenter1ID).First();
                        menusList.Add(new MenuEntity(presentationManager.CostCenterLable1, lookup.Description));
                    }
                }
                if (!string.IsNullOrEmpty(presentationManager.CostCenterLable2) && presentationManager.CostCenter2Lookup.Any())
                {
                    if (swagAbsence != null && swagAbsence.CostCenter2ID != null)
                    {
                        var lookup = presentationManager.CostCenter2Lookup.Where(x => x.Id == swagAbsence.CostCenter2ID).First();
                        menusList.Add(new MenuEntity(presentationManager.CostCenterLable2, lookup.Description));
                    }
                }
                if (!string.IsNullOrEmpty(presentationManager.CostCenterLable3) && presentationManager.CostCenter3Lookup.Any())
                {
                    if (swagAbsence != null && swagAbsence.CostCenter3ID != null)
                    {
                        var lookup = presentationManager.CostCenter3Lookup.Where(x => x.Id == swagAbsence.CostCenter3ID).First();
                        menusList.Add(new MenuEntity(presentationManager.CostCenterLable3, lookup.Description));
                    }
                }
                if (!string.IsNullOrEmpty(presentationManager.CostCenterLable4) && presentationManager.CostCenter4Lookup.Any())
                {
                    if (swagAbsence != null && swagAbsence.CostCenter4ID != null)
                    {
                        var lookup = presentationManager.CostCenter4Lookup.Where(x => x.Id == swagAbsence.CostCenter4ID).First();
                        menusList.Add(new MenuEntity(presentationManager.CostCenterLable4, lookup.Description));
                    }
                }
                if (!string.IsNullOrEmpty(presentationManager.CostCenterLable5) && presentationManager.CostCenter5Lookup.Any())
                {
                    if (swagAbsence != null && swagAbsence.CostCenter5ID != null)
                    {
                        var lookup = presentationManager.CostCenter5Lookup.Where(x => x.Id == swagAbsence.CostCenter5ID).First();
                        menusList.Add(new MenuEntity(presentationManager.CostCenterLable5, lookup.Description));
                    }
                }
                // Unlike the cost centres, Job and Task entries do not depend on a configured
                // label.
                if (presentationManager.JobLookup.Any())
                {
                    if (swagAbsence != null && swagAbsence.JobID != null)
                    {
                        var lookup = presentationManager.JobLookup.Where(x => x.Id == swagAbsence.JobID).First();
                        menusList.Add(new MenuEntity("Job", lookup.Description));
                    }
                }
                if (presentationManager.TaskLookup.Any())
                {
                    if (swagAbsence != null && swagAbsence.TimeClockDivisionTaskID != null)
                    {
                        var lookup = presentationManager.TaskLookup.Where(x => x.Id == swagAbsence.TimeClockDivisionTaskID).First();
                        menusList.Add(new MenuEntity("Task", lookup.Description));
                    }
                }
            }
            return menusList;
        }
        /// <summary>
        /// Looks up the absence-policy row with the given id in the local database; the connection
        /// is disposed when the using block ends. A match is shown as "Code - Description", for
        /// example Code "VAC" and Description "Vacation" give "VAC - Vacation". With no match the
        /// method returns "Select Type".
        /// </summary>
        private string GetAbsencePolicyDisplay(int polcyID)
        {
            using (var db = new DataContext().GetDataContextConnection())
            {
                var selectedAbsenceType = db.Table<LookupEntity>().Where(a => a.LookupType == (int)Enums.LookupType.AbsencePolicies && a.Id == polcyID).FirstOrDefault();
                if (selectedAbsenceType != null)
                {
                    return selectedAbsenceType.Code + " - " + selectedAbsenceType.Description;
                }
                else
                {
                    return "Select Type";
                }
            }
        }
        /// <summary>
        /// Lays the cost centres out in a two-column grid built from _swagAbsence. Each call
        /// creates a new layout manager and a new adapter, so the grid shows whatever the absence
        /// holds at that moment.
        /// </summary>
        void SetupCCList()
        {
            _layoutManager = new GridLayoutManager(this, 2);
            _costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            _costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            _costCenterRV.SetLayoutManager(_layoutManager);
            var menusList = GetList(_swagAbsence);
            var adapter = new CostCenterAdapter(this, menusList, _layoutManager, false, false);
            _costCenterRV.SetAdapter(adapter);
        }
        /// <summary>
        /// Binds every view field used by the rest of the class, so it must run before SetupValues,
        /// SetupActions and SetupFonts. _frmAbsenceBack and _btnBack resolve the same view id, as
        /// do _frmAbsenceRequestLockedDateLable and _txtDate.
        /// </summary>
        void SetupLayout()
        {
            _frmAbsenceBack = FindViewById<Button>(Resource.Id.frmAbsenceLockedBack);
            _txtMainHeaderTex = FindViewById<TextView>(Resource.Id.txtMainHeaderTex);
            _frmAbsenceRequestLockedLable = FindViewById<TextView>(Resource.Id.frmAbsenceRequestLockedLable);
            _selectType = FindViewById<TextView>(Resource.Id.selectType);
            _frmAbsenceRequestLockedDateLable = FindViewById<TextView>(Resource.Id.txtDate);
            _frmAbsenceRequestLockedTimeLable = FindViewById<TextView>(Resource.Id.frmAbsenceRequestLockedTimeLable);
            _frmAbsenceRequestLockedHoursLable = FindViewById<TextView>(Resource.Id.frmAbsenceRequestLockedHoursLable);
            _frmAbsenceRequestLockedNoteLable = FindViewById<TextView>(Resource.Id.frmAbsenceRequestLockedNoteLable);
            _dateTitleTv = FindViewById<TextView>(Resource.Id.dateTitleTV);
            _deleteButton = FindViewById<Button>(Resource.Id.deleteButton);
            _txtStatus = FindViewById<TextView>(Resource.Id.txtStatus);
            _txtDate = FindViewById<TextView>(Resource.Id.txtDate);
            _txtEndTime = FindViewById<TextView>(Resource.Id.txtEndTime);
            _txtHours = FindViewById<TextView>(Resource.Id.txtHours);
            _txtNote = FindViewById<TextView>(Resource.Id.txtNote);
            _txtStartTime = FindViewById<TextView>(Resource.Id.txtStartTime);
            _txtTimeSeprator = FindViewById<TextView>(Resource.Id.txtTimeSeprator);
            _btnPolicyType = FindViewById<Button>(Resource.Id.policyTypeBtn);
            _btnBack = FindViewById<Button>(Resource.Id.frmAbsenceLockedBack);
            _timeAbsenceLL = FindViewById<LinearLayout>(Resource.Id.timeAbsenceLL);
            _dividerTime = FindViewById<View>(Resource.Id.dividerTime);
            _hoursAbsenceLL = FindViewById<LinearLayout>(Resource.Id.hoursAbsenceLL);
            _dividerHours = FindViewById<View>(Resource.Id.dividerHours);
            _statusIconIV = FindViewById<AppCompatImageView>(Resource.Id.statusIV);
            _costCenterRV = FindViewById<RecyclerView>(Resource.Id.absence_BounceListView);

        }
        /// <summary>
        /// Labels, buttons and the note get the regular typeface; the status, policy, date, time
        /// and hours values get the medium one.
        /// </summary>
        void SetupFonts()
        {
            _btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAbsenceBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAbsenceRequestLockedLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _selectType.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAbsenceRequestLockedDateLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAbsenceRequestLockedTimeLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAbsenceRequestLockedHoursLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAbsenceRequestLockedNoteLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtStatus.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _btnPolicyType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtDate.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtEndTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtHours.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtStartTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtTimeSeprator.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dateTitleTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _deleteButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }
        /// <summary>
        /// Shows a progress dialog and calls the delete task from a pool thread, passing a success
        /// callback and a failure callback. On success, a non-supervisor's screen sets an Ok result
        /// for its caller before finishing, while a supervisor's screen finishes without setting a
        /// result.
        /// </summary>
        void DeleteRequest()
        {
            var _progressDialog = new CustomProgressDialog(this, "Deleting Time Off Request In Progress...");
            _progressDialog.Show();
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await AbsenceRequestsTasks.Delete(AbsenceRequestID, () =>
                {
                    Helper.Success(
                        this,
                        "Successfully deleted your request.",
                        _progressDialog,
                        () =>
                        {
                            if (!GlobalContext.IsSupervisor)
                            {
                                SetResult(global::Android.App.Result.Ok);
                            }
                            Finish();
                        });
                },
                () =>
                {
                    // Helper.Failed receives DeleteRequest itself as the retry action; each retry
                    // starts over with a new progress dialog.
                    var message = "Unfortunately there was a server communication error while deleting your request, would you like to try again?";
                    Helper.Failed(this, message, _progressDialog, DeleteRequest);
                }).ConfigureAwait(false);
            });
        }
        /// <summary>
        /// Shows the delete button and attaches a confirmation prompt. The dialog is built inside
        /// RunOnUiThread; it cannot be dismissed except by its No and Yes buttons, and Yes closes
        /// it before the delete starts.
        /// </summary>
        void ShowDeleteButton()
        {
            _deleteButton.Visibility = ViewStates.Visible;
            _deleteButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    RunOnUiThread(() =>
                    {
                        _overlay = new CustomMessageBox
                        (
                            this,
                            "Delete Pending Request",
                            "Would you like to delete this pending request?",
                            CustomMessageBox.MessageType.Information,
                            showCancelButton: true,
                            showOkButton: true,
                            showNeutralButton: false,
                            cancelButtonText: "No",
                            okButtonText: "Yes",
                            allowClose: false,
                            cancelEvent: () =>
                            {
                                _overlay.Close();
                            },
                            okEvent: () =>
                            {
                                _overlay.Close();
                                DeleteRequest();
                            },
                            neutralEvent: null
                        );
                        _overlay.Show();
                    });
                });
            };
        }
        /// <summary>
        /// Kept as a field so the confirmation dialog's own button callbacks can close it.
        /// </summary>
        CustomMessageBox _overlay;
        Button _frmAbsenceBack, _deleteButton, _btnPolicyType, _btnBack;
        TextView _txtMainHeaderTex, _frmAbsenceRequestLockedLable, _selectType, _frmAbsenceRequestLockedDateLable, _frmAbsenceRequestLockedTimeLable, _frmAbsenceRequestLockedHoursLable;
        TextView _dateTitleTv, _txtStartTime, _txtTimeSeprator, _frmAbsenceRequestLockedNoteLable, _txtStatus, _txtDate, _txtEndTime, _txtHours, _txtNote;
        LinearLayout _timeAbsenceLL, _hoursAbsenceLL;
        View _dividerTime, _dividerHours;
        AppCompatImageView _statusIconIV;
        RecyclerView _costCenterRV;
        GridLayoutManager _layoutManager;

        // Interface Implementation
        public int AbsenceRequestID { get { return Intent.GetIntExtra("AbsenceID", 0); } }
        /// <summary>
        /// Filled by the fetch in SetupValues. Until that fetch completes it is null, and GetList
        /// then returns an empty list.
        /// </summary>
        TimeClockEmployeeAbsence _swagAbsence;
        /// <summary>
        /// Empty on this screen.
        /// </summary>
        public void LoadView() { }
        /// <summary>
        /// Reads and writes the policy button's text directly.
        /// </summary>
        public string AbsencePolicyType
        {
            get
            {
                return _btnPolicyType.Text;
            }
            set
            {
                _btnPolicyType.Text = value;
            }
        }
        /// <summary>
        /// The setter formats the time using the stored hour-format setting and ignores null, so
        /// the earlier text stays. The getter parses the text back with DateTime.Parse and returns
        /// null when the text is empty.
        /// </summary>
        public DateTime? EndTime
        {
            get
            {
                if (string.IsNullOrEmpty(_txtEndTime.Text))
                {
                    return null;
                }
                else
                {
                    return DateTime.Parse(_txtEndTime.Text);
                }
            }
            set
            {
                if (value != null)
                {
                    var hrsFormat = Helper.RetrieveSettings(this, Constants.SettingHourFormat);
                    _txtEndTime.Text = TimeTools.GetTimeFormat((DateTime)value, hrsFormat);
                }
            }
        }
        /// <summary>
        /// When TimeTools reports the Decimal hour format, the setter converts the value with
        /// GetHoursAndMinutesFromDecimalHours; otherwise it rounds to two places, e.g. 7.456
        /// becomes "7.46". The getter parses the text with decimal.Parse, and empty text gives
        /// null.
        /// </summary>
        public decimal? Hours
        {
            get
            {
                if (string.IsNullOrEmpty(_txtHours.Text))
                {
                    return null;
                }
                else
                {
                    return decimal.Parse(_txtHours.Text);
                }
            }
            set
            {
                if (value != null)
                {
                    if (TimeTools.GetHourFormat() == (int)Enums.HourFormat.Decimal)
                    {
                        _txtHours.Text = TimeTools.GetHoursAndMinutesFromDecimalHours((decimal)value);
                    }
                    else
                    {
                        _txtHours.Text = Math.Round((decimal)value, 2).ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Reads and writes the note view's text directly.
        /// </summary>
        public string Note
        {
            get
            {
                return _txtNote.Text;
            }
            set
            {
                _txtNote.Text = value;
            }
        }
        /// <summary>
        /// The setter writes the date as a long date string in the current culture; the getter
        /// parses that text back with DateTime.Parse. A null value leaves the earlier text in
        /// place.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                if (string.IsNullOrEmpty(_txtDate.Text))
                {
                    return null;
                }
                else
                {
                    return DateTime.Parse(_txtDate.Text);
                }
            }
            set
            {
                if (value != null)
                {
                    _txtDate.Text = ((DateTime)value).ToLongDateString();
                }
            }
        }
        /// <summary>
        /// Works like EndTime: the value is formatted by the hour-format setting, and empty text
        /// reads back as null.
        /// </summary>
        public DateTime? StartTime
        {
            get
            {
                if (string.IsNullOrEmpty(_txtStartTime.Text))
                {
                    return null;
                }
                else
                {
                    return DateTime.Parse(_txtStartTime.Text);
                }
            }
            set
            {
                if (value != null)
                {
                    var hrsFormat = Helper.RetrieveSettings(this, Constants.SettingHourFormat);
                    _txtStartTime.Text = TimeTools.GetTimeFormat((DateTime)value, hrsFormat);
                }
            }
        }
        /// <summary>
        /// The setter writes the enum member's name as the status text, which is the text
        /// SetupValues compares with "Pending". It then picks the matching icon for Pending,
        /// Scheduled, Used or Decline; any other name leaves the icon unchanged.
        /// </summary>
        public AbsenceRequestStatus Status
        {
            get
            {
                return AbsenceRequestStatus.Pending;
            }
            set
            {
                _txtStatus.Text = Enum.GetName(typeof(AbsenceRequestStatus), value);
                switch (_txtStatus.Text)
                {
                    case "Pending":
                        _statusIconIV.SetImageResource(Resource.Drawable.ClocksPending);
                        break;
                    case "Scheduled":
                        _statusIconIV.SetImageResource(Resource.Drawable.ClocksScheduled);
                        break;
                    case "Used":
                        _statusIconIV.SetImageResource(Resource.Drawable.ClocksUsed);
                        break;
                    case "Decline":
                        _statusIconIV.SetImageResource(Resource.Drawable.ClocksDecline);
                        break;
                }
            }
        }

        /// <summary>
        /// Empty on this screen.
        /// </summary>
        public void SubmitView() { }
    }
}
