/*
 * Lets a supervisor create, copy or edit a time clock schedule for one or more employees, or for
 * an open shift, and send it to the server. OnCreate reads the mode and either the edited schedule
 * or the chosen employees from the starting intent. It then finds the views, fills them, wires the
 * handlers and sets fonts, in that order. The form's text fields hold the times and profile until
 * CheckValues writes them into _schedule. SaveAndClose then copies _schedule once per key in
 * _selectedEmps and saves the copies one at a time, while the policy, cost-center and employee
 * pickers report back through OnActivityResult, which updates _schedule or refills the form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using LookupEntity = ZalroTro.Mobile.Shared.SwagProxy.LookupEntity;
using PresentationLookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;
using EmployeeDirectoryFragment = ZalroTro.Mobile.Android.Fragments.EmployeeDirectory;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
    /// <summary>
    /// Portrait-only screen without a title bar; its window resizes to make room for the soft
    /// keyboard.
    /// </summary>
    [Activity(Label = "SvAddScheduleActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class SvAddScheduleActivity : Activity
    {
        /// <summary>
        /// Set when the employee picker returns in edit mode. From then on the saved copy goes out
        /// with ID 0 as a new record, SaveAndClose may delete the original through _deleteItem, and
        /// SetupEditValues leaves the date texts alone.
        /// </summary>
        private bool _employeeWasChanged = false;
        /// <summary>
        /// Created in SetupValues or SetupEditValues; OnActivityResult reaches a row's views
        /// through it by the ParentPosition that a cost-center picker sends back.
        /// </summary>
        private CostCenterAdapter _adapter;
        private Button _backButton;
        private Button _additionalEmpBubble;
        /// <summary>
        /// Palette with a leading '#', index-aligned with _viewList, so entry i colors swatch i;
        /// the saved ColorCode is the same text without the '#'.
        /// </summary>
        private string[] _colorArray;
        private RecyclerView _costCenterRV;
        private FrameLayout _employeeImagesFL;
        /// <summary>
        /// Read once from the starting intent. _isEdit selects the edit path throughout, and _isAdd
        /// makes SetupValues fetch schedule settings for the default hours.
        /// </summary>
        private bool _isEdit = false;
        private bool _isCopy = false;
        private bool _isAdd = false;
        private GridLayoutManager _layoutManager;
        private CustomProgressDialog _progressDialog;
        private ImageButton _saveIB;
        private ImageButton _startDatePickerIB;
        private ImageButton _endDatePickerIB;
        /// <summary>
        /// Template that every saved schedule is copied from. In edit mode it is the schedule being
        /// edited; otherwise a fresh one that the pickers, swatches and CheckValues fill in.
        /// </summary>
        private TimeClockSchedule _schedule;
        private LinearLayout _schedulePolicyRL;
        private LinearLayout _scheduleProfileRL;
        private LinearLayout _advancedFieldsLL;
        private RelativeLayout _relativeLayoutRoundBackground;
        private RelativeLayout _singleImageLayout;
        private EditText _schedulePolicyValueET;
        private EditText _scheduleProfileValueET;
        private EditText _startDateValueET;
        private EditText _endDateET;
        private EditText _notesValueET;

        /// <summary>
        /// Cache filled by LoadScheduleProfiles and null until the first load. CheckValues finds
        /// the chosen profile here by matching its "Code - Description" text.
        /// </summary>
        private List<LookupEntity> _scheduleProfiles;
        /// <summary>
        /// Keys are employee IDs as text; "-1" or an empty key stands for an open shift with no
        /// employee. SaveAndClose removes each key once its schedule is saved, so the map shrinks
        /// across retries.
        /// </summary>
        private Dictionary<string, object> _selectedEmps;
        private SwitchCompat _strictInScheduleSwitch;
        private SwitchCompat _strictOutScheduleSwitch;
        private SwitchCompat _strictInOutScheduleSwitch;
        private TextView _txtMainHeaderTex;
        private TextView _selectTypeTV;
        private TextView _scheduleProfileTV;
        private TextView _startTimeTV;
        private TextView _endTimeTV;
        private TextView _advancedFieldsTV;
        private TextView _colorTV;
        private TextView _strictInScheduleTV;
        private TextView _strictOutScheduleTV;
        private TextView _strictInOutScheduleTV;
        private TextView _notesTV;
        private TextView _employeeNameTV;
        private ImageView _userImageView;
        private ImageView _advancedFieldsArrowIV;
        private View _view1;
        private View _view2;
        private View _view3;
        private View _view4;
        private View _view5;
        private View _view6;
        private View _view7;
        private View _view8;
        private View _view9;
        private View _view10;
        private View _view11;
        private View _view12;
        private View _viewUnderRV;

        /// <summary>
        /// Swatch views in palette order, view1 first, filled in SetupLayout.
        /// </summary>
        private List<View> _viewList;

        /// <summary>
        /// Describes the original schedule after an employee change in edit mode, so SaveAndClose
        /// can delete it before saving the reassigned copy. It is cleared after the delete
        /// succeeds.
        /// </summary>
        private DeleteSchedulesParameter _deleteItem;
        /// <summary>
        /// Day tapped in the calling week view; its date part seeds the start and end texts of a
        /// new schedule.
        /// </summary>
        private DateTime _weekAdapterSelectedDate;
        private ScheduleSettingsObject _scheduleSettings;

        /// <summary>
        /// One logger shared by all instances; OnCreate runs each setup step through it.
        /// </summary>
        private static readonly CatchLogger _logger = new CatchLogger("SvAddScheduleActivity") { LogStart = false, LogFinish = false };

        /// <summary>
        /// Handles results from three kinds of picker, told apart by extras rather than by request
        /// code, since both pickers started in this class use code 0. Cost-center results carry
        /// ComesFromClass "CostCenterAdapter". Employee-picker results in edit mode carry isEdit.
        /// Anything else is treated as a lookup named by TopLable.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A picker closed without data changes nothing.
            if (data != null)
            {
                var isEdit = data.GetBooleanExtra("isEdit", false);
                if (resultCode == Result.Ok)
                {
                    var code = data.GetStringExtra("Code");
                    // A missing ID arrives as 0.
                    int? id = data.GetIntExtra("ID", 0);
                    var description = data.GetStringExtra("Description");
                    var topLable = data.GetStringExtra("TopLable");
                    var comesFromClass = data.GetStringExtra("ComesFromClass");
                    if (!string.IsNullOrEmpty(comesFromClass) && comesFromClass.Equals("CostCenterAdapter"))
                    {
                        // ParentPosition is the adapter row that opened the picker; when it is
                        // absent the value is -1 and the result is dropped.
                        var parentPosition = data.GetIntExtra("ParentPosition", -1);
                        if (parentPosition >= 0)
                        {
                            var holder = _adapter.views[parentPosition];
                            // An empty description puts the row back to the "Select" placeholder.
                            if (string.IsNullOrEmpty(description))
                            {
                                holder.DepartmentValueET.Text = "Select";
                            }
                            else
                            {
                                holder.DepartmentValueET.Text = description;
                            }
                            // 0 means nothing chosen and is stored as null. For example, ID 0 with
                            // TopLable "Job" sets JobID to null, while ID 17 sets it to 17.
                            id = id == 0 ? null : id;

                            CostCenterSave(topLable, id);
                        }
                    }
                    else if (resultCode == Result.Ok && isEdit)
                    {
                        // Taken from _schedule now, before CheckValues overwrites the times at
                        // save, so the delete targets the schedule with the employee, times and ID
                        // it was loaded with.
                        _deleteItem = new DeleteSchedulesParameter()
                        {
                            EmployeeIDs = _schedule.EmployeeID.HasValue ? new List<int> { _schedule.EmployeeID.Value } : null,
                            OverideDefaults = false,
                            OverrideStartDate = _schedule.StartTime,
                            OverrideEndDate = _schedule.EndTime,
                            OnlyDeleteThisID = _schedule.TimeClockScheduleID
                        };
                        // The edited schedule is kept. SetupValues then refills the form from it,
                        // and the date texts are kept because _employeeWasChanged is now true.
                        // SaveAndClose uses that same flag to delete the old shift.
                        _selectedEmps = IntentHelper.Serializable(data.GetBundleExtra("SelectedEmps"));
                        _employeeWasChanged = true;
                        SetupValues();
                    }
                    else
                    {
                        // Only "Policy" is handled, and labels not listed here change nothing.
                        // Unlike the cost-center branch, an ID of 0 is stored as it is.
                        switch (topLable)
                        {
                            case "Policy":
                                _schedulePolicyValueET.Text = code + " - " + description;
                                _schedule.TimeClockSchedulePolicyID = id;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the mode setup and then four setup steps, each wrapped by CatchAndLog with its own
        /// step number. SetupLayout has to come first, because the later steps and the handlers use
        /// the views it finds.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {

            _logger.CatchAndLog("SvAddScheduleActivity.OnCreate", new { SavedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), Step = 1 }, () =>
            {
                base.OnCreate(savedInstanceState);

                SetContentView(Resource.Layout.addSchedule);

                // The intent flags choose the mode. Edit loads one schedule from JSON, while add,
                // copy and other starts build a new schedule for the employees passed in
                // SelectedEmps.
                _isEdit = Intent.GetBooleanExtra("isEdit", false);
                _isCopy = Intent.GetBooleanExtra("isCopy", false);
                _isAdd = Intent.GetBooleanExtra("isAdd", false);
                // Parsed with the current culture; a missing extra gives DateTime.MinValue.
                _weekAdapterSelectedDate = Convert.ToDateTime(Intent.GetStringExtra("SelectedDate"));

                if (_isEdit)
                {
                    var jsonSchedule = Intent.GetStringExtra("ScheduleModel");
                    // The edited schedule becomes the only entry, keyed by its EmployeeID text. A
                    // schedule without an employee gets the empty key, which SaveAndClose treats
                    // as an open shift.
                    _schedule = TimeClockSchedule.FromJson(jsonSchedule);
                    _selectedEmps = new Dictionary<string, object>();
                    _selectedEmps[_schedule.EmployeeID.ToString()] = _schedule;
                }
                else
                {
                    _schedule = new TimeClockSchedule();
                    // The caller's employee set. It may be empty, in which case SaveAndClose saves
                    // a single open shift.
                    _selectedEmps = IntentHelper.Serializable(Intent.GetBundleExtra("SelectedEmps"));
                }
            });

            _logger.CatchAndLog("SvAddScheduleActivity.SetupLayout", new { Step = 2 }, SetupLayout);
            _logger.CatchAndLog("SvAddScheduleActivity.SetupValues", new { Step = 3 }, SetupValues);
            _logger.CatchAndLog("SvAddScheduleActivity.SetupActions", new { Step = 4 }, SetupActions);
            _logger.CatchAndLog("SvAddScheduleActivity.SetupFonts", new { Step = 5 }, SetupFonts);
        }

        /// <summary>
        /// Copies the form into _schedule; SaveAndClose calls it before checking the times. The
        /// times are parsed with the invariant culture from the month/day/year text that the
        /// pickers write, and .DateTime drops any offset. The absence policy is always cleared.
        /// </summary>
        private void CheckValues()
        {
            _schedule.StartTime = DateTimeOffset.Parse(_startDateValueET.Text, CultureInfo.InvariantCulture).DateTime;
            _schedule.EndTime = DateTimeOffset.Parse(_endDateET.Text, CultureInfo.InvariantCulture).DateTime;
            // While the field still shows the "Select" placeholder, the profile ID keeps its
            // earlier value. Otherwise the text must equal one cached profile's Code + " - " +
            // Description, the form the profile picker builds. First throws when nothing matches,
            // and the lookup needs _scheduleProfiles to be loaded.
            if (!_scheduleProfileValueET.Text.Equals("Select"))
            {
                _schedule.TimeClockProfileID = Convert.ToInt32(_scheduleProfiles.Where(x => x.Code + " - " + x.Description == _scheduleProfileValueET.Text).First().Id);
            }
            _schedule.Notes = _notesValueET.Text;
            _schedule.TimeClockAbsencePolicyID = null;
            _schedule.IsStrictScheduleEarly = _strictInScheduleSwitch.Checked;
            _schedule.IsStrictScheduleLate = _strictOutScheduleSwitch.Checked;
            _schedule.StrictInOnClock = _strictInOutScheduleSwitch.Checked;
            // Stamped in UTC, and every copy made in SaveAndClose takes this value.
            _schedule.ModifiedOn = DateTime.UtcNow;
        }

        /// <summary>
        /// Maps a picker's label to the matching ID field on _schedule. The five cost-center labels
        /// come from the presentation manager and are checked in order, so if two are equal the
        /// first one wins. "Job" and "Task" are fixed labels. An unmatched label changes nothing,
        /// and a null label throws at the first Equals.
        /// </summary>
        private void CostCenterSave(string topLabel, int? id)
        {
            if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable1))
            {
                _schedule.CostCenter1ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable2))
            {
                _schedule.CostCenter2ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable3))
            {
                _schedule.CostCenter3ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable4))
            {
                _schedule.CostCenter4ID = id;
            }
            else if (topLabel.Equals(GlobalContext.PresentationManager.CostCenterLable5))
            {
                _schedule.CostCenter5ID = id;
            }
            else if (topLabel.Equals("Job"))
            {
                _schedule.JobID = id;
            }
            else if (topLabel.Equals("Task"))
            {
                _schedule.TaskID = id;
            }
        }

        /// <summary>
        /// Fetches the profile list and caches it in _scheduleProfiles. Because of
        /// ConfigureAwait(false), the rest may run off the UI thread, so callers go back through
        /// RunOnUiThread before touching views.
        /// </summary>
        private async Task<List<LookupEntity>> LoadScheduleProfiles()
        {
            var scheduleProfileList = await ScheduleSyncTask.GetScheduleProfileList().ConfigureAwait(false);
            return _scheduleProfiles = scheduleProfileList;
        }

        /// <summary>
        /// Saves the form for every selected employee. The publish flag goes into _schedule before
        /// CheckValues copies the form. The times are then checked on the calling thread, and the
        /// network work moves to the thread pool. On success the formatted start and end times and
        /// the color go back to the caller with Result.Ok. On failure the user may retry, which
        /// runs this whole method again.
        /// </summary>
        private void SaveAndClose(bool publish)
        {
            Helper.ActionWrapper(this, () =>
            {
                _progressDialog = new CustomProgressDialog(this, "Saving schedule...");
                _progressDialog.Show();
                _schedule.Published = publish;
                // Runs before the check below, so _schedule already holds the form values even
                // when the check rejects them.
                CheckValues();
                var stringToDate = Convert.ToDateTime(_startDateValueET.Text, CultureInfo.InvariantCulture);
                var endToDate = Convert.ToDateTime(_endDateET.Text, CultureInfo.InvariantCulture);
                // The end must be strictly later than the start. A start and end of 9:00 AM on the
                // same day is rejected, as is any end before the start; the failure message is
                // shown and nothing is sent.
                if (endToDate <= stringToDate)
                {
                    Helper.Failed(this, "Please make sure the End Date and Time is after the Start Date selected.", _progressDialog, null);
                } 
                else
                    ThreadPool.QueueUserWorkItem(async (_) =>
                {
                    try
                    {
                        // _deleteItem is only set together with the flag. Clearing it after the
                        // delete stops a retry from deleting the same schedule again.
                        if (_deleteItem != null && _employeeWasChanged)
                        {
                            await ScheduleSyncTask.DeleteSchedule(_deleteItem, null, null).ConfigureAwait(false);
                            _deleteItem = null;
                        }
                        var schedules = new List<TimeClockSchedule>();
                        var scheduleKeys = new List<string>();
                        // No employee selected means one open shift: the "-1" key makes the loop
                        // below save a schedule with a null EmployeeID.
                        if (_selectedEmps.Count == 0)
                        {
                            _selectedEmps.Add(Convert.ToString(-1), _schedule);
                        }
                        foreach (var item in _selectedEmps)
                        {
                            // Each entry gets its own copy of the template fields, so the saved
                            // schedules differ only in EmployeeID.
                            var schedule = new TimeClockSchedule();
                            schedule.Published = _schedule.Published;
                            // After an employee change the copy is sent as a new schedule with ID
                            // 0, since the original was just deleted. Otherwise the existing ID is
                            // kept, which is already 0 in add and copy mode because SetupValues
                            // reset it.
                            schedule.TimeClockScheduleID = _employeeWasChanged ? 0 : _schedule.TimeClockScheduleID;
                            schedule.StartTime = _schedule.StartTime;
                            schedule.EndTime = _schedule.EndTime;
                            schedule.Notes = _schedule.Notes;
                            schedule.TimeClockProfileID = _schedule.TimeClockProfileID;
                            schedule.TimeClockAbsencePolicyID = _schedule.TimeClockAbsencePolicyID;
                            schedule.TimeClockSchedulePolicyID = _schedule.TimeClockSchedulePolicyID;
                            schedule.IsStrictScheduleEarly = _schedule.IsStrictScheduleEarly;
                            schedule.IsStrictScheduleLate = _schedule.IsStrictScheduleLate;
                            schedule.StrictInOnClock = _schedule.StrictInOnClock;
                            // The open-shift key "-1" and the empty key from an edited schedule
                            // without an employee both save with a null EmployeeID. Any other key
                            // must parse as an integer, or the exception goes to the catch below.
                            if (item.Key == Convert.ToString(-1) || string.IsNullOrEmpty(item.Key))
                            {
                                schedule.EmployeeID = null;
                            }
                            else
                            {
                                schedule.EmployeeID = Convert.ToInt32(item.Key);
                            }
                            schedule.ColorCode = _schedule.ColorCode;
                            schedule.ModifiedOn = _schedule.ModifiedOn;
                            schedule.DivisionID = _schedule.DivisionID;
                            schedule.TempRate = _schedule.TempRate;
                            schedule.TempRateCodeID = _schedule.TempRateCodeID;
                            schedule.CostCenter1ID = _schedule.CostCenter1ID;
                            schedule.CostCenter2ID = _schedule.CostCenter2ID;
                            schedule.CostCenter3ID = _schedule.CostCenter3ID;
                            schedule.CostCenter4ID = _schedule.CostCenter4ID;
                            schedule.CostCenter5ID = _schedule.CostCenter5ID;
                            schedule.JobID = _schedule.JobID;
                            schedule.TaskID = _schedule.TaskID;
                            schedules.Add(schedule);
                            scheduleKeys.Add(item.Key);
                        }
                        // The failure callback passed to SaveSchedule sets fail, and the loop
                        // checks it after each await.
                        var fail = false;
                        var savedCount = 0;
                        // Saves run one at a time in selection order. scheduleKeys was filled in
                        // the same order as schedules, so savedCount points at the key just saved.
                        // With three employees and a failure on the second, only the first key is
                        // removed, and a retry rebuilds and sends two schedules.
                        foreach (var schedule in schedules)
                        {
                            await ScheduleSyncTask.SaveSchedule(schedule, null, () => fail = true).ConfigureAwait(false);
                            if (fail)
                            {
                                break;
                            }
                            _selectedEmps.Remove(scheduleKeys[savedCount++]);
                        }
                        if (!fail)
                        {
                            // The callback formats the times with the user's hour-format setting,
                            // returns them with the color, and closes the screen.
                            Helper.Success(this, "Schedule saved successfully!", _progressDialog, () =>
                            {
                                var startTime = TimeTools.GetTimeFormat(_schedule.StartTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
                                var endTime = TimeTools.GetTimeFormat(_schedule.EndTime, Helper.RetrieveSettings(Constants.SettingHourFormat));
                                var intent = new Intent();
                                intent.PutExtra("StartTime", startTime);
                                intent.PutExtra("EndTime", endTime);
                                intent.PutExtra("ScheduleColor", _schedule.ColorCode);
                                SetResult(Result.Ok, intent);
                                Finish();
                            });
                        }
                        else
                        {
                            // A retry calls SaveAndClose again with the same publish flag, so the
                            // form is read again and the schedules not yet saved are rebuilt and sent again.
                            Helper.Failed(this, "Unfortunately the schedule did not successfully saved. Would you like to try again?", _progressDialog, () =>
                            {
                                SaveAndClose(publish);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        DataContext.SaveException("SvAddScheduleActivity.SaveAndClose", ex);
                        Helper.Failed(this, "Unfortunately the schedule did not successfully saved. Would you like to try again?", _progressDialog, () =>
                        {
                            SaveAndClose(publish);
                        });
                    }
                });
            });
        }

        /// <summary>
        /// Shows who the schedule is for. Each key of _selectedEmps is looked up first in the
        /// employee directory list. If it is not found there, "-1" becomes an "Open Shift" entry,
        /// and any other key is looked up in the internal employee list and converted to a
        /// directory entry. Then the list is drawn in one of three ways: a row of bubbles for
        /// several people when not editing, one photo or initials for one person when not editing,
        /// or the round header in edit mode.
        /// </summary>
        private void SelectedEmployeeImages()
        {
            var directoryList = EmployeeDirectoryFragment.GetList();
            var internalEmployeList = DataContext.GetEmployeeList();
            var filteredList = new List<EmployeeDirectory>();
            foreach (var item in _selectedEmps)
            {
                try
                {
                    // A key that matches no employee, or is not a number, ends in an exception
                    // that the catch logs, and that person is left out of the display.
                    var employeeDirectory = directoryList.Where(x => x.EmployeeID == Convert.ToInt32(item.Key)).FirstOrDefault();
                    if (employeeDirectory != null)
                    {
                        filteredList.Add(employeeDirectory);
                    }
                    else
                    {
                        // "-1" is only checked after the directory lookup misses.
                        if (item.Key == "-1")
                        {
                            var directory = new EmployeeDirectory { EmployeeID = -1, Name = "Open Shift" };
                            filteredList.Add(directory);
                        }
                        else
                        {
                            var internalEmployee = internalEmployeList.Where(x => x.EmployeeID == Convert.ToInt32(item.Key)).First();
                            filteredList.Add(DataContext.SwagToMobileInternalEmployee(internalEmployee));
                        }
                    }
                }
                catch (Exception ex)
                {
                    DataContext.SaveException("SvAddScheduleActivity.SelectedEmployeeImages", ex);
                }
            }
            // Pixel sizes for this screen: 52dp bubbles holding 50dp images, and 12dp used both as
            // the first bubble's margin and as the overlap between neighbours.
            var height = Helper.ConvertDpToPixel(this, 52);
            var heightInner = Helper.ConvertDpToPixel(this, 50);
            var top = Helper.ConvertDpToPixel(this, 12);
            var displayWidth = Resources.DisplayMetrics.WidthPixels;
            // Number of bubbles that fit: the screen width divided by the 40dp step, less three.
            // For example, a 1080-pixel screen where 40dp comes to 100 pixels gives 1080/100 = 10
            // by integer division, so 7 bubbles fit; with nine people, additional is 2.
            var rowPeoples = displayWidth / (height - top) - 3;
            var additional = filteredList.Count - rowPeoples;
            int count = 0;
            // One LayoutParams is shared, and its LeftMargin grows by 40dp per bubble. Each bubble
            // gets its own params copying that margin, so bubble n sits at 12dp + n × 40dp and
            // overlaps the one before it by 12dp.
            var lp = new RelativeLayout.LayoutParams(height, height);
            lp.AddRule(LayoutRules.CenterInParent);
            foreach (var item in filteredList)
            {
                var res = Resources;
                Bitmap bitmap = null;
                RoundedBitmapDrawable roundedBitmap = null;
                if (item.EmployeeID == -1)
                {
                    bitmap = BitmapFactory.DecodeResource(res, Resource.Drawable.OpenShiftIconBlack);
                    roundedBitmap = RoundedBitmapDrawableFactory.Create(res, bitmap);
                    roundedBitmap.Circular = true;
                }
                else if (item?.Image != null)
                {
                    bitmap = BitmapFactory.DecodeByteArray(item.Image, 0, item.Image.Length);
                    roundedBitmap = RoundedBitmapDrawableFactory.Create(res, bitmap);
                    roundedBitmap.Circular = true;
                }
                // Row of bubbles, drawn only outside edit mode. When count reaches rowPeoples the
                // rest are summarized in the "+N" bubble instead, e.g. "+2" for nine people and
                // seven slots, and the loop stops.
                if (!_isEdit && _selectedEmps.Count > 1)
                {
                    if (rowPeoples != count)
                    {
                        var outerLr = new RelativeLayout(this);
                        if (count == 0)
                        {
                            lp.LeftMargin = top;
                        }
                        else
                        {
                            lp.LeftMargin += Helper.ConvertDpToPixel(this, 40);
                        }
                        var bubbleLp = new RelativeLayout.LayoutParams(height, height);
                        bubbleLp.AddRule(LayoutRules.CenterInParent);
                        bubbleLp.LeftMargin = lp.LeftMargin;
                        outerLr.LayoutParameters = bubbleLp;
                        // A person without a decoded photo gets an initials bubble instead.
                        if (bitmap != null)
                        {
                            outerLr.Background = GetDrawable(Resource.Drawable.primaryCircularBG);
                            var image = new ImageView(ApplicationContext);
                            var lp1 = new ViewGroup.LayoutParams(heightInner, heightInner);
                            image.SetImageDrawable(roundedBitmap);
                            image.SetScaleType(ImageView.ScaleType.FitXy);
                            image.LayoutParameters = lp1;
                            outerLr.AddView(image);
                        }
                        else
                        {
                            SetEmployeeInitials(item, outerLr);
                        }
                        _employeeImagesFL.AddView(outerLr);
                    }
                    else
                    {
                        _additionalEmpBubble.Visibility = ViewStates.Visible;
                        _additionalEmpBubble.Text = "+" + additional.ToString();
                        break;
                    }
                    count++;
                }
                else if (!_isEdit && _selectedEmps.Count == 1)
                {
                    if (item.EmployeeID == -1)
                    {
                        _userImageView.SetImageResource(Resource.Drawable.OpenShiftIconBlack);
                        _userImageView.SetScaleType(ImageView.ScaleType.FitXy);
                        _employeeNameTV.Text = item.Name;
                        _userImageView.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        if (item?.Image != null)
                        {
                            bitmap = BitmapFactory.DecodeByteArray(item.Image, 0, item.Image.Length);
                            roundedBitmap = RoundedBitmapDrawableFactory.Create(res, bitmap);
                            roundedBitmap.Circular = true;
                            _userImageView.SetImageDrawable(roundedBitmap);
                            _userImageView.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            var outerLr = new RelativeLayout(this);
                            var outerLrLp = new RelativeLayout.LayoutParams(height, height);
                            outerLrLp.LeftMargin = Helper.ConvertDpToPixel(this, 12);
                            outerLr.LayoutParameters = outerLrLp;
                            SetEmployeeInitials(item, outerLr);
                            _singleImageLayout.AddView(outerLr);
                            _userImageView.Visibility = ViewStates.Gone;
                        }
                        _employeeNameTV.Text = item.FirstName + " " + item.LastName;
                    }
                }
                else
                {
                    _employeeNameTV.Text = !string.IsNullOrEmpty(item.FirstName) ? item.FirstName + " " + item.LastName : item.Name;
                    if (bitmap != null)
                    {
                        // Clears the earlier initials or photo, so that when SetupValues runs
                        // again after an employee change only the current person shows.
                        _relativeLayoutRoundBackground.RemoveAllViews();
                        _userImageView.Visibility = ViewStates.Visible;
                        _userImageView.SetImageDrawable(roundedBitmap);
                        _userImageView.SetScaleType(ImageView.ScaleType.FitXy);
                        _relativeLayoutRoundBackground.AddView(_userImageView);
                    }
                    else
                    {
                        _userImageView.Visibility = ViewStates.Gone;
                        SetEmployeeInitials(item, _relativeLayoutRoundBackground);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the layout's contents with a blue circle holding the first letters of the first
        /// and last name: a first name starting with A and a last name starting with L give "AL".
        /// Both names must be non-null and non-empty, or indexing [0] throws.
        /// </summary>
        private void SetEmployeeInitials(EmployeeDirectory item, RelativeLayout relativeLayout)
        {
            relativeLayout.RemoveAllViews();
            relativeLayout.Background = GetDrawable(Resource.Drawable.circular_progress_bar_blue);
            var fn = item.FirstName.ToCharArray();
            var ln = item.LastName.ToCharArray();
            var layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            layoutParams.AddRule(LayoutRules.CenterInParent);
            var textView = new TextView(this);
            textView.LayoutParameters = layoutParams;
            textView.TextSize = 21;
            textView.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.fc_primary)));
            textView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            textView.Text = fn[0].ToString() + ln[0].ToString();
            relativeLayout.AddView(textView);
        }

        /// <summary>
        /// Wires every tap handler, most of them through Helper.Debounce with 350. Every employee
        /// view leads to EmployeeSelectionEdit, and each strict switch only flips its Selected
        /// state.
        /// </summary>
        private void SetupActions()
        {
            _employeeImagesFL.Click += (a, b) =>
            {
                Helper.Debounce(EmployeeSelectionEdit, 350);
            };

            _singleImageLayout.Click += (a, b) =>
            {
                Helper.Debounce(EmployeeSelectionEdit, 350);
            };

            _additionalEmpBubble.Click += (a, b) =>
            {
                Helper.Debounce(EmployeeSelectionEdit, 350);
            };

            // Toggles the cost-center list and flips the arrow; the divider under the list follows
            // the list's visibility.
            _advancedFieldsLL.Click += (a, b) =>
            {
                if (_costCenterRV.Visibility == ViewStates.Visible)
                {
                    _costCenterRV.Visibility = ViewStates.Gone;
                    _advancedFieldsArrowIV.SetImageResource(Resource.Drawable.arrowDown);
                }
                else
                {
                    _costCenterRV.Visibility = ViewStates.Visible;
                    _advancedFieldsArrowIV.SetImageResource(Resource.Drawable.arrowUp);
                }
                _viewUnderRV.Visibility = _costCenterRV.Visibility;
            };

            // Confirm box with three callbacks, in order: close only, save as published, and save
            // unpublished. Each save callback closes the box after calling SaveAndClose.
            _saveIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    CustomMessageBox message = null;
                    message = new CustomMessageBox(this, "Finish Editing?", null, CustomMessageBox.MessageType.Question, true, true, false, "Cancel", "Publish", false,
                    () =>
                    {
                        message.Close();
                    },
                    () =>
                    {
                        SaveAndClose(true);
                        message.Close();
                    },
                    () =>
                    {
                        SaveAndClose(false);
                        message.Close();
                    }, false);
                    message.Show();
                }, 350);
            };

            // The button and the text field open the same picker. The string tells ShowDateTime
            // which side is being edited, so it can keep the other side's date in order.
            _startDatePickerIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ShowDateTime(_startDateValueET, "StartDate");
                }, 350);
            };
            _startDateValueET.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ShowDateTime(_startDateValueET, "StartDate");
                }, 350);
            };

            _endDatePickerIB.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ShowDateTime(_endDateET, "EndDate");
                }, 350);
            };

            _endDateET.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ShowDateTime(_endDateET, "EndDate");
                }, 350);
            };

            // The result comes back to OnActivityResult with TopLable "Policy".
            _schedulePolicyValueET.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(this, typeof(LookupEntityForm));
                    intent.PutExtra("TopLable", "Policy");
                    StartActivityForResult(intent, 0);
                }, 350);
            };

            _scheduleProfileValueET.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Loading runs on the thread pool, and views are only touched inside
                    // RunOnUiThread. The items use the same "Code - Description" text that
                    // CheckValues matches.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(async (_) =>
                    {
                        if (_scheduleProfiles == null)
                        {
                            await LoadScheduleProfiles().ConfigureAwait(false);
                        }
                        RunOnUiThread(() =>
                        {
                            var profileNames = new List<string>();
                            foreach (var item in _scheduleProfiles)
                            {
                                profileNames.Add(item.Code + " - " + item.Description);
                            }
                            CustomDialog dialog = null;
                            dialog = new CustomDialog(this, () =>
                            {
                                dialog.Close();
                            }, profileNames.ToArray(), _scheduleProfileValueET, null, null, null, "Schedule Profiles", null, false);
                            dialog.Show();
                        });
                    }));
                }, 350);
            };

            // Tapping anywhere on the row acts as a tap on its field.
            _schedulePolicyRL.Click += (sender, e) =>
            {
                Helper.Debounce(() => {
                    _schedulePolicyValueET.PerformClick();
                }, 350);
            };

            _scheduleProfileRL.Click += (sender, e) =>
            {
                Helper.Debounce(() => {
                    _scheduleProfileValueET.PerformClick();
                }, 350);
            };

            // Leaves without setting a result; nothing is saved.
            _backButton.Click += (sender, e) =>
            {
                Helper.Debounce(Finish, 350);
            };

            // Selected is flipped on each click, while the saved values are read from Checked in
            // CheckValues.
            _strictInScheduleSwitch.Click += (sender, e) =>
            {
                _strictInScheduleSwitch.Selected = !_strictInScheduleSwitch.Selected;
            };

            _strictOutScheduleSwitch.Click += (sender, e) =>
            {
                _strictOutScheduleSwitch.Selected = !_strictOutScheduleSwitch.Selected;
            };

            _strictInOutScheduleSwitch.Click += (sender, e) =>
            {
                _strictInOutScheduleSwitch.Selected = !_strictInOutScheduleSwitch.Selected;
            };
        }

        /// <summary>
        /// In edit mode, opens the employee picker flagged isEdit; its result lands in the isEdit
        /// branch of OnActivityResult. In other modes it only finishes this screen, with no result
        /// set here.
        /// </summary>
        private void EmployeeSelectionEdit()
        {
            if (_isEdit)
            {
                var intent = new Intent();
                intent.SetClass(this, typeof(SvScheduleEmployeeSelectionActivity));
                intent.PutExtra("isEdit", true);
                StartActivityForResult(intent, 0);
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Builds the cost-center rows for edit mode in a fixed order: each of the five cost
        /// centers whose label is non-empty, then Job and Task if their lookups have entries. A row
        /// shows the stored item's description, or "Select" when no ID is stored. First needs every
        /// stored ID to exist in its lookup, or it throws.
        /// </summary>
        private List<MenuEntity> SetupEditCCs()
        {
            List<MenuEntity> _menuEntityList = new List<MenuEntity>();
            var cc1 = _schedule.CostCenter1ID;
            var cc2 = _schedule.CostCenter2ID;
            var cc3 = _schedule.CostCenter3ID;
            var cc4 = _schedule.CostCenter4ID;
            var cc5 = _schedule.CostCenter5ID;
            var job = _schedule.JobID;
            var task = _schedule.TaskID;
            var presentationManager = GlobalContext.PresentationManager;
            if (!string.IsNullOrEmpty(presentationManager.CostCenterLable1))
            {
                if (cc1.HasValue)
                {
                    var costCenter = presentationManager.CostCenter1Lookup.Where(x => x.Id == cc1).First();
                    MenuEntity menuEntity = new MenuEntity(presentationManager.CostCenterLable1, costCenter.Description);
                    _menuEntityList.Add(menuEntity);
                }
                else
                {
                    _menuEntityList.Add(new MenuEntity(presentationManager.CostCenterLable1, "Select"));
                }
            }
            if (!string.IsNullOrEmpty(presentationManager.CostCenterLable2))
            {
                if (cc2.HasValue)
                {
                    var costCenter = presentationManager.CostCenter2Lookup.Where(x => x.Id == cc2).First();
                    MenuEntity menuEntity = new MenuEntity(presentationManager.CostCenterLable2, costCenter.Description);
                    _menuEntityList.Add(menuEntity);
                }
                else
                {
                    _menuEntityList.Add(new MenuEntity(presentationManager.CostCenterLable2, "Select"));
                }
            }
            if (!string.IsNullOrEmpty(presentationManager.CostCenterLable3))
            {
                if (cc3.HasValue)
                {
                    var costCenter = presentationManager.CostCenter3Lookup.Where(x => x.Id == cc3).First();
                    MenuEntity menuEntity = new MenuEntity(presentationManager.CostCenterLable3, costCenter.Description);
                    _menuEntityList.Add(menuEntity);
                }
                else
                {
                    _menuEntityList.Add(new MenuEntity(presentationManager.CostCenterLable3, "Select"));
                }
            }
            if (!string.IsNullOrEmpty(presentationManager.CostCenterLable4))
            {
                if (cc4.HasValue)
                {
                    var costCenter = presentationManager.CostCenter4Lookup.Where(x => x.Id == cc4).First();
                    MenuEntity menuEntity = new MenuEntity(presentationManager.CostCenterLable4, costCenter.Description);
                    _menuEntityList.Add(menuEntity);
                }
                else
                {
                    _menuEntityList.Add(new MenuEntity(presentationManager.CostCenterLable4, "Select"));
                }
            }
            if (!string.IsNullOrEmpty(presentationManager.CostCenterLable5))
            {
                if (cc5.HasValue)
                {
                    var costCenter = presentationManager.CostCenter5Lookup.Where(x => x.Id == cc5).First();
                    MenuEntity menuEntity = new MenuEntity(presentationManager.CostCenterLable5, costCenter.Description);
                    _menuEntityList.Add(menuEntity);
                }
                else
                {
                    _menuEntityList.Add(new MenuEntity(presentationManager.CostCenterLable5, "Select"));
                }
            }
            if (presentationManager.JobLookup.Any())
            {
                if (job.HasValue)
                {
                    var costCenter = presentationManager.JobLookup.Where(x => x.Id == job).First();
                    MenuEntity menuEntity = new MenuEntity("Job", costCenter.Description);
                    _menuEntityList.Add(menuEntity);
                }
                else
                {
                    _menuEntityList.Add(new MenuEntity("Job", "Select"));
                }
            }
            if (presentationManager.TaskLookup.Any())
            {
                if (task.HasValue)
                {
                    var costCenter = presentationManager.TaskLookup.Where(x => x.Id == task).First();
                    MenuEntity menuEntity = new MenuEntity("Task", costCenter.Description);
                    _menuEntityList.Add(menuEntity);
                }
                else
                {
                    _menuEntityList.Add(new MenuEntity("Task", "Select"));
                }
            }
            return _menuEntityList;
        }

        /// <summary>
        /// Fills the form from the edited _schedule: the policy text from the schedule-policy
        /// lookups, the profile text after an async load, the times, notes, strict switches, the
        /// marked color swatch and a cost-center adapter built from SetupEditCCs.
        /// </summary>
        private void SetupEditValues()
        {
            var lookups = new List<PresentationLookupEntity>();
            foreach (var item in GlobalContext.PresentationManager.OtherLookups)
            {
                // Only lookups of the schedule-policy type are kept. First below needs the stored
                // policy ID to be among them.
                if (item.LookupType == (int)ZalroTro.Presentation.Mobile.Enums.LookupType.SchedulePolicies)
                {
                    lookups.Add(item);
                }
            }
            if (_schedule.TimeClockSchedulePolicyID.HasValue)
            {
                var schedulePolicy = lookups.Where(x => x.Id == _schedule.TimeClockSchedulePolicyID).First();
                _schedulePolicyValueET.Text = schedulePolicy.Code + " - " + schedulePolicy.Description;
            }
            // The profile text is filled later on the UI thread, once the list loads. A stored ID
            // that matches no profile leaves the field as it is. When the list is already cached,
            // this step does not touch the field.
            if (_scheduleProfiles == null)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(async (_) =>
                {
                    await LoadScheduleProfiles().ConfigureAwait(false);
                    RunOnUiThread(() =>
                    {
                        if (_schedule.TimeClockProfileID.HasValue)
                        {
                            var scheduleProfile = _scheduleProfiles.Where(x => Convert.ToInt32(x.Id) == _schedule.TimeClockProfileID).FirstOrDefault();
                            if (scheduleProfile != null)
                            {
                                _scheduleProfileValueET.Text = scheduleProfile.Code + " - " + scheduleProfile.Description;
                            }
                        }
                    });
                }));
            }
            _employeeImagesFL.Visibility = ViewStates.Gone;
            _singleImageLayout.Visibility = ViewStates.Visible;
            if (!_employeeWasChanged)
            {
                // Written with the invariant culture in the same month/day/year, 12-hour form that
                // CheckValues and ShowDateTime parse back.
                _startDateValueET.Text = _schedule.StartTime.ToString("MM/dd/yyyy h:mm tt", CultureInfo.InvariantCulture);
                _endDateET.Text = _schedule.EndTime.ToString("MM/dd/yyyy h:mm tt", CultureInfo.InvariantCulture);
            }
            _notesValueET.Text = _schedule.Notes;
            _strictInScheduleSwitch.Checked = _schedule.IsStrictScheduleEarly;
            _strictOutScheduleSwitch.Checked = _schedule.IsStrictScheduleLate;
            _strictInOutScheduleSwitch.Checked = _schedule.StrictInOnClock;
            // ColorCode is stored without '#', so one is added to find it in the palette, and an
            // empty code falls back to the first swatch. For example, "2CA14C" becomes "#2CA14C",
            // which is index 3, so view4 gets the dark ring.
            var colorString = string.IsNullOrEmpty(_schedule.ColorCode) ? "#0288D2" : "#" + _schedule.ColorCode;
            if (string.IsNullOrEmpty(colorString))
            {
                var view = _viewList.ElementAt(0);
                var bgShapeBurgundy = (GradientDrawable)_viewList.ElementAt(0).Background;
                bgShapeBurgundy.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#363636")));
            }
            else
            {
                try
                {
                    // IndexOf gives -1 for a color outside the palette. ElementAt then throws and
                    // the catch logs it, and the swatch strokes stay as SetupLayout set them.
                    var index = _colorArray.ToList().IndexOf(colorString);
                    var view = _viewList.ElementAt(index);
                    var bgShapeBurgundy = (GradientDrawable)_viewList.ElementAt(index).Background;
                    bgShapeBurgundy.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#363636")));
                }
                catch (Exception ex)
                {
                    DataContext.SaveException("SvAddScheduleActivity.SetupEditValues", ex);
                }
            }
            var costList = SetupEditCCs();
            // Edit mode uses these rows in place of the Helper.GetList rows that the other modes
            // use.
            _adapter = new CostCenterAdapter(this, costList, _layoutManager, false, false);
        }

        /// <summary>
        /// Applies the app typefaces. It relies on SetupLayout having found every view.
        /// </summary>
        private void SetupFonts()
        {
            _txtMainHeaderTex.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _selectTypeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _scheduleProfileTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _startTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _endTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _advancedFieldsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _colorTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _strictInScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _strictOutScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _strictInOutScheduleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _notesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _schedulePolicyValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _scheduleProfileValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _startDateValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _endDateET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _notesValueET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _employeeNameTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _additionalEmpBubble.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Finds the views and builds the twelve color swatches. Each swatch's GradientDrawable
        /// background gets its palette color and a stroke: dark for the selected color and light
        /// grey for the rest, with the first swatch selected when not editing. The swatch's color
        /// is stored as a tag keyed by the view's own ID and read back on tap.
        /// </summary>
        private void SetupLayout()
        {
            _view1 = FindViewById(Resource.Id.view1);
            _view2 = FindViewById(Resource.Id.view2);
            _view3 = FindViewById(Resource.Id.view3);
            _view4 = FindViewById(Resource.Id.view4);
            _view5 = FindViewById(Resource.Id.view5);
            _view6 = FindViewById(Resource.Id.view6);
            _view7 = FindViewById(Resource.Id.view7);
            _view8 = FindViewById(Resource.Id.view8);
            _view9 = FindViewById(Resource.Id.view9);
            _view10 = FindViewById(Resource.Id.view10);
            _view11 = FindViewById(Resource.Id.view11);
            _view12 = FindViewById(Resource.Id.view12);
            var viewArray = new View[] { _view1, _view2, _view3, _view4, _view5, _view6, _view7, _view8, _view9, _view10, _view11, _view12 };
            _viewList = viewArray.ToList();
            _colorArray = new string[] { "#0288D2", "#01AEF0", "#9DC867", "#2CA14C", "#840F9C", "#F07E00", "#DE2424", "#363636", "#7C878E", "#FFB415", "#F279C7", "#80502B" };
            for (int i = 0; i < _colorArray.Length; i++)
            {
                GradientDrawable bgShape = (GradientDrawable)_viewList.ElementAt(i).Background;
                bgShape.SetColor((int)Color.ParseColor(_colorArray[i]));
                if (_isEdit && _schedule.ColorCode != null)
                {
                    if (_schedule.ColorCode.Equals(_colorArray[i]))
                    {
                        bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#363636")));
                    }
                    else
                    {
                        bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#CCCCCC")));
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#363636")));
                    }
                    else
                    {
                        bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#CCCCCC")));
                    }
                }

                _viewList.ElementAt(i).SetTag(viewArray[i].Id, _colorArray[i]);
                // A tap greys every swatch's stroke, darkens the tapped one and stores its color
                // without '#', e.g. "#F07E00" becomes "F07E00". bgShape is this loop pass's own
                // local, so each handler darkens the swatch it is attached to.
                _viewList.ElementAt(i).Click += (sender, e) =>
                {
                    for (int j = 0; j < _colorArray.Length; j++)
                    {
                        var shape = (GradientDrawable)_viewList.ElementAt(j).Background;
                        shape.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#CCCCCC")));
                    }
                    var view = (View)sender;
                    bgShape.SetStroke(Helper.ConvertPixelsToDp(this, 20), ColorStateList.ValueOf(Color.ParseColor("#363636")));
                    _schedule.ColorCode = view.GetTag(view.Id).ToString().Replace("#", "");
                };
            }
            // The remaining views are looked up after the swatch loop; nothing above uses them.
            _txtMainHeaderTex = FindViewById<TextView>(Resource.Id.txtMainHeaderTex);
            _selectTypeTV = FindViewById<TextView>(Resource.Id.selectTypeTV);
            _scheduleProfileTV = FindViewById<TextView>(Resource.Id.scheduleProfileTV);
            _startTimeTV = FindViewById<TextView>(Resource.Id.startTimeTV);
            _endTimeTV = FindViewById<TextView>(Resource.Id.endTimeTV);
            _advancedFieldsTV = FindViewById<TextView>(Resource.Id.advancedFieldsTV);
            _colorTV = FindViewById<TextView>(Resource.Id.colorTV);
            _strictInScheduleTV = FindViewById<TextView>(Resource.Id.strictInScheduleTV);
            _strictOutScheduleTV = FindViewById<TextView>(Resource.Id.strictOutScheduleTV);
            _strictInOutScheduleTV = FindViewById<TextView>(Resource.Id.strictInOutScheduleTV);
            _notesTV = FindViewById<TextView>(Resource.Id.notesTV);
            _employeeNameTV = FindViewById<TextView>(Resource.Id.employeeNameTV);
            _saveIB = FindViewById<ImageButton>(Resource.Id.saveIB);
            _startDatePickerIB = FindViewById<ImageButton>(Resource.Id.startDatePickerIB);
            _endDatePickerIB = FindViewById<ImageButton>(Resource.Id.endDatePickerIB);
            _backButton = FindViewById<Button>(Resource.Id.backButton);
            _schedulePolicyValueET = FindViewById<EditText>(Resource.Id.schedulePolicyValueET);
            _scheduleProfileValueET = FindViewById<EditText>(Resource.Id.scheduleProfileValueET);
            _startDateValueET = FindViewById<EditText>(Resource.Id.startDateValueET);
            _endDateET = FindViewById<EditText>(Resource.Id.endDateET);
            _notesValueET = FindViewById<EditText>(Resource.Id.notesValueET);
            _costCenterRV = FindViewById<RecyclerView>(Resource.Id.lookupEntity);
            _schedulePolicyRL = FindViewById<LinearLayout>(Resource.Id.schedulePolicyRL);
            _scheduleProfileRL = FindViewById<LinearLayout>(Resource.Id.scheduleProfileRL);
            _advancedFieldsLL = FindViewById<LinearLayout>(Resource.Id.advancedFieldsLL);
            _viewUnderRV = FindViewById<View>(Resource.Id.viewUnderRV);
            _userImageView = FindViewById<ImageView>(Resource.Id.userImageView);
            _additionalEmpBubble = FindViewById<Button>(Resource.Id.additionalEmpBubble);
            _strictInScheduleSwitch = FindViewById<SwitchCompat>(Resource.Id.strictInScheduleSwitch);
            _strictOutScheduleSwitch = FindViewById<SwitchCompat>(Resource.Id.strictOutScheduleSwitch);
            _strictInOutScheduleSwitch = FindViewById<SwitchCompat>(Resource.Id.strictInOutScheduleSwitch);
            _employeeImagesFL = FindViewById<FrameLayout>(Resource.Id.employeeImagesFL);
            _singleImageLayout = FindViewById<RelativeLayout>(Resource.Id.singleImageLayout);
            _advancedFieldsArrowIV = FindViewById<ImageView>(Resource.Id.advancedFieldsArrowIV);
            _relativeLayoutRoundBackground = FindViewById<RelativeLayout>(Resource.Id.relativeLayoutRoundBackground);
        }

        /// <summary>
        /// Fills the form and the shared widgets; OnActivityResult calls it again after an employee
        /// change. Edit mode hands off to SetupEditValues. Other modes reset the schedule ID to 0
        /// so that saving creates records. They also write default times on the selected day, build
        /// the adapter from Helper.GetList, and show either the row of bubbles or the single-person
        /// layout. Every mode then sets the grid, the switch drawables and the employee images.
        /// </summary>
        private void SetupValues()
        {
            var costList = Helper.GetList(this);
            if (_isEdit)
            {
                _txtMainHeaderTex.Text = "Edit Schedule";
                SetupEditValues();
            }
            else
            {
                _schedule.TimeClockScheduleID = 0;
                if (_isAdd)
                {
                    // Add mode asks for the schedule settings and writes the default hours on the
                    // UI thread when they arrive. A StartHour that converts to 8:00, for example,
                    // gives the date followed by "8:00 AM". If no settings come back, it uses 9:00
                    // AM to 6:00 PM.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(async (_) =>
                    {
                        _scheduleSettings = await ScheduleSyncTask.GetScheduleSettings().ConfigureAwait(false);
                        RunOnUiThread(() =>
                        {
                            _startDateValueET.Text = _scheduleSettings != null ? _weekAdapterSelectedDate.ToString("MM/dd/yyyy ", CultureInfo.InvariantCulture) + Convert.ToDateTime(_scheduleSettings.StartHour).ToString("h:mm tt", CultureInfo.InvariantCulture) : _weekAdapterSelectedDate.ToString("MM/dd/yyyy 9:00", CultureInfo.InvariantCulture) + "AM";
                            _endDateET.Text = _scheduleSettings != null ? _weekAdapterSelectedDate.ToString("MM/dd/yyyy ", CultureInfo.InvariantCulture) + Convert.ToDateTime(_scheduleSettings.EndHour).ToString("h:mm tt", CultureInfo.InvariantCulture) : _weekAdapterSelectedDate.ToString("MM/dd/yyyy 6:00", CultureInfo.InvariantCulture) + "PM";
                        });
                    }));
                }
                else
                {
                    // Used in copy mode and in any other mode that is not add. The digits are
                    // literals in the format string, and "AM" and "PM" are appended with no space
                    // in front.
                    _startDateValueET.Text = _weekAdapterSelectedDate.ToString("MM/dd/yyyy 9:00", CultureInfo.InvariantCulture) + "AM";
                    _endDateET.Text = _weekAdapterSelectedDate.ToString("MM/dd/yyyy 6:00", CultureInfo.InvariantCulture) + "PM";
                }
                _adapter = new CostCenterAdapter(this, costList, _layoutManager, false, false);
                // Exactly one person gets the single layout; zero or several get the row.
                if (_selectedEmps.Count == 1)
                {
                    _employeeImagesFL.Visibility = ViewStates.Gone;
                    _singleImageLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    _employeeImagesFL.Visibility = ViewStates.Visible;
                    _singleImageLayout.Visibility = ViewStates.Gone;
                }
            }
            // The cost-center rows are laid out in two columns.
            _layoutManager = new GridLayoutManager(this, 2);
            _costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            _costCenterRV.AddItemDecoration(new ItemDecorationRecyclerView(true, false, false));
            _costCenterRV.SetLayoutManager(_layoutManager);
            _strictInScheduleSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, (Resource.Drawable.toggleRedThumb));
            _strictInScheduleSwitch.TrackDrawable = ContextCompat.GetDrawable(this, (Resource.Drawable.redSwitchTrack));
            _strictOutScheduleSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, (Resource.Drawable.toggleRedThumb));
            _strictOutScheduleSwitch.TrackDrawable = ContextCompat.GetDrawable(this, (Resource.Drawable.redSwitchTrack));
            _strictInOutScheduleSwitch.ThumbDrawable = ContextCompat.GetDrawable(this, (Resource.Drawable.toggleRedThumb));
            _strictInOutScheduleSwitch.TrackDrawable = ContextCompat.GetDrawable(this, (Resource.Drawable.redSwitchTrack));
            // Drawn before the adapter is attached; both reflect the current _selectedEmps.
            SelectedEmployeeImages();
            _costCenterRV.SetAdapter(_adapter);
        }

        /// <summary>
        /// Opens a dialog with date and time pickers seeded from timeET's current text, which must
        /// already parse as a date. On OK it writes the chosen value back as the date, two spaces
        /// and the time formatted by the hour setting. When the new value leaves start and end on
        /// crossed days, the other field is set to the same text.
        /// </summary>
        private void ShowDateTime(EditText timeET, string time)
        {
            var t = Convert.ToDateTime(timeET.Text, CultureInfo.InvariantCulture);
            Dialog dialog = new Dialog(this);
            View viewContent = LayoutInflater.Inflate(Resource.Layout.timePickerDialog, null);
            ViewSwitcher viewSwitcher = viewContent.FindViewById(Resource.Id.viewSwitcher) as ViewSwitcher;
            View viewTime = LayoutInflater.Inflate(Resource.Layout.timePicker, null);
            View viewDate = LayoutInflater.Inflate(Resource.Layout.datePicker, null);
            DatePicker datePicker = viewDate.FindViewById(Resource.Id.datePicker) as DatePicker;
            TimePicker timePicker = viewTime.FindViewById(Resource.Id.timePicker) as TimePicker;
            // The picker shows 24-hour time when the user's hour-format setting asks for it.
            timePicker.SetIs24HourView(Java.Lang.Boolean.ValueOf(TimeTools.GetIS24Hour(Helper.RetrieveSettings(this, Constants.SettingHourFormat))));
            timePicker.CurrentHour = Java.Lang.Integer.ValueOf(t.Hour);
            timePicker.CurrentMinute = Java.Lang.Integer.ValueOf(t.Minute);
            // DatePicker months count from 0, so one is subtracted here and added back on OK.
            datePicker.UpdateDate(t.Year, t.Month - 1, t.Day);
            Button btnTime = viewContent.FindViewById<Button>(Resource.Id.btnTime);
            Button btnDate = viewContent.FindViewById<Button>(Resource.Id.btnDate);
            Button okButton = viewContent.FindViewById<Button>(Resource.Id.okButton);
            Button cancelBtn = viewContent.FindViewById<Button>(Resource.Id.cancelBtn);
            btnTime.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnDate.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            okButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cancelBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            okButton.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // Seconds are always 0.
                    var toDate = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth, (int)timePicker.CurrentHour, (int)timePicker.CurrentMinute, 0);
                    string timeText = TimeTools.GetTimeFormat(toDate, Helper.RetrieveSettings(this, Constants.SettingHourFormat));
                    string date = toDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    timeET.Text = date + "  " + timeText;
                    var endTD = Convert.ToDateTime(_endDateET.Text, CultureInfo.InvariantCulture);
                    var startTD = Convert.ToDateTime(_startDateValueET.Text, CultureInfo.InvariantCulture);
                    // Only the dates are compared. A start date after the end date copies the
                    // start text into the end field: an end on the 5th and a new start on the 7th
                    // at 10:00 AM make both fields read the 7th at 10:00 AM. A later start on the
                    // same day is left for SaveAndClose to reject.
                    if (time.Equals("StartDate"))
                    {
                        if (endTD.Date < toDate.Date)
                        {
                            _endDateET.Text = timeET.Text;
                        }
                    }
                    else if (time.Equals("EndDate"))
                    {
                        if (toDate.Date < startTD.Date)
                        {
                            _startDateValueET.Text = timeET.Text;
                        }
                    }
                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);
            };
            cancelBtn.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);
            };
            btnTime.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    viewSwitcher.ShowPrevious();
                    UITools.UpdateSwitcherColor(viewSwitcher, btnTime, btnDate);
                }, 350);
            };
            btnDate.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    viewSwitcher.ShowNext();
                    UITools.UpdateSwitcherColor(viewSwitcher, btnTime, btnDate);
                }, 350);
            };
            // The date page is at index 0 and the time page at 1. ShowNext moves on from the date
            // page, so the dialog opens on the time picker.
            viewSwitcher.AddView(viewDate, 0);
            viewSwitcher.AddView(viewTime, 1);
            viewSwitcher.ShowNext();
            // The window feature has to be requested before SetContentView.
            dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dialog.SetContentView(viewContent);
            dialog.Show();
        }
    }
}
