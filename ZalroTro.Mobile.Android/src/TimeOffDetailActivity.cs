/*
 * Shows one time-off (absence) request and lets the user create or edit it. The activity is the
 * view for AbsenceRequestPresenter, which reads and writes the form through the public properties,
 * each backed by the text of a field. Dates and times come from picker dialogs. The policy type
 * and the cost-center, job and task rows are chosen in LookupEntityForm and handled in
 * OnActivityResult. Submitting has the presenter post and validate the form, then builds an
 * EmployeeAbsencePutModel on a thread-pool thread, resolves row texts to lookup IDs and sends it.
 * Succeed and DidFail switch back to the UI thread, and success returns Result.Ok to the caller.
 */
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AuditApp.Android;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Presenters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Java.Lang;
using Math = System.Math;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locks the screen to portrait, starts with the soft keyboard hidden and uses a theme without
    /// a title bar.
    /// </summary>
    [Activity(Label = "AbsenceRequest", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden, Theme="@android:style/Theme.NoTitleBar")]
    public class TimeOffDetailActivity : MainActivity, IAbsenceRequestView
    {
        /// <summary>
        /// Start and finish logging are off. OnCreate routes each setup step through this logger
        /// with a step number in its context object.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("TimeOffDetailActivity"){LogStart = false, LogFinish = false};
        /// <summary>
        /// Holds the request loaded from the server when AbsenceRequestID is non-zero. It stays
        /// null for a new request. It is assigned on a thread-pool thread in SetupValues, and
        /// SubmitView copies only its ActualRequestDate.
        /// </summary>
        private TimeClockEmployeeAbsence swagAbsence;
        /// <summary>
        /// Reused across submits, including retries from DidFail. Each submit replaces its
        /// EmployeeAbsence and overwrites EndDate.
        /// </summary>
        private readonly EmployeeAbsencePutModel employeeAbsenceModel = new EmployeeAbsencePutModel();
        /// <summary>
        /// These view properties call FindViewById on every access, so they only work after
        /// SetContentView has run in OnCreate.
        /// </summary>
        private Button btnPolicyType => FindViewById<Button>(Resource.Id.aformBtnAbsencePolicyType);
        private EditText txtEndDate => FindViewById<EditText>(Resource.Id.aformTxtEndDate);
        private EditText txtEndTime => FindViewById<EditText>(Resource.Id.aformTxtEndTime);
        private EditText txtHours => FindViewById<EditText>(Resource.Id.aformTxtHours);
        private EditText txtNote => FindViewById<EditText>(Resource.Id.eformTxtNote);
        private EditText txtStartDate => FindViewById<EditText>(Resource.Id.aformTxtStartDate);
        private EditText txtStartTime => FindViewById<EditText>(Resource.Id.aformTxtStartTime);
        private TextView txtStatus => FindViewById<TextView>(Resource.Id.aformTxtStatus);
        private CustomMessageBox overlay;
        private AbsenceRequestPresenter _presenter;
        
        /// <summary>
        /// Read from the launching intent on each access. 0, the default when the extra is missing,
        /// marks a new request. It decides both how the StartDate setter behaves and whether
        /// SetupValues fetches the request from the server.
        /// </summary>
        public int AbsenceRequestID => Intent.GetIntExtra("AbsenceID", 0);
        
        private Button btnBack;
        private ImageButton btnSubmit;
        private TextView mainText;
        private TextView frmAbsenceRequestDateSeperator;
        private AppCompatImageView statusIconIV;

        private ListView costCenterLV;
        private MenuEntityAdapter adapter;
        private CustomProgressDialog _progressDialog;
        /// <summary>
        /// Read from the intent in OnCreate. It is forwarded to the policy lookup form and handed
        /// back to the caller in the success result.
        /// </summary>
        private bool isEdit;

        /// <summary>
        /// Mirrors the policy button text. That text is either "Code - Description" after a lookup
        /// or the placeholder "Select Type".
        /// </summary>
        public string AbsencePolicyType
        {
            get
            {
                return btnPolicyType.Text;
            }
            set { btnPolicyType.Text = value; }
        }
        public DateTime? EndDate
        {
            get
            {
                // DateTime.Parse uses the current culture, as ToShortDateString does in the
                // setter, so text written by the setter parses back. Any other non-empty text that
                // cannot be parsed throws FormatException.
                if (!string.IsNullOrEmpty(txtEndDate.Text))
                    return DateTime.Parse(txtEndDate.Text);
                else
                    return null;
            }
            // A null value leaves the current text as it is; it does not clear the field.
            set
            {
                if (value.HasValue)
                {
                    txtEndDate.Text = value.Value.ToShortDateString();
                }
            }
        }
        public DateTime? EndTime
        {
            get
            {
                // The field holds only a time of day, so DateTime.Parse returns today's date with
                // that time.
                if (!string.IsNullOrEmpty(txtEndTime.Text))
                    return DateTime.Parse(txtEndTime.Text);
                else
                    return null;
            }
            set
            {
                // Formatting follows the stored hour-format setting, which is the same setting
                // ShowTime uses for its picker.
                if (value.HasValue)
                    txtEndTime.Text = TimeTools.GetTimeFormat(value.Value, Helper.RetrieveSettings(this, Constants.SettingHourFormat));
            }
        }
        public decimal? Hours
        {
            get
            {
                if (!string.IsNullOrEmpty(txtHours.Text))
                {
                    decimal val;
                    // The TryParse result is not checked, so any non-empty text that is not a
                    // number yields 0, not null. Only empty text gives null.
                    decimal.TryParse(txtHours.Text, out val);
                    return val;
                }
               
                else
                    return null;
            }
            set
            {
                if (value.HasValue)
                {
                    txtHours.Text = TimeTools.GetHoursAndMinutesFromDecimalHours(value.Value);
                   // The field ends up holding the value rounded to two places with Math.Round's
                   // default to-even rule, e.g. 7.125 becomes "7.12" and 7.135 becomes "7.14".
                   txtHours.Text = Math.Round(value.Value, 2).ToString( );
                }
            }
        }
        public string Note
        {
            get
            {
                return txtNote.Text;
            }
            set { txtNote.Text = value; }
        }
        public DateTime? StartDate
        {
            get
            {
                if (!string.IsNullOrEmpty(txtStartDate.Text))
                    return DateTime.Parse(txtStartDate.Text);
                else
                    return null;
            }
            set
            {
                // For an existing request the given date is written when it has a value.
                if (AbsenceRequestID != 0)
                {
                    if (value.HasValue)
                    {
                        txtStartDate.Text = value.Value.ToShortDateString();
                    }
                }
                else
                {
                    // For a new request (ID 0) the given value is ignored and today's date is
                    // always shown.
                    txtStartDate.Text = DateTime.Now.ToShortDateString();
                }
            }
        }
        public DateTime? StartTime
        {
            get
            {
                if (!string.IsNullOrEmpty(txtStartTime.Text))
                    return DateTime.Parse(txtStartTime.Text);
                else
                    return null;
            }
            set
            {
                if (value.HasValue)
                    txtStartTime.Text = TimeTools.GetTimeFormat(value.Value, Helper.RetrieveSettings(this, Constants.SettingHourFormat));
            }
        }
        public AbsenceRequestStatus Status
        {
            get
            {
                // Enum.Parse works here only because the setter writes the enum name. Any other
                // text in the field throws.
                return (AbsenceRequestStatus) System.Enum.Parse(typeof(AbsenceRequestStatus), txtStatus.Text);
            }
            set
            {
                // Writes the enum member's name, then picks the icon by that name. Relies on
                // statusIconIV having been assigned in SetupLayout.
                txtStatus.Text = System.Enum.GetName(typeof(AbsenceRequestStatus),value);
                switch (txtStatus.Text)
                {
                    // Only these four names change the icon. Any other status keeps whatever image
                    // the view already has.
                    case "Pending":
                        statusIconIV.SetImageResource(Resource.Drawable.pending);
                        break;
                    case "Scheduled":
                        statusIconIV.SetImageResource(Resource.Drawable.scheduled);
                        break;
                    case "Used":
                        statusIconIV.SetImageResource(Resource.Drawable.used);
                        break;
                    case "Decline":
                        statusIconIV.SetImageResource(Resource.Drawable.declined);
                        break;
                }
            }
        }

        /// <summary>
        /// The new modifier hides any base LoadView with this empty body. Calls through a
        /// TimeOffDetailActivity reference do nothing, while calls through a MainActivity reference
        /// still reach the base method.
        /// </summary>
        public new void LoadView()
        {
            
        }
        /// <summary>
        /// Opens a dialog holding a date picker seeded from the field's text, or today if the field
        /// is empty. Done writes the chosen date back into that same field as a short date string.
        /// </summary>
        private void ShowDate(EditText buttonCalled)
        {
            
            var date = DateTime.Now;
            if (!string.IsNullOrEmpty(buttonCalled.Text))
            {
                // TryParse overwrites date even when it fails, setting DateTime.MinValue, so text
                // that cannot be parsed seeds the picker with year 1.
                DateTime.TryParse(buttonCalled.Text, out date);
            }
            var dialog = new Dialog(this);
            // Both ShowDate and ShowTime use the shared DateTimePickerLayout. The picker itself is
            // inflated separately and inserted into its ViewSwitcher below.
            var view = LayoutInflater.Inflate(Resource.Layout.DateTimePickerLayout, null);

            //Find ViewSwitcher
            var vs = (ViewSwitcher) view.FindViewById(Resource.Id.frmDateViewSwitcher);

            //Inflate DatePicket
            var inflateDatePicker = LayoutInflater.Inflate(Resource.Layout.date_picker_dialog, null);
            var datePicker = (DatePicker) inflateDatePicker.FindViewById(Resource.Id.datePicker);

            datePicker.UpdateDate(date.Year, date.Month - 1, date.Day);

            var btnToday = view.FindViewById<Button>(Resource.Id.btnToday);
            var btnClear = view.FindViewById<Button>(Resource.Id.btnClear);
            // Invisible, unlike Gone, keeps the space these buttons take in the layout. Their
            // fonts are still set below.
            btnToday.Visibility = ViewStates.Invisible;
            btnClear.Visibility = ViewStates.Invisible;

            var btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

            btnToday.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnClear.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnDone.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // Each dialog button handler runs through Helper.Debounce, as the activity's other
            // handlers do.
            btnDone.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // Only the date part is kept. The field gets the short date string, not a full
                    // date and time.
                    buttonCalled.Text = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth).ToShortDateString();
                    UITools.SafelyDismissDialog(this, dialog);
                });
            };

            btnCancel.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                });
            };

            //Add DateTimePicker to ViewSwitcher
            vs.AddView(inflateDatePicker, 0);

            // The window feature is requested before SetContentView, which Android requires.
            dialog.RequestWindowFeature(1);
            dialog.SetContentView(view);
            dialog.Show();
        }
        /// <summary>
        /// Launches the policy lookup with request code 0 and no ParentPosition extra, which is how
        /// OnActivityResult recognises a policy result. The "Select Type" placeholder is sent as an
        /// empty selection.
        /// </summary>
        private void ShowLookupForm()
        {
            var _intent = new Intent();
            _intent.SetClass(this, typeof (LookupEntityForm));
            _intent.PutExtra("isEdit", isEdit);
            _intent.PutExtra("TopLable", "Absence Policy");
            _intent.PutExtra("Selected", btnPolicyType.Text == "Select Type" ? "" : btnPolicyType.Text);
            StartActivityForResult(_intent, 0);
        }
        /// <summary>
        /// Opens a time picker dialog for the given field. startOrEndTime equal to "Start" updates
        /// StartTime; any other string, including "End", updates EndTime.
        /// </summary>
        private void ShowTime(EditText buttonCalled, string startOrEndTime)
        {
            
            var time = DateTime.Now;
            if (!string.IsNullOrEmpty(buttonCalled.Text))
            {
                // As in ShowDate, a failed TryParse leaves time at DateTime.MinValue, so the
                // picker starts at hour 0.
                DateTime.TryParse(buttonCalled.Text, out time);
            }

            var dialog = new Dialog(this);
            var view = LayoutInflater.Inflate(Resource.Layout.DateTimePickerLayout, null);

            //Find ViewSwitcher
            var vs = (ViewSwitcher) view.FindViewById(Resource.Id.frmDateViewSwitcher);

            //Inflate TimePicker
            var inflateDateTimePicker = LayoutInflater.Inflate(Resource.Layout.time_picker_dialog, null);
            var timePicker = (TimePicker) inflateDateTimePicker.FindViewById(Resource.Id.timePicker);
            // The picker uses 12- or 24-hour mode from the same setting that formats the text, so
            // what the user picks and what is shown agree.
            timePicker.SetIs24HourView((Java.Lang.Boolean) TimeTools.GetIS24Hour(Helper.RetrieveSettings(this, Constants.SettingHourFormat)));

            // The picker's hour and minute properties are boxed Java types, so C# ints need
            // explicit casts. The minute always starts at 0, even if the field held, say, 09:45.
            timePicker.CurrentHour = (Java.Lang.Integer) time.Hour;
            timePicker.CurrentMinute = (Java.Lang.Integer) 0;


            var btnToday = view.FindViewById<Button>(Resource.Id.btnToday);
            var btnClear = view.FindViewById<Button>(Resource.Id.btnClear);
            btnToday.Visibility = ViewStates.Invisible;
            btnClear.Visibility = ViewStates.Invisible;


            var btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            var btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);

            btnToday.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnClear.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnDone.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnCancel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            btnDone.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // First writes the picked time (on today's date) straight into the field,
                    // formatted by the hour setting.
                    buttonCalled.Text = TimeTools.GetTimeFormat(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, (int) timePicker.CurrentHour, (int) timePicker.CurrentMinute, 0), Helper.RetrieveSettings(this, Constants.SettingHourFormat));

                    // Then sets the matching property using StartDate's day, which rewrites the
                    // same field in the same format. StartDate must already hold a date, or .Value
                    // throws InvalidOperationException.
                    if (startOrEndTime.Equals("Start"))
                    {
                        StartTime =
                            new DateTime(StartDate.Value.Year, StartDate.Value.Month, StartDate.Value.Day, (int) timePicker.CurrentHour,
                                (int) timePicker.CurrentMinute, 0);
                    }
                    else
                    {
                        EndTime =
                            new DateTime(StartDate.Value.Year, StartDate.Value.Month, StartDate.Value.Day, (int) timePicker.CurrentHour,
                                (int) timePicker.CurrentMinute, 0);
                    }
                    UITools.SafelyDismissDialog(this, dialog);
                });
            };

            btnCancel.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                });
            };

            //Add DateTimePicker to ViewSwitcher
            vs.AddView(inflateDateTimePicker, 0);

            dialog.RequestWindowFeature(1);
            dialog.SetContentView(view);
            dialog.Show();
        }
        /// <summary>
        /// Runs five steps in a fixed order. SetContentView must come first because every view
        /// lookup depends on it. SetupLayout must run before SetupValues and SetupActions, which
        /// use mainText, costCenterLV, btnSubmit and btnBack, all assigned there.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // The bundle is serialized into the log context only when it is not null, as on a
            // first launch it may be.
            logger.CatchAndLog("TimeOffDetailActivity.OnCreate", new { bundle = bundle == null ? null : IntentHelper.Serializable(bundle), step = 1 }, () =>
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.TimeOffDetailForm);


                // Read here, after SetContentView, and passed on to the lookup form and to the
                // caller's result.
                isEdit = Intent.GetBooleanExtra("isEdit", false);
            });

            logger.CatchAndLog("TimeOffDetailActivity.SetupLayout", new { step = 2 }, SetupLayout);
            logger.CatchAndLog("TimeOffDetailActivity.SetupValues", new { step = 3 }, SetupValues);
            logger.CatchAndLog("TimeOffDetailActivity.SetupFonts", new { step = 4 }, SetupFonts);
            logger.CatchAndLog("TimeOffDetailActivity.SetupActions", new { step = 5 }, SetupActions);
        }

        /// <summary>
        /// Handles results from both lookups. They are told apart by the ParentPosition extra, not
        /// by the request code: a row index of 0 or more means a cost-center/job/task row, and the
        /// default -1 means the policy type. Results other than Ok are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok)
            {
                var _comingFromListItem = data.GetIntExtra("ParentPosition", -1);
                if (_comingFromListItem > -1)
                {
                    // The row view at the returned position is restyled in place; nothing else
                    // stores the choice. CostCenterSaveSetup later reads the row's text to find
                    // the ID.
                    var view = costCenterLV.GetChildAt(_comingFromListItem);

                    var relateiveLayout = view.FindViewById<RelativeLayout>(Resource.Id.costCenterRelativeLayout);
                    var description = view.FindViewById<TextView>(Resource.Id.txtCCValue);
                    var title = view.FindViewById<TextView>(Resource.Id.txtCCTitle);
                    var img = view.FindViewById<ImageView>(Resource.Id.costCenterRightIV);
                        // The code "{none}" puts the row back in its unselected state, with the
                        // "Select" placeholder that listView_ItemClick and CostCenterSaveSetup
                        // both treat as no selection.
                        if (data.GetStringExtra("Code") == "{none}")
                        {
                                title.SetTextColor(Color.ParseColor("#373737"));
                            description.SetTextColor(Color.ParseColor("#0288D2"));
                            img.SetImageResource(Resource.Drawable.down_arrow_cc);
                            relateiveLayout.SetBackgroundResource(Resource.Drawable.body_accent);
                                description.Text = "Select";
                           
                        }
                        else
                        {
                            // A real choice turns the title and value green, shows a checked icon
                            // and writes the returned Description, which must match a lookup
                            // Description exactly for CostCenterSaveSetup to resolve it.
                            title.SetTextColor(Color.ParseColor("#2CA14C"));
                            description.SetTextColor(Color.ParseColor("#2CA14C"));
                            img.SetImageResource(Resource.Drawable.cb_checked);
                            relateiveLayout.SetBackgroundResource(Resource.Drawable.body_accent_sucess);

                            description.Text = (data.GetStringExtra("Description"));
                        }
                }
                else
                {
                    // A missing code or "{none}" restores the "Select Type" placeholder.
                    if (data.GetStringExtra("Code") == null || data.GetStringExtra("Code") == "{none}")
                    {
                        btnPolicyType.Text = "Select Type";
                          
                    }
                    else
                    {
                        // Otherwise the button shows code and description joined, e.g. code "VAC"
                        // with description "Vacation" becomes "VAC - Vacation".
                        btnPolicyType.Text = (data.GetStringExtra("Code") + " - " + data.GetStringExtra("Description"));
                    }
                }
            }
        }

        /// <summary>
        /// Creates the presenter with this activity as its view and initializes it. The cost-center
        /// list is built only after the server copy of an existing request has arrived, or at once
        /// for a new request.
        /// </summary>
        private void SetupValues()
        {
            Helper.ActionWrapper(this, () =>
            {
                _presenter = new AbsenceRequestPresenter(this);
                _presenter.OnInitilizePreseneter(); 

                if (AbsenceRequestID != 0)
                {
                // The server call runs on a thread-pool thread. ConfigureAwait(false) means the
                // continuation can resume on any thread, so SetupCCList has to be sent back with
                // RunOnUiThread because it touches views.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    swagAbsence = await AbsenceRequestsTasks.EmployeeAbsenceGet( AbsenceRequestID).ConfigureAwait(false);
                    RunOnUiThread(SetupCCList);
                });
                }
                else
                {
                    SetupCCList();
                }


                // For supervisors the header shows the name of the employee selected in
                // PresentationManager, looked up by SelectedEmployeeID in the global employee
                // list.
                if (GlobalContext.IsSupervisor)
                {
                    mainText.Text = GlobalContext.EmployeeList.Employees.FirstOrDefault(a => a.EmployeeID == GlobalContext.PresentationManager.SelectedEmployeeID).Name;
                }
            });
        }

        /// <summary>
        /// Looks up and keeps the views that other methods use directly, then sizes the policy
        /// button's arrow.
        /// </summary>
        private void SetupLayout()
        {
            frmAbsenceRequestDateSeperator = FindViewById<TextView>(Resource.Id.frmAbsenceRequestDateSeperator);
            btnBack = FindViewById<Button>(Resource.Id.frmAbsenceRequestBack);
            btnSubmit = FindViewById<ImageButton>(Resource.Id.frmAbsenceRequestSubmit);
            statusIconIV = FindViewById<AppCompatImageView>(Resource.Id.aformImageView1);
            costCenterLV = FindViewById<ListView>(Resource.Id.srecyCostCenter);
            mainText = FindViewById<TextView>(Resource.Id.txtMainText);

            var dr = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.down_arrow, null);
            // SetCompoundDrawables uses these explicit bounds rather than the intrinsic size, so a
            // 64×64 drawable is drawn at 24×39.
            dr.SetBounds(0, 0, (dr.IntrinsicWidth-40), (dr.IntrinsicHeight-25));
            btnPolicyType.SetCompoundDrawables(null, null, dr, null);
        }
         
        /// <summary>
        /// Binds the row items from Helper.GetList to the list. It then sizes the list from the
        /// item count, the height of the first row and the divider height.
        /// </summary>
        private void SetupCCList()
        {
            var items = Helper.GetList(this);
            adapter = new MenuEntityAdapter(this, items);

            costCenterLV.Adapter = adapter;
            
            var totalHeight = 0;
            // Only row 0 is measured; its height stands in for every row. If the adapter returns
            // no view, the height passed on is 0.
            var item = adapter.GetView(0, null, costCenterLV);
           if (item != null)
            {
                // Measure(0, 0) passes an unspecified measure spec for both dimensions, so the row
                // reports its natural height.
                item.Measure(0, 0);
                totalHeight += item.MeasuredHeight;
            }

            costCenterLV.LayoutParameters.Height = Helper.GetListHeightReMastered(items.Count(), 0, totalHeight, costCenterLV.DividerHeight);
        }

        /// <summary>
        /// Applies the app typefaces only. The status, the policy button and the policy label use
        /// the medium weight, and the other fields and labels use the regular one.
        /// </summary>
        private void SetupFonts()
        {
            var lblEndDate = FindViewById<TextView>(Resource.Id.aformLblEndDate);
            var lblPolicyType = FindViewById<TextView>(Resource.Id.aformLblPolicyType);
            var lblStatus = FindViewById<TextView>(Resource.Id.aformLblStatus);
            var lblEndTime = FindViewById<TextView>(Resource.Id.aformLblEndTime);
            var lblStartDate = FindViewById<TextView>(Resource.Id.aformLblStartDate);
            var lblStartTime = FindViewById<TextView>(Resource.Id.aformLblStartTime);
            var lblHours = FindViewById<TextView>(Resource.Id.aformLblHours);
            var lblNote = FindViewById<TextView>(Resource.Id.aformNoteLabel);

            mainText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtEndDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtEndTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtHours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtStartDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtStartTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtStatus.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnPolicyType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblEndDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblEndTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblPolicyType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            frmAbsenceRequestDateSeperator.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblStatus.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblStartDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblStartTime.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblHours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblNote.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        #region Activity Actions
        /// <summary>
        /// Opens the lookup form for the tapped row with request code 100, passing the row index as
        /// ParentPosition and the row's title. The returned result is matched back to this row in
        /// OnActivityResult.
        /// </summary>
        void listView_ItemClick(AdapterView.ItemClickEventArgs e)
        {
            var selectedItem = adapter.GetItemAtPosition(e.Position);

            var _intent = new Intent();
            _intent.SetClass(this, typeof(LookupEntityForm));
            _intent.PutExtra("ParentPosition", e.Position);
            _intent.PutExtra("TopLable", selectedItem.Title);

            //Get select text
            var convertView = costCenterLV.GetChildAt(e.Position);
            TextView txtCCValue = (TextView)convertView.FindViewById(Resource.Id.txtCCValue);
            // The current value is sent as the preselection, with the "Select" placeholder sent as
            // an empty string.
            _intent.PutExtra("Selected", txtCCValue.Text == "Select" ? "" : txtCCValue.Text);

            StartActivityForResult(_intent, 100);

        }

        private void SetupActions()
        {
            // Every handler goes through Helper.Debounce. Row taps pass only the event args on to
            // listView_ItemClick.
            costCenterLV.ItemClick += (o, e) => { Helper.Debounce(() => { listView_ItemClick(e); }); };

            // Submit and back first clear focus from the note and date fields and hide the
            // keyboard, then submit or close the activity.
            btnSubmit.Click += (a, b) => { Helper.Debounce(() => { txtNote.ClearFocus(); txtStartDate.ClearFocus(); txtEndDate.ClearFocus(); HideKeyboard(); SubmitView(); }); };

            btnBack.Click += (a, b) => { Helper.Debounce(() => { txtNote.ClearFocus(); txtStartDate.ClearFocus(); txtEndDate.ClearFocus(); HideKeyboard(); Finish(); }); };

            txtStartDate.Click += (a, b) => { Helper.Debounce(() => { ShowDate(txtStartDate); }); };

            txtEndDate.Click += (a, b) => { Helper.Debounce(() => { ShowDate(txtEndDate); }); };

            txtStartTime.Click += (a, b) => { Helper.Debounce(() => { ShowTime(txtStartTime, "Start"); }); };

            txtEndTime.Click += (a, b) => { Helper.Debounce(() => { ShowTime(txtEndTime, "End"); }); };

            btnPolicyType.Click += (a, b) => { Helper.Debounce(ShowLookupForm); };

        }

        /// <summary>
        /// Hides the soft keyboard using the window token of the view that currently has focus. It
        /// does nothing when no view has focus.
        /// </summary>
        private void HideKeyboard()
        {
            var view = CurrentFocus;
            if (view != null)
            {
                var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }

        /// <summary>
        /// Copies the choices from the list rows into the given absence as lookup IDs. Rows are
        /// checked in a fixed order: cost centers 1 to 5 when their label is set, then job and task
        /// when their lookups have entries. index advances only for rows that are present. For
        /// example, with labels 1 and 3 set, no jobs and some tasks, rows 0, 1 and 2 map to cost
        /// center 1, cost center 3 and task. SubmitView calls it from a thread-pool thread.
        /// </summary>
        private void CostCenterSaveSetup(TimeClockEmployeeAbsence swagAbsence)
        {
            var index = 0;
            
            if ( !string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1))
            {
                var view = MenuEntityAdapter.ViewDictionary[index];
                var tv = (TextView) view.FindViewById(Resource.Id.txtCCValue);

                // Empty row text leaves the ID on the absence untouched. "Select" sets it to null,
                // and any other text is matched against the lookup's Description with exact,
                // case-sensitive Equals, taking the first match's Id.
                if (!string.IsNullOrEmpty(tv.Text))
                {
                    if (tv.Text != "Select")
                    {
                        var a = GlobalContext.PresentationManager.CostCenter1Lookup
                            .Where(x => x.Description.Equals(tv.Text)).FirstOrDefault();
                        swagAbsence.CostCenter1ID = a.Id;
                    }
                    else
                    {
                        swagAbsence.CostCenter1ID = null;
                    }
                }
                index++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable2))
            {
                var view = MenuEntityAdapter.ViewDictionary[index];
                var tv = (TextView) view.FindViewById(Resource.Id.txtCCValue);

                if (!string.IsNullOrEmpty(tv.Text))
                {
                    if (tv.Text != "Select")
                    {
                        var a = GlobalContext.PresentationManager.CostCenter2Lookup
                            .Where(x => x.Description.Equals(tv.Text)).FirstOrDefault();
                        swagAbsence.CostCenter2ID = a.Id;
                    }
                    else
                    {
                        swagAbsence.CostCenter2ID = null;
                    }
                }
                index++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable3))
            {
                var view = MenuEntityAdapter.ViewDictionary[index];
                var tv = (TextView) view.FindViewById(Resource.Id.txtCCValue);

                if (!string.IsNullOrEmpty(tv.Text))
                {
                    if (tv.Text != "Select")
                    {
                        var a = GlobalContext.PresentationManager.CostCenter3Lookup
                            .Where(x => x.Description.Equals(tv.Text)).FirstOrDefault();
                        swagAbsence.CostCenter3ID = a.Id;
                    }
                    else
                    {
                        swagAbsence.CostCenter3ID = null;
                    }
                }
                index++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable4))
            {
                var view = MenuEntityAdapter.ViewDictionary[index];
                var tv = (TextView) view.FindViewById(Resource.Id.txtCCValue);

                if (!string.IsNullOrEmpty(tv.Text))
                {
                    if (tv.Text != "Select")
                    {
                        var a = GlobalContext.PresentationManager.CostCenter4Lookup
                            .Where(x => x.Description.Equals(tv.Text)).FirstOrDefault();
                        swagAbsence.CostCenter4ID = a.Id;
                    }
                    else
                    {
                        swagAbsence.CostCenter4ID = null;
                    }
                }
                index++;
            }

            if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable5))
            {
                var view = MenuEntityAdapter.ViewDictionary[index];
                var tv = (TextView) view.FindViewById(Resource.Id.txtCCValue);

                if (!string.IsNullOrEmpty(tv.Text))
                {
                    if (tv.Text != "Select")
                    {
                        var a = GlobalContext.PresentationManager.CostCenter5Lookup
                            .Where(x => x.Description.Equals(tv.Text)).FirstOrDefault();
                        swagAbsence.CostCenter5ID = a.Id;
                    }
                    else
                    {
                        swagAbsence.CostCenter5ID = null;
                    }
                }
                index++;
            }

            // Job and task rows depend on their lookup lists having entries, not on a label, but
            // they use the same text-to-ID rule.
            if (GlobalContext.PresentationManager.JobLookup.Any())
            {
                var view = MenuEntityAdapter.ViewDictionary[index];
                var tv = (TextView) view.FindViewById(Resource.Id.txtCCValue);

                if (!string.IsNullOrEmpty(tv.Text))
                {
                    if (tv.Text != "Select")
                    {
                        var a = GlobalContext.PresentationManager.JobLookup.Where(x => x.Description.Equals(tv.Text))
                            .FirstOrDefault();
                        swagAbsence.JobID = a.Id;
                    }
                    else
                    {
                        swagAbsence.JobID = null;
                    }
                }
                index++;
            }

            if (GlobalContext.PresentationManager.TaskLookup.Any())
            {
                var view = MenuEntityAdapter.ViewDictionary[index];
                var tv = (TextView) view.FindViewById(Resource.Id.txtCCValue);

                if (!string.IsNullOrEmpty(tv.Text))
                {
                    if (tv.Text != "Select")
                    {
                        var a = GlobalContext.PresentationManager.TaskLookup.Where(x => x.Description.Equals(tv.Text))
                            .FirstOrDefault();
                        swagAbsence.TimeClockDivisionTaskID = a.Id;
                    }
                    else
                    {
                        swagAbsence.TimeClockDivisionTaskID = null;
                    }
                }
                index++;
            }
        }
        #endregion

        /// <summary>
        /// Calls PostView on the presenter, then validates. On failure the errors go into a message
        /// box and nothing is sent. On success a progress dialog shows while the put runs on a
        /// thread-pool thread.
        /// </summary>
        public void SubmitView()
        {

            _presenter.PostView();

            string errors;
            if (!_presenter.ValidateView(out errors))
            {
                // Declared before assignment so the Ok callback's closure can refer to the box and
                // close it.
                CustomMessageBox messageBox = null;

                messageBox = new CustomMessageBox(this, "Validation Errors", errors,
                    CustomMessageBox.MessageType.Error, false, true, false, null, "Ok", false, null,
                    () => { messageBox.Close(); }, null);

                messageBox.Show();
            }
            else
            {
                _progressDialog =new CustomProgressDialog(this, "Updating Time Off Request In Progress...");
                _progressDialog.Show();

                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    var absence = _presenter.GetAbsence();

                    // A new absence object on each submit means rows left empty by
                    // CostCenterSaveSetup keep default IDs, not values from an earlier attempt.
                    employeeAbsenceModel.EmployeeAbsence = new TimeClockEmployeeAbsence();

                    employeeAbsenceModel.EmployeeAbsence.TimeClockAbsencePolicyID = absence.AbsencePolicyId;
                    // Each DateTime converts to DateTimeOffset through the implicit conversion,
                    // which uses UTC offset 0 for UTC kinds and the device's local offset
                    // otherwise. Null optional times stay null.
                    employeeAbsenceModel.EmployeeAbsence.Date = (DateTimeOffset)absence.Date;
                    employeeAbsenceModel.EmployeeAbsence.TimeClockEmployeeAbsenceID = absence.EmployeeAbsenceId;
                    employeeAbsenceModel.EmployeeAbsence.EmployeeID = GlobalContext.PresentationManager.SelectedEmployeeID;
                    employeeAbsenceModel.EmployeeAbsence.EndTime = absence.EndTime == null ? null : (DateTimeOffset?)absence.EndTime;
                    employeeAbsenceModel.EmployeeAbsence.Hours = absence.Hours;
                    employeeAbsenceModel.EmployeeAbsence.ModifiedOn = absence.LastModifiedDate == null ? null : (DateTimeOffset?)absence.LastModifiedDate;
                    employeeAbsenceModel.EmployeeAbsence.Reason = absence.Reason;
                    employeeAbsenceModel.EmployeeAbsence.StartTime = absence.StartTime == null ? null : (DateTimeOffset?)absence.StartTime;
                    employeeAbsenceModel.EmployeeAbsence.AbsenceRequestStatus = absence.Status;
                    employeeAbsenceModel.EndDate = absence.EndDate == null ? null : (DateTimeOffset?)absence.EndDate;

                    // ActualRequestDate is copied only when the request was loaded from the
                    // server. A new request leaves it at its default.
                    if (swagAbsence != null)
                    {
                        employeeAbsenceModel.EmployeeAbsence.ActualRequestDate = swagAbsence.ActualRequestDate;
                    }

                    // Reads the row views from this background thread to fill the cost-center, job
                    // and task IDs before sending.
                    CostCenterSaveSetup(employeeAbsenceModel.EmployeeAbsence);

                    // The call receives Succeed and DidFail as its callbacks. Both move their UI
                    // work onto the UI thread themselves.
                    await AbsenceRequestsTasks.EmployeeAbsencePut(employeeAbsenceModel,
                            GlobalContext.PresentationManager.SelectedEmployeeID, Succeed, DidFail)
                        .ConfigureAwait(false);
                });
            }
        }

        /// <summary>
        /// Closes the progress dialog and offers a retry. "Yes" calls SubmitView again, which posts
        /// and validates the form anew; "No" only closes the box.
        /// </summary>
        private void DidFail()
        {
            RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(this, _progressDialog);
                overlay = new CustomMessageBox(this, "Error", "Unfortunately there was a server communication error while updating your Time Off request, would you like to try again?", CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, () => { overlay.Close(); }, () => { overlay.Close(); SubmitView(); }, null, false);
                overlay.Show();
            });
        }

        /// <summary>
        /// Closes the progress dialog and confirms success. OK returns Result.Ok with the isEdit
        /// flag to the calling activity and then finishes this one.
        /// </summary>
        private void Succeed()
        {
            RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(this, _progressDialog);
                overlay = new CustomMessageBox(this, "Success", "Successfully updated your Time Off request.", CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false, () => { overlay.Close(); }, () => { overlay.Close(); var i = new Intent(); i.PutExtra("isEdit", isEdit); SetResult(Result.Ok, i); this.Finish(); }, null, false);
                overlay.Show();
            });
        }

    }
}
