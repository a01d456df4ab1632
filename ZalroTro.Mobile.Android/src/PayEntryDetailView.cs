/*
 * Shows one pay entry from the local SQLite store: its header, its earning and deduction lines,
 * the employee's photo, name and title, and the payroll dates. The user can add and remove lines,
 * save, and step to the next or previous entry in a list sorted by employee last name. OnCreate
 * reads the "Id" extra and loads data in a fixed order: employees, the sorted entry list, the
 * entry with its lines, its payroll and its employee. LoadView then builds the list. Edits stay in
 * memory as IsAdd, IsEdit and IsDelete flags on payEntryRecord until Save hands the header to
 * PayEntryUpdateSyncTask, together with a CalledFrom value that PostSave switches on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using SQLite;
using Android.Views;
using Android.Views.InputMethods;
using ZalroTro.Mobile.Android.Classes;
using static ZalroTro.Presentation.Mobile.Enums;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using Android.Support.V4.Graphics.Drawable;
using System.Threading;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using WebService.ZalroTroMobileTimeCardService;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;
using PayCalendar = ZalroTro.Presentation.Mobile.PayCalendar;
using PayEntryDetail = ZalroTro.Presentation.Mobile.PayEntryDetail;
using PayEntryHeader = ZalroTro.Presentation.Mobile.PayEntryHeader;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locked to portrait with no title bar.
    /// </summary>
    [Activity(Label = "PsyEntryDetailView", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class PayEntryDetailView : Activity, IPayEntryDetail
    {
        //Services

        private TimeCardService _timeCardService;

        //End Services

        private List<EmployeeDirectory> _employeeList;
        /// <summary>
        /// Set by SetEmployee from the InternalEmployee table using the header's EmployeeID;
        /// SetupView reads it, so it must be loaded before LoadView runs.
        /// </summary>
        private InternalEmployee _employeeRecord;
        /// <summary>
        /// Every header whose EmployeeID matches a directory row, ordered by last name; MoveNext
        /// and MovePrevious step through this list.
        /// </summary>
        private List<PayEntryHeader> _payEntries;
        /// <summary>
        /// Starts from the intent's "Id" extra, or 0 when that extra is absent, and is replaced on
        /// each move to another entry.
        /// </summary>
        private int _payEntryID;
        private int PayEntryID => _payEntryID;
        /// <summary>
        /// Loaded only in OnCreate; MoveNext, MovePrevious and PostSave do not refresh it or the
        /// dates SetPayrollView writes.
        /// </summary>
        private PayCalendar _payroll;

        /// <summary>
        /// In-memory working copy of the current header plus its detail lines; every edit lands
        /// here, and SetPayEntry replaces it with a fresh copy from the database.
        /// </summary>
        private PayEntryHeader payEntryRecord;

        /// <summary>
        /// Opens LookupEntityForm with the record type as the request code, so OnActivityResult can
        /// tell which kind of line to create from the returned "ID".
        /// </summary>
        private void AddDetail(string label, CheckDetailRecordType recordType)
        {
            var intent = new Intent();
            intent.SetClass(this, typeof(LookupEntityForm));
            intent.PutExtra("TopLable", label);
            StartActivityForResult(intent, (int)recordType);
        }

        /// <summary>
        /// Builds a new adapter from every line not flagged IsDelete, as RefillDetails does.
        /// </summary>
        private void CreateDetails()
        {
            var listView = FindViewById<ListView>(Resource.Id.deductionEarningList);

            var sortedObjects = GetSortedData(payEntryRecord.PayEntryDetails.Where(a => !a.IsDelete).ToList());

            PayEntryDetailAdapter earningsAdapter = CreateAdapter(sortedObjects);

            listView.Adapter = earningsAdapter;

            // Count is the adapter's item count, so the list is made tall enough for all items at
            // once; with 5 items the height is 5 times the row height Helper.GetListHeight
            // returns.
            listView.LayoutParameters.Height = listView.Count*Helper.GetListHeight(this, 60, 110, 75);
            listView.RequestLayout();

            // Recomputes the deduction layout's visibility after the list changes.
            SetLinerLayoutDeduction();
        }

        /// <summary>
        /// Groups detail lines by record type into one list per type, keyed by the type's int
        /// value. Sorting first makes each type contiguous, so each key is added once; the stable
        /// OrderBy keeps input order within a type. For example, types [2,1,2] give {1:[a],
        /// 2:[b,c]}, and empty input gives an empty dictionary.
        /// </summary>
        private Dictionary<int, List<PayEntryDetail>> GetSortedData(List<PayEntryDetail> values)
        {
            var sortedObjects = new Dictionary<int, List<PayEntryDetail>>();
            var sortedData = new List<PayEntryDetail>();
            // Type of the group now being filled; -1 means no group has been opened yet.
            var recordType = -1;
            foreach (var payEntryDetail in values.OrderBy(a => a.PayEntryDetailRecordType))
            {
                if (payEntryDetail.PayEntryDetailRecordType != recordType)
                {
                    // A new list is needed per group; reusing one list would merge all types under
                    // every key.
                    sortedData = new List<PayEntryDetail>();
                    recordType = payEntryDetail.PayEntryDetailRecordType;
                    sortedObjects.Add(recordType, sortedData);
                }
                sortedData.Add(payEntryDetail);
            }
            return sortedObjects;
        }

        /// <summary>
        /// Shows the progress dialog, then queues work that only posts back to the UI thread.
        /// SetupView and CreateDetails therefore run on the UI thread after the current handler
        /// returns, which gives the dialog a chance to appear first. The dialog is dismissed once
        /// the list is built.
        /// </summary>
        private void LoadView()
        {
            var _progressDialog = new CustomProgressDialog(this, "Loading Pay Entry In Progress...");
            _progressDialog.Show();
            ThreadPool.QueueUserWorkItem(d =>
            {
                RunOnUiThread(() =>
                {
                    SetupView();
                    CreateDetails();
                    UITools.SafelyDismissDialog(this, _progressDialog);
                });
            });
        }

        /// <summary>
        /// True when the header is flagged IsEdit or any line is flagged IsEdit, IsAdd or IsDelete.
        /// Save sets the header's IsEdit, so this stays true until SetPayEntry reloads the header.
        /// </summary>
        private bool NeedsSave()
        {
            var saveNeeded = false;
            if (payEntryRecord.IsEdit)
            {
                saveNeeded = true;
            }

            if (payEntryRecord.PayEntryDetails.FirstOrDefault(a => a.IsEdit || a.IsAdd || a.IsDelete) != null)
            {
                saveNeeded = true;
            }

            return saveNeeded;
        }

        /// <summary>
        /// Takes the CalledFrom value that Save gave the sync task. Next and Previous continue the
        /// navigation that triggered the save. Any other value reloads the same entry, its employee
        /// and the view from the database, which drops the in-memory flags.
        /// </summary>
        public void PostSave(CalledFrom calledFrom)
        {
            switch (calledFrom)
            {
                case CalledFrom.NextButton:
                    MoveNext();
                    break;
                case CalledFrom.PreviusButton:
                    MovePrevious();
                    break;
                default:
                    SetPayEntry();
                    SetEmployee();
                    LoadView();
                    break;
            }
        }

        /// <summary>
        /// Reuses the adapter CreateDetails installed; the cast requires CreateDetails to have run
        /// first for this list.
        /// </summary>
        private void RefillDetails()
        {
            var listView = FindViewById<ListView>(Resource.Id.deductionEarningList);

            //Group List by record type
            var sortedObjects =
                GetSortedData(payEntryRecord.PayEntryDetails.Where(a => !a.IsDelete).ToList());

            //Fill List From Existing
            ((PayEntryDetailAdapter) listView.Adapter).RefillList(this, sortedObjects);

            //Adjust List Size
            listView.LayoutParameters.Height = listView.Count * Helper.GetListHeight(this, 60, 110, 75);
            listView.RequestLayout();

            SetLinerLayoutDeduction();
        }

        /// <summary>
        /// Marks the line with the matching type and RecordID as IsDelete instead of removing it,
        /// so NeedsSave and the sync task still see the deletion. New unsaved lines carry zero or
        /// negative RecordIDs from OnActivityResult. If no line matches, nothing happens.
        /// </summary>
        private void RemoveDetail(int recordID, CheckDetailRecordType recordType)
        {
            var lineItem =
                payEntryRecord.PayEntryDetails.FirstOrDefault(
                    a => a.PayEntryDetailRecordType == (int) recordType && a.RecordID == recordID);
            if (lineItem != null)
            {
                payEntryRecord.PayEntryDetails.FirstOrDefault(a => a.PayEntryDetailRecordType == (int) recordType && a.RecordID == recordID)
                    .IsDelete = true;
                RefillDetails();
            }
        }

        /// <summary>
        /// Loads the whole EmployeeDirectory table; SetPayEntryList must run after this because it
        /// joins against the result.
        /// </summary>
        private void SetEmployeeList()
        {
            //select employee list
            using (var dbconn = new DataContext().GetDataContextConnection())
            {
                _employeeList = dbconn.Table<EmployeeDirectory>().Select(a => a).ToList();
            }
        }

        /// <summary>
        /// Hides DeductionLayout when any line of record type 2 exists, and shows it otherwise. The
        /// check does not look at IsDelete, so lines already marked deleted still count. OnCreate
        /// also sets this layout as the list's EmptyView.
        /// </summary>
        private void SetLinerLayoutDeduction()
        {
            var layoutDeduction = FindViewById<LinearLayout>(Resource.Id.DeductionLayout);


            if (payEntryRecord.PayEntryDetails.FirstOrDefault(a => a.PayEntryDetailRecordType == 2) != null)
            {
                layoutDeduction.Visibility = ViewStates.Gone;
            }
            else
            {
                layoutDeduction.Visibility = ViewStates.Visible;
            }

        }

        /// <summary>
        /// Replaces payEntryRecord with the header for PayEntryID and appends its detail lines from
        /// a second query. Earlier unsaved in-memory changes are discarded. If no header matches,
        /// AddRange is called on null and throws.
        /// </summary>
        private void SetPayEntry()
        {
            //select pay entry form  
            using (var dbconn = new DataContext().GetDataContextConnection())
            {
                payEntryRecord = dbconn.Table<PayEntryHeader>().Where(a => a.PayEntryID == PayEntryID).FirstOrDefault();

                payEntryRecord.PayEntryDetails.AddRange(
                    dbconn.Table<PayEntryDetail>().Where(a => a.PayEntryID == PayEntryID).ToList());
            }
        }

        /// <summary>
        /// The inner join keeps only headers whose EmployeeID appears in employeeList, and yields
        /// one copy per matching employee row. Ties in LastName keep the table order.
        /// </summary>
        private void SetPayEntryList(List<EmployeeDirectory> employeeList)
        {
            //select pay time to sort
            using (var dbconn = new DataContext().GetDataContextConnection())
            {
                var payEntries = dbconn.Table<PayEntryHeader>().Select(a => a).ToList();

                _payEntries = payEntries
                    .Join(employeeList, a => a.EmployeeID, e => e.EmployeeID, (b, e) => new { b, e })
                    .OrderBy(a => a.e.LastName)
                    .Select(a => a.b)
                    .ToList();
            }
        }

        /// <summary>
        /// Reads payEntryRecord.PayrollID, so SetPayEntry must run first; _payroll is null when no
        /// calendar row matches.
        /// </summary>
        private void SetPayroll()
        {
            //select payroll
            using (var dbconn = new DataContext().GetDataContextConnection())
            {
                _payroll = dbconn.Table<PayCalendar>().Where(a => a.PayrollID == payEntryRecord.PayrollID).FirstOrDefault();
            }
        }

        /// <summary>
        /// Writes the check date and the period range as weekday plus month/day/year; a null date
        /// or a null _payroll throws here.
        /// </summary>
        private void SetPayrollView()
        {
            var checkDateTextView = FindViewById<TextView>(Resource.Id.payEntryCheckDateText);
            var periodTextView = FindViewById<TextView>(Resource.Id.payEntryPeriodText);

            checkDateTextView.Text = _payroll.CheckDate.Value.ToString("ddd, MM/dd/yyyy");
            periodTextView.Text = _payroll.PeriodBegin.Value.ToString("ddd, MM/dd/yyyy") + " - " +
                                  _payroll.PeriodEnd.Value.ToString("ddd, MM/dd/yyyy");
        }

        /// <summary>
        /// Fills the header area for _employeeRecord: photo, name and title. The work runs inside
        /// Helper.ActionWrapper.
        /// </summary>
        private void SetupView()
        {
            Helper.ActionWrapper(this, () =>
            {
                //ImageView
                var imageView = FindViewById<ImageView>(Resource.Id.payEntryDetailImageView);
                byte[] picture;
                using (var dbconn = new DataContext().GetDataContextConnection())
                {
                    // The null-conditional gives a null picture when the employee has no directory
                    // row, which leads to the default image below.
                    picture = dbconn.Table<EmployeeDirectory>().FirstOrDefault(ed => ed.EmployeeID == _employeeRecord.EmployeeID)?.Image;
                }

                if (picture != null)
                {
                    // The stored bytes are decoded into a bitmap and drawn as a circle that fills
                    // the view.
                    var bigPicture = BitmapFactory.DecodeByteArray(picture, 0, picture.Length);
                    var roundedBitmap = RoundedBitmapDrawableFactory.Create(Resources, bigPicture);
                    roundedBitmap.Circular = true;
                    imageView.SetImageDrawable(roundedBitmap);
                    imageView.SetScaleType(ImageView.ScaleType.FitXy);
                }
                else
                {
                    imageView.SetImageResource(Resource.Drawable.PayEntryDetailSmall);
                }


                //TextView
                var nameTextView = FindViewById<TextView>(Resource.Id.payEntryDetailEmployeeName);
                var jobTitleTextView = FindViewById<TextView>(Resource.Id.payEntryDetailEmployeeJobTitle);

                nameTextView.Text = _employeeRecord.Name;
                // The job title wins; the cost-center description is used only when the title is
                // empty. When both are empty, the text is left as it was, including after moving
                // to another entry.
                if (!string.IsNullOrEmpty(_employeeRecord.JobTitle))
                {
                    jobTitleTextView.Text = _employeeRecord.JobTitle;
                }
                else if (!string.IsNullOrEmpty(_employeeRecord.CostCenter1))
                {
                    // A code with no matching lookup entry leaves the text empty.
                    jobTitleTextView.Text = GlobalContext.PresentationManager.CostCenter1Lookup.FirstOrDefault(a => a.Code == _employeeRecord.CostCenter1)?.Description;

                }

                SetLinerLayoutDeduction();
            });
        }

        /// <summary>
        /// Handles results from LookupEntityForm. It acts only on Result.Ok with a positive "ID"
        /// extra, and the Ok check short-circuits before data is read. The request code selects
        /// whether an earning or a deduction line is appended, and any other code adds nothing but
        /// still refills the list.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Result.Ok && data.GetIntExtra("ID", -1) > 0)
            {
                var createNew = false;
                // createNew is set when no line of this type existed before the add, including
                // deleted ones. A new section then needs a rebuilt adapter rather than a refill.
                if (requestCode == (int) CheckDetailRecordType.EarningWithHours)
                {
                    if (payEntryRecord.PayEntryDetails.
                            Count(a => a.PayEntryDetailRecordType == (int) CheckDetailRecordType.EarningWithHours) <= 0)
                    {
                        createNew = true;
                    }

                    // RecordID is the negated line count before the add. With 3 existing lines the
                    // new one gets -3; in an empty entry it gets 0. Each later add gets a lower
                    // value, so new lines stay distinct from one another.
                    payEntryRecord.PayEntryDetails.Add(new PayEntryDetail
                    {
                        RecordID = payEntryRecord.PayEntryDetails.Count() * -1,
                        CodeID = data.GetIntExtra("ID", -1),
                        PayEntryID = PayEntryID,
                        Amount = 0,
                        Hours = 0,
                        IsAdd = true,
                        PayEntryDetailRecordType = (int) CheckDetailRecordType.EarningWithHours,
                        Rate = 0,
                        DisplaySequence = 99
                    });
                }

                // Same pattern as the earning branch, keyed on the deduction record type.
                if (requestCode == (int) CheckDetailRecordType.Deduction)
                {
                    if (payEntryRecord.PayEntryDetails.Count(a => a.PayEntryDetailRecordType == (int) CheckDetailRecordType.Deduction) <= 0)
                    {
                        createNew = true;
                    }

                    payEntryRecord.PayEntryDetails.Add(new PayEntryDetail
                    {
                        RecordID = payEntryRecord.PayEntryDetails.Count()*-1,
                        CodeID = data.GetIntExtra("ID", -1),
                        PayEntryID = PayEntryID,
                        Amount = 0,
                        Hours = 0,
                        IsAdd = true,
                        PayEntryDetailRecordType = (int) CheckDetailRecordType.Deduction,
                        Rate = 0,
                        DisplaySequence = 99
                    });
                }

                //CreateNew Or ReCreate
                if (createNew)
                {
                    CreateDetails();
                }
                else
                {
                    RefillDetails();
                }
            }
        }

        /// <summary>
        /// The load calls after the handlers are wired depend on their order. The employee list
        /// must exist before the sorted entry list. The header must exist before the payroll and
        /// the employee. The payroll view needs _payroll, and LoadView needs _employeeRecord.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // set base view and register navigation button handlers.
            SetContentView(Resource.Layout.PayEntryDetailView);

            Helper.ActionWrapper(this, () =>
            {
                var cancelButton = FindViewById<Button>(Resource.Id.payEntryDetailHeaderCancel);
                var saveButton = FindViewById<ImageButton>(Resource.Id.payEntryDetailHeaderSave);

                var employeeName = FindViewById<TextView>(Resource.Id.payEntryDetailEmployeeName);
                var deductionEarningText = FindViewById<TextView>(Resource.Id.amountTotalText);

                var payrollDate = FindViewById<TextView>(Resource.Id.payEntryPeriodText);
                var payrollDateCaption = FindViewById<TextView>(Resource.Id.payEntryCheckDateCaption);

                var payCalDate = FindViewById<TextView>(Resource.Id.payEntryCheckDateText);

                var employeeJobTitle = FindViewById<TextView>(Resource.Id.payEntryDetailEmployeeJobTitle);
                var deduction = FindViewById<TextView>(Resource.Id.deductionTotalText);

                var noItems = FindViewById<TextView>(Resource.Id.noItems);
                var noDedItems = FindViewById<TextView>(Resource.Id.noDedItems);

                var list = FindViewById<ListView>(Resource.Id.deductionEarningList);

                // Applies the app font to each header and total label before any data is shown.
                cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                employeeName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                deductionEarningText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                payrollDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                payrollDateCaption.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                payCalDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                employeeJobTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                deduction.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                noItems.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                noDedItems.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // Cancel finishes at once when nothing is pending. Otherwise it asks first, and
                // the second callback closes the box and finishes, discarding the in-memory edits.
                cancelButton.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(() =>
                    {
                        if (NeedsSave())
                        {
                            // Declared before construction so both callbacks can capture the
                            // variable and close the same box.
                            CustomMessageBox messageBox = null;
                            messageBox = new CustomMessageBox(this, "Unsaved Changes",
                                "<b>You have unsaved changes. Are you sure you want to navigate away and lose your changes?</b>",
                                CustomMessageBox.MessageType.Question,
                                true, true, false, "No", "Yes", false, () =>
                                {
                                    messageBox.Close();
                                }, () =>
                                {
                                    messageBox.Close();
                                    Finish();
                                });
                            messageBox.Show();
                        }
                        else
                        {
                            Finish();
                        }
                    });
                };
                // Save does nothing when NeedsSave finds no flagged changes.
                saveButton.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(() =>
                    {
                        if (NeedsSave())
                        {
                            Save(CalledFrom.SaveButton);
                        }
                    });
                };

                // Must be set before SetPayEntry, which reads it through PayEntryID.
                _payEntryID = Intent.GetIntExtra("Id", 0);

                SetEmployeeList();
                SetPayEntryList(_employeeList);
                SetPayEntry();
                SetPayroll();
                SetPayrollView();
                SetEmployee();
                LoadView();

                var previousButton = FindViewById<Button>(Resource.Id.payEntryDetailHeaderPrevious);
                var nextButton = FindViewById<Button>(Resource.Id.payEntryDetailHeaderNext);

                var nextArowLayout = FindViewById<RelativeLayout>(Resource.Id.arrowLayoutNext);
                var previousArowLayout = FindViewById<RelativeLayout>(Resource.Id.arrowLayoutPrevious);


                // The buttons and the arrow layouts both route to Next and Previous, so each pair
                // acts the same.
                previousButton.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(Previous);
                };
                nextArowLayout.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(Next);
                };


                nextButton.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(Next);
                };
                previousArowLayout.Click += (object sender, EventArgs e) =>
                {
                    Helper.Debounce(Previous);
                };

                // ListView shows this layout itself when the adapter is empty;
                // SetLinerLayoutDeduction also sets its visibility.
                list.EmptyView = FindViewById<LinearLayout>(Resource.Id.DeductionLayout);

                var addButton = FindViewById<ImageButton>(Resource.Id.earningsNewButton);
                addButton.Click += (sender, e) =>
                {
                    Helper.Debounce(() =>
                    {
                        AddDetail("Earnings", CheckDetailRecordType.EarningWithHours);
                    });
                };

                var addDedButton = FindViewById<ImageButton>(Resource.Id.deductionNewButton);
                addDedButton.Click += (sender, e) =>
                {
                    Helper.Debounce(() =>
                    {
                        AddDetail("Deductions", CheckDetailRecordType.Deduction);
                    });
                };
            });
        }


        /// <summary>
        /// With pending changes, the move is deferred. Save passes PreviusButton, and PostSave then
        /// calls MovePrevious; otherwise the move happens at once.
        /// </summary>
        private void Previous()
        {
            if (NeedsSave())
            {
                Save(CalledFrom.PreviusButton);
            }
            else
            {
                MovePrevious();
            }
        }

        /// <summary>
        /// Mirrors Previous, passing NextButton so PostSave continues with MoveNext.
        /// </summary>
        private void Next()
        {
            if (NeedsSave())
            {
                Save(CalledFrom.NextButton);
            }
            else
            {
                MoveNext();
            }
        }

        /// <summary>
        /// Builds one item adapter per record type, in ascending key order, named by the
        /// CheckDetailRecordType member for that key. A key that is not a defined member gives a
        /// null name, and Dictionary.Add throws on it. The section adapter gets AddDetail and
        /// RemoveDetail as callbacks.
        /// </summary>
        private PayEntryDetailAdapter CreateAdapter(Dictionary<int, List<PayEntryDetail>> sortedObjects)
        {
            var adapters = new Dictionary<string, IAdapter>();
            foreach (var payEntryDetailLevels in sortedObjects.OrderBy(de => de.Key))
            {
                var header = Enum.GetName(typeof(CheckDetailRecordType), payEntryDetailLevels.Key);
                adapters.Add(header,
                    new PayEntryDetailItemAdapter(this, payEntryDetailLevels.Value, RemoveDetail, false));
            }

            var adapter = new PayEntryDetailAdapter(this, adapters, AddDetail, RemoveDetail, false);
            return adapter;
        }

        /// <summary>
        /// Hides the soft keyboard only when a view has focus, since the window token comes from
        /// that view.
        /// </summary>
        private void HideKeyboard()
        {
            var focus = CurrentFocus;
            if (focus != null)
            {
                var manager = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                manager.HideSoftInputFromWindow(focus.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }

        /// <summary>
        /// Finds the current header in the sorted list and steps with the Next helper, then reloads
        /// the header, employee and view; _payroll is not reloaded.
        /// </summary>
        private void MoveNext()
        {
            var payEntry = _payEntries.FirstOrDefault(a => a.PayEntryID == _payEntryID);
            _payEntryID = _payEntries.Next(payEntry).PayEntryID;

            SetPayEntry();
            SetEmployee();
            LoadView();
        }

        /// <summary>
        /// Same as MoveNext, stepping with the Previous helper.
        /// </summary>
        private void MovePrevious()
        {
            var payEntry = _payEntries.FirstOrDefault(a => a.PayEntryID == _payEntryID);
            _payEntryID = _payEntries.Previous(payEntry).PayEntryID;

            SetPayEntry();
            SetEmployee();
            LoadView();
        }

        /// <summary>
        /// Hides the keyboard, creates the service on first use and keeps it for later saves, then
        /// flags the header as edited before the sync task runs. The activity is passed twice, as
        /// the task's context and as the IPayEntryDetail that receives calledFrom. The stored
        /// credentials are passed to Execute.
        /// </summary>
        private void Save(CalledFrom calledFrom)
        {
            HideKeyboard();

            if (_timeCardService == null)
            {
                _timeCardService = new TimeCardService();
            }
            payEntryRecord.IsEdit = true;
            var updateSync = new PayEntryUpdateSyncTask(this, _timeCardService, true, payEntryRecord,
                calledFrom, this);
            updateSync.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
        }

        /// <summary>
        /// Loads the employee for the current header; the result is null when no row matches, and
        /// SetupView would then throw.
        /// </summary>
        private void SetEmployee()
        {
            //select employee
            using (var dbconn = new DataContext().GetDataContextConnection())
            {
                _employeeRecord =
                    dbconn.Table<InternalEmployee>().Where(a => a.EmployeeID == payEntryRecord.EmployeeID)
                        .FirstOrDefault();
            }
        }
    }
}
