/*
 * Lets the signed-in employee pick coworkers to ask to cover one of their shifts, or coworkers'
 * shifts to trade for it, and then sends those requests. OnCreate reads the shift details from the
 * Intent and then runs layout setup, event wiring and fonts in that order, each logged as a
 * numbered step. The header text chosen by the caller decides the mode: the cover path fills
 * _empList and an EmployeeAvatarAdapter, while the trade path also fills _schedulesOfEmps and an
 * AvailableTradeSchedulesAdapter. Both loads run on the thread pool and build their adapters back
 * on the UI thread. Button labels act as the screen's state: "Next" leads to a final step, the
 * header text there triggers the send, and "Back" closes the activity. The selections kept inside
 * the adapters are what the request builders at the end read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using Java.Lang;
using Newtonsoft.Json;
using Task = System.Threading.Tasks.Task;

namespace ZalroTro.Mobile.Android.UI.Activities
{
  [Activity(Label = "RequestCoverActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
  public class RequestCoverOrTradeActivity : Activity
  {
    /// <summary>
    /// Start and finish logging is off; each OnCreate stage passes its own Step number, 1 to 4, so
    /// a logged failure shows which stage threw.
    /// </summary>
    private readonly CatchLogger _logger = new CatchLogger(nameof(RequestCoverOrTradeActivity)) { LogStart = false, LogFinish = false };
    /// <summary>
    /// Every keystroke in the search box passes through this throttle with a one-second window; the
    /// handler also compares against the last searched text, so a call with unchanged text does
    /// nothing.
    /// </summary>
    private LeadingAndTrailingThrottle _searchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1)); // search throttle
    private Button _backButton;
    private Button _selectAllNoneButton;
    private Button _nextButton;
    private TextView _header;
    private TextView _dateTV, _ssStartTimeText, _dashTV, _ssEndTimeText, _hourTV, _hoursValueTV, _requestCoverFromPplTV,
      _messageOptionalTV, _requestCoverInfoTV, _emptyViewTV;
    private View _colorSchedView, _secondGrayDivider;
    private EditText _employeeSearchET;
    private EditText _noteValueET;
    private ImageButton _magnifiyingSearchIB;
    private ListView _employeeSelectionLV;
    private ListView _tradeEmpLV;

    /// <summary>
    /// Strings from the Intent extras. _currentScreen becomes the header text, and that text later
    /// picks cover or trade mode and becomes the final button label.
    /// </summary>
    private string _schedStartTime, _schedEndTime, _schedColor, _schedHours, _date, _currentScreen;
    /// <summary>
    /// Parsed from the JSON "SelectedDate" extra. The trade search keeps a schedule only when its
    /// StartTime.Date equals this value, so it matches only when this value has no time of day.
    /// </summary>
    private DateTime _selectedAdapterDate;

    private EmployeeAvatarAdapter _adapter;
    private AvailableTradeSchedulesAdapter _tradeAdapter;
    private LinearLayout _requestCoverFinalStepLL, _requestCoverEmployeeLL, _emptyScheduleLL, _searchSectionLL;
    private CustomProgressDialog _progressDialog;
    /// <summary>
    /// Falls back to 0 when the "ScheduleID" extra is absent; it is written as TimeClockScheduleID
    /// on every cover and trade request built below.
    /// </summary>
    private int _scheduleID;
    /// <summary>
    /// Handed to each new EmployeeAvatarAdapter; only the Select All/None button changes it, and
    /// search rebuilds pass the current value along.
    /// </summary>
    private bool _selectAll;
    /// <summary>
    /// In cover mode, holds the available employees in the order the service returned their IDs; in
    /// trade mode, holds every returned avatar. The current employee is left out in both modes.
    /// </summary>
    private List<EmployeeAvatar> _empList;
    /// <summary>
    /// Used only in trade mode: the offered shifts of employees kept in _empList, grouped by
    /// employee in _empList order.
    /// </summary>
    private List<TimeClockSchedule> _schedulesOfEmps;
    private global::Android.Support.V7.Widget.AppCompatImageView _groupIconEmptyState;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      Helper.ActionWrapper(this, () =>
      {
        // Stage 1 must finish before SetupAndValuesLayout, which copies these strings into views
        // and parses _schedColor as a color.
        _logger.CatchAndLog($"{nameof(RequestCoverOrTradeActivity)}.{nameof(OnCreate)}", new { Bundle = savedInstanceState?.Serializable(), Step = 1 }, () =>
        {
          base.OnCreate(savedInstanceState);
          SetContentView(Resource.Layout.request_cover_activity_layout);

          _currentScreen = Intent.GetStringExtra("CurrentScreen");
          _schedStartTime = Intent.GetStringExtra("startTime");
          _schedEndTime = Intent.GetStringExtra("endTime");
          _schedHours = Intent.GetStringExtra("hours");
          _schedColor = Intent.GetStringExtra("color");
          _date = Intent.GetStringExtra("date");
          _selectedAdapterDate = JsonConvert.DeserializeObject<DateTime>(Intent.GetStringExtra("SelectedDate"));
          _scheduleID = Intent.GetIntExtra("ScheduleID", 0);
        });

        // Stages 3 and 4 use the view fields assigned in this stage, so the order of these calls
        // matters.
        _logger.CatchAndLog($"{nameof(RequestCoverOrTradeActivity)}.{nameof(SetupAndValuesLayout)}", new { Bundle = savedInstanceState?.Serializable(), Step = 2 }, SetupAndValuesLayout);

        _logger.CatchAndLog($"{nameof(RequestCoverOrTradeActivity)}.{nameof(SetupActions)}", new { Bundle = savedInstanceState?.Serializable(), Step = 3 }, SetupActions);

        _logger.CatchAndLog($"{nameof(RequestCoverOrTradeActivity)}.{nameof(SetupFonts)}", new { Bundle = savedInstanceState?.Serializable(), Step = 4 }, SetupFonts);
      });
    }

    /// <summary>
    /// Binds every view field, shows the shift summary and its color swatch, opens the loading
    /// dialog, and then starts the load that matches the mode.
    /// </summary>
    private void SetupAndValuesLayout()
    {
      _backButton = FindViewById<Button>(Resource.Id.BackButton);
      _header = FindViewById<TextView>(Resource.Id.Header);
      _employeeSearchET = FindViewById<EditText>(Resource.Id.employeeSearchET);
      _selectAllNoneButton = FindViewById<Button>(Resource.Id.selectAllNoneButton);
      _magnifiyingSearchIB = FindViewById<ImageButton>(Resource.Id.magnifiyingSearchIB);

      _employeeSelectionLV = FindViewById<ListView>(Resource.Id.employeeSelectionLV);
      _dateTV = FindViewById<TextView>(Resource.Id.dateTV);
      _ssStartTimeText = FindViewById<TextView>(Resource.Id.ss_startTimeText);
      _dashTV = FindViewById<TextView>(Resource.Id.dashTV);
      _ssEndTimeText = FindViewById<TextView>(Resource.Id.ss_endTimeText);
      _hourTV = FindViewById<TextView>(Resource.Id.HourTV);
      _hoursValueTV = FindViewById<TextView>(Resource.Id.HoursValueTV);
      _colorSchedView = FindViewById<View>(Resource.Id.colorSchedView);
      _nextButton = FindViewById<Button>(Resource.Id.nextButton);
      _requestCoverFinalStepLL = FindViewById<LinearLayout>(Resource.Id.requestCoverFinalStepLL);
      _requestCoverEmployeeLL = FindViewById<LinearLayout>(Resource.Id.RequestCoverEmployeeLL);
      _noteValueET = FindViewById<EditText>(Resource.Id.Notesedittext);
      _messageOptionalTV = FindViewById<TextView>(Resource.Id.MessageOptionalTV);
      _requestCoverFromPplTV = FindViewById<TextView>(Resource.Id.requestCoverFromPplTV);
      _requestCoverInfoTV = FindViewById<TextView>(Resource.Id.requestCoverInfoTV);
      _tradeEmpLV = FindViewById<ListView>(Resource.Id.TradeEmployeeSelectionLV);
      _groupIconEmptyState = FindViewById<global::Android.Support.V7.Widget.AppCompatImageView>(Resource.Id.group_icon_empty_state);
      _emptyScheduleLL = FindViewById<LinearLayout>(Resource.Id.emptyScheduleLL);
      _emptyViewTV = FindViewById<TextView>(Resource.Id.empty_view_TV);
      _searchSectionLL = FindViewById<LinearLayout>(Resource.Id.searchSectionLL);
      _secondGrayDivider = FindViewById<View>(Resource.Id.secondGrayDivider);

      _header.Text = _currentScreen;
      _dateTV.Text = _date;
      _ssStartTimeText.Text = _schedStartTime;
      _ssEndTimeText.Text = _schedEndTime;
      _hoursValueTV.Text = _schedHours;

      _employeeSearchET.SetPadding(Helper.ConvertDpToPixel(this, 10), 0, 0, 0);
      // The swatch's background is cast to a GradientDrawable so its fill can be recolored;
      // Color.ParseColor expects a string such as "#RRGGBB" from the "color" extra.
      var schedBackgroundShape = (global::Android.Graphics.Drawables.GradientDrawable)_colorSchedView.Background;
      schedBackgroundShape.SetColor(global::Android.Graphics.Color.ParseColor(_schedColor));
      _progressDialog = new CustomProgressDialog(this, "Loading available employees...");

      // Whichever loader runs hides this dialog from its UI-thread callback, on both the empty and
      // the filled result.
      _progressDialog.Show();

      // The match is exact and case-sensitive. Any other header, including one with different
      // casing, goes down the trade path, even though later code tells the modes apart with a
      // case-insensitive Contains.
      if (_header.Text == "Request Cover")
      {
        LoadCoverValues();
      }
      else
      {
        LoadTradeValues();
      }
    }

    /// <summary>
    /// Fetches the IDs of employees available to cover, loads their avatars, and keeps them in ID
    /// order. Avatars for the current employee and IDs with no avatar are dropped. Example: Items
    /// [5, 9, 12], avatars for 5 and 12, and current employee 12 give _empList [5].
    /// </summary>
    private void LoadCoverValues()
    {
      _empList = new List<EmployeeAvatar>();
      _tradeEmpLV.Visibility = ViewStates.Gone;
      _employeeSelectionLV.Visibility = ViewStates.Visible;
      // Because of ConfigureAwait(false) the continuations stay off the UI thread, so every view
      // change is posted through RunOnUiThread.
      ThreadPool.QueueUserWorkItem(async (o) =>
      {
        var results =
          await ScheduleHelperClassTask.GetAvailableEmpsForCoverOrTrade(TimeClockScheduleRequestType.Cover, _scheduleID, null)
            .ConfigureAwait(false);
        var empDirectoryList = await EmployeeAvatarsTask.GetEmployeeAvatarList(results.Items).ConfigureAwait(false);

        foreach (var item in results.Items)
        {
          var employee = empDirectoryList.Where(x => x.EmployeeID == item && x.EmployeeID != GlobalContext.PresentationManager.SelectedEmployeeID).FirstOrDefault();
          if (employee != null)
          {
            _empList.Add(employee);
          }
        }

        RunOnUiThread(() =>
        {
          // With nobody to ask, the next button becomes "Back"; its click handler treats that
          // label as a request to close the activity.
          if (!_empList.Any())
          {
            _nextButton.Text = "Back";
            _nextButton.SetBackgroundResource(Resource.Drawable.BtnConfirmCancelUnfilled);
            _emptyScheduleLL.Visibility = ViewStates.Visible;
            _searchSectionLL.Visibility = ViewStates.Gone;
            _secondGrayDivider.Visibility = ViewStates.Gone;
          }
          else
          {
            _emptyScheduleLL.Visibility = ViewStates.Gone;
            _searchSectionLL.Visibility = ViewStates.Visible;
            _secondGrayDivider.Visibility = ViewStates.Visible;
            Helper.SaveSetting(this, Constants.EmployeeListSearchBy, "All");
            // The adapter starts with whatever text is already in the search box and the current
            // select-all flag.
            _adapter = new EmployeeAvatarAdapter(this, _employeeSearchET.Text, _empList, _selectAll);
            _employeeSelectionLV.Adapter = _adapter;
          }
          _progressDialog.Hide();
        });
      });
    }

    /// <summary>
    /// Switches the shared layout's wording to trade, fetches trade candidates, keeps every avatar
    /// except the current employee's, and collects the returned schedules of those employees.
    /// Example: avatars 5 and 9 with schedules owned by 5, 5 and 7 keep both shifts of 5 and drop
    /// the shift of 7.
    /// </summary>
    private void LoadTradeValues()
    {
      _employeeSearchET.Hint = "Search for employee";
      // Replace is case-sensitive, which is why the info text is matched on lowercase "cover" and
      // the empty-state text on "Cover".
      _requestCoverInfoTV.Text = _requestCoverInfoTV.Text.Replace("cover", "trade");
      _emptyViewTV.Text = _emptyViewTV.Text.Replace("Cover", "Trade");
      _tradeEmpLV.Visibility = ViewStates.Visible;
      _employeeSelectionLV.Visibility = ViewStates.Gone;
      _empList = new List<EmployeeAvatar>();
      _schedulesOfEmps = new List<TimeClockSchedule>();
      ThreadPool.QueueUserWorkItem(async (o) =>
      {
        var results = await ScheduleHelperClassTask.GetAvailableEmpsForCoverOrTrade(TimeClockScheduleRequestType.Trade, _scheduleID, null).ConfigureAwait(false);
        List<TimeClockSchedule> sched = new List<TimeClockSchedule>();
        // _empList is replaced here rather than filled, so the list created above is discarded.
        _empList = await EmployeeAvatarsTask.GetEmployeeAvatarList(results.Items).ConfigureAwait(false);
        _empList = _empList.Where(x => x.EmployeeID != GlobalContext.PresentationManager.SelectedEmployeeID).ToList();
        foreach (var item in _empList)
        {
          sched = results.Scheds.Where(x => x.EmployeeID == item.EmployeeID).ToList();
          if (sched.Any())
          {
            _schedulesOfEmps.AddRange(sched);
          }
        }

        RunOnUiThread(() =>
        {
          // Emptiness is judged by schedules, so employees who have no shift to offer still lead
          // to the empty state.
          if (!_schedulesOfEmps.Any())
          {
            _nextButton.Text = "Back";
            _nextButton.SetBackgroundResource(Resource.Drawable.BtnConfirmCancelUnfilled);
            _emptyScheduleLL.Visibility = ViewStates.Visible;
            _searchSectionLL.Visibility = ViewStates.Gone;
            _secondGrayDivider.Visibility = ViewStates.Gone;
          }
          else
          {
            _emptyScheduleLL.Visibility = ViewStates.Gone;
            _searchSectionLL.Visibility = ViewStates.Visible;
            _secondGrayDivider.Visibility = ViewStates.Visible;
            _tradeAdapter = new AvailableTradeSchedulesAdapter(this, _schedulesOfEmps, _empList, _employeeSearchET.Text);
            _tradeEmpLV.Adapter = _tradeAdapter;
          }

          _progressDialog.Hide();
        });
      });
    }
    /// <summary>
    /// Applies the app's two Cera typefaces to the labels, buttons and text boxes.
    /// </summary>
    private void SetupFonts()
    {
      _backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      _header.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      _employeeSearchET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _selectAllNoneButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _dateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _ssStartTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _dashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _ssEndTimeText.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _hourTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _hoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _nextButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _noteValueET.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      _messageOptionalTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _requestCoverFromPplTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
      _requestCoverInfoTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      _emptyViewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
    }

    /// <summary>
    /// Wires every handler. Most branches test the current button labels, so the label strings used
    /// here must match those set elsewhere in this class.
    /// </summary>
    private void SetupActions()
    {
      _backButton.Click += (sender, args) =>
      {
        // The back button reads "Cancel" on the selection step and closes the activity. Anything
        // else (the final step sets "Back") returns to the selection step and restores both
        // labels.
        if (_backButton.Text == "Cancel")
        {
          Helper.Debounce(Finish);
        }
        else
        {
          _requestCoverEmployeeLL.Visibility = ViewStates.Visible;
          _requestCoverFinalStepLL.Visibility = ViewStates.Gone;
          _backButton.Text = "Cancel";
          _nextButton.Text = "Next";
        }
      };
      _employeeSearchET.ImeOptions = ImeAction.Search;
      _employeeSearchET.SetRawInputType(global::Android.Text.InputTypes.TextFlagNoSuggestions);
      // Captured by the TextChanged closure as the last text searched. Because it starts empty,
      // the first non-empty text triggers a search, and clearing the box back to empty triggers
      // another.
      var tempSearchBox = "";
      _employeeSearchET.TextChanged += (sender, e) =>
      {
        _searchThrottle.Execute(() =>
        {
          RunOnUiThread(() =>
          {
            if (!tempSearchBox.Equals(_employeeSearchET.Text))
            {
              tempSearchBox = _employeeSearchET.Text;
              SearchEmployee();
            }
          });
        });
      };

      // Rebuilds only the cover list with the flipped flag. Unlike SearchEmployee, it does not
      // copy entries from the old adapter's _selected into the new adapter.
      _selectAllNoneButton.Click += (sender, args) =>
      {
        if (_selectAllNoneButton.Text == "Select All")
        {
          _selectAll = true;
          _selectAllNoneButton.Text = "Select None";
          _adapter = new EmployeeAvatarAdapter(this, _employeeSearchET.Text, _empList, _selectAll);
          _employeeSelectionLV.Adapter = _adapter;
        }
        else
        {
          _selectAll = false;
          _selectAllNoneButton.Text = "Select All";
          _adapter = new EmployeeAvatarAdapter(this, _employeeSearchET.Text, _empList, _selectAll);
          _employeeSelectionLV.Adapter = _adapter;
        }
      };

      // There are three cases on the label. "Back" closes the activity, "Next" moves to the final
      // step, and any other text (the header, set below) sends the requests.
      _nextButton.Click += (sender, args) =>
      {
        if (_nextButton.Text.Equals("Back"))
        {
          Helper.Debounce(Finish);
        }
        else
        {
          // A header containing "trade" in any casing means trade; anything else means cover. The
          // count is recomputed on every click, so the summary reflects the selection at the
          // moment the user leaves the first step.
          var tradeOrCover = _header.Text.ToLower().Contains("trade") ? "trade" : "cover";
          var selectedEmpToCoverCount = tradeOrCover == "trade" ? _tradeAdapter._selectedSchedulesForTrade.Count
            : _adapter?._selected.Count;
          _requestCoverFromPplTV.Text = $"You're requesting {tradeOrCover} from {selectedEmpToCoverCount} people.";
          if (_nextButton.Text == "Next")
          {
            // After this the label equals the header text, so the next click falls through to the
            // sending branch.
            _nextButton.Text = _header.Text;
            _backButton.Text = "Back";
            _requestCoverEmployeeLL.Visibility = ViewStates.Gone;
            _requestCoverFinalStepLL.Visibility = ViewStates.Visible;
          }
          else
          {
            // A new dialog replaces the field's loading dialog; the success and failure helpers
            // receive this one.
            _progressDialog = new CustomProgressDialog(this, $"Requesting {tradeOrCover}...");
            _progressDialog.Show();

            // The request models are built and sent on the thread pool. Only the success callback
            // passes Finish, so after a failure the activity stays on the final step.
            ThreadPool.QueueUserWorkItem(async (o) =>
            {
              var successMsg = $"Successfully requested {tradeOrCover}";
              var failMsg = $"Unfortunately there was an issue when requesting { tradeOrCover}";
              if (tradeOrCover == "cover")
              {
                var covers = CoverModelSetupValues();
                await ScheduleRequestCoverTask.AddScheduleCoverRequest(covers, () =>
                {
                  Helper.Success(this, successMsg, _progressDialog, () => Finish());
                }, () =>
                {
                  Helper.Failed(this, failMsg, _progressDialog);
                }).ConfigureAwait(false);
              }
              else
              {
                var trade = TradeModelSetupValues();
                await ScheduleRequestTradeTask.AddScheduleTradeRequest(trade, () =>
                {
                  Helper.Success(this, successMsg, _progressDialog, () => Finish());
                }, () =>
                {
                  Helper.Failed(this, failMsg, _progressDialog);
                }).ConfigureAwait(false);
              }
            });
          }
        }
      };
      // A tap on a cover row flips its checkbox and background color, then records the new state
      // in _adapter._selected under the employee ID stored in the checkbox tag.
      _employeeSelectionLV.ItemClick += (o, e) =>
      {
        Helper.Debounce(() =>
        {
          var checkBox = e.View.FindViewById<CheckBox>(Resource.Id.employeeAvatarRow_checkbox);
          var relativeLayout = e.View.FindViewById<RelativeLayout>(Resource.Id.employeeAvatarRow_rl1);
          var empId = (int)checkBox.GetTag(Resource.Id.employeeAvatarRow_checkbox);
          if (checkBox.Checked == false)
          {
            checkBox.Checked = true;
            relativeLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.EmployeeSelectedColor));
          }
          else
          {
            checkBox.Checked = false;
            relativeLayout.SetBackgroundColor(Resources.GetColor(Resource.Color.EmployeeUnselectedColor));
          }

          _adapter._selected[empId] = checkBox.Checked;
        });
      };

      // A tap on a trade row reads the employee and schedule IDs from the checkbox tags and flips
      // the box.
      _tradeEmpLV.ItemClick += (o, e) =>
      {
        Helper.Debounce(() =>
        {
          var checkBox = e.View.FindViewById<CheckBox>(Resource.Id.checkBox);
          var empId = (int)checkBox.GetTag(Resource.String.ItemViewModel);
          var schedId = (int)checkBox.GetTag(Resource.String.ManageOpenShiftsTag);
          if (checkBox.Checked == false)
          {
            checkBox.Checked = true;
          }
          else
          {
            checkBox.Checked = false;
          }

          var tradeInfo = new TradeInfo
          {
            EmployeeId = empId,
            TimeClockScheduleId = schedId,
            Selected = checkBox.Checked
          };

          // The row's shift goes in the list the count and the send read, as a tap on its box does.
          var schedule = _schedulesOfEmps.First(x => x.TimeClockScheduleID == schedId);
          // Membership toggles on each tap, so two taps on the same row add the schedule and then
          // remove it.
          if (_tradeAdapter._selectedSchedulesForTrade.Contains(schedule))
          {
            _tradeAdapter._selectedSchedulesForTrade.Remove(schedule);
          }
          else
          {
            _tradeAdapter._selectedSchedulesForTrade.Add(schedule);
          }
        });
      };
    }

    /// <summary>
    /// In cover mode, the list is rebuilt with the search text, and every entry of the previous
    /// adapter's _selected is copied across so checks survive filtering. Trade mode is delegated to
    /// FilterEmployeesForTrades.
    /// </summary>
    void SearchEmployee()
    {
      if (_header.Text.ToLower().Contains("cover"))
      {
        // This is null when no cover adapter exists yet, either because loading has not finished
        // or because the list was empty; in that case nothing is copied.
        var previousSelected = _adapter?._selected;
        _adapter = new EmployeeAvatarAdapter(this, _employeeSearchET.Text, _empList, _selectAll);
        if (previousSelected != null)
        {
          foreach (var entry in previousSelected)
          {
            _adapter._selected[entry.Key] = entry.Value;
          }
        }
        _employeeSelectionLV.Adapter = _adapter;
      }
      else
      {
        FilterEmployeesForTrades(); // Basically only displays employees that have available schedules.
      }
    }

    /// <summary>
    /// Keeps employees whose lowercased first name contains the lowercased text, or whose ID digits
    /// contain it. Example: "an" matches Dana and Andre, and "12" matches ID 312. It then keeps
    /// their schedules that start on _selectedAdapterDate.
    /// </summary>
    private void FilterEmployeesForTrades()
    {
      var searchText = _employeeSearchET.Text;
      var employees = _empList;
      var schedules = _schedulesOfEmps;
      var newListOfSchedules = new List<TimeClockSchedule>();
      // Empty text keeps every employee, but the date filter below still applies. As a result, the
      // list can shrink compared with the initial load, which did not filter by date.
      if (string.IsNullOrEmpty(searchText))
      {
        employees = _empList;
      }
      else
      {
        var tempEmp = new List<EmployeeAvatar>();
        foreach (var employee in employees)
        {
          // Any name that passes StartsWith also passes Contains, so the last test adds no
          // matches.
          if (employee.FirstName.ToLower().Contains(searchText.ToLower()) ||
              employee.EmployeeID.ToString().Contains(searchText.ToLower()) ||
              employee.FirstName.ToLower().StartsWith(searchText.ToLower()))
          {
            tempEmp.Add(employee);
          }
        }

        employees = tempEmp;
      }

      foreach (var item in employees)
      {
        // This reassigns the local schedules on each pass, so its starting value from
        // _schedulesOfEmps is never read.
        schedules = _schedulesOfEmps.Where(x => x.StartTime.Date == _selectedAdapterDate && x.EmployeeID == item.EmployeeID).ToList();
        if (schedules.Any())
        {
          newListOfSchedules.AddRange(schedules);
        }
      }

      // A fresh adapter is created, and the previous _tradeAdapter's _selectedSchedulesForTrade
      // entries are not copied into it.
      _tradeAdapter = new AvailableTradeSchedulesAdapter(this, newListOfSchedules, employees, searchText);
      _tradeEmpLV.Adapter = _tradeAdapter;
    }

    /// <summary>
    /// Builds one trade request per selected schedule. Each pairs the requester's shift
    /// (_scheduleID) with the chosen coworker's shift and owner, and all carry the same note.
    /// </summary>
    List<TimeClockScheduleTradeRequest> TradeModelSetupValues()
    {
      var list = new List<TimeClockScheduleTradeRequest>();
      foreach (var sched in _tradeAdapter._selectedSchedulesForTrade)
      {
        var item = new TimeClockScheduleTradeRequest();
        // ID 0 is set on every new record, as in the cover builder.
        item.TimeClockScheduleTradeRequestID = 0;
        item.TimeClockScheduleID = _scheduleID;
        item.Status = (int)TimeClockScheduleTradeRequestStatus.Pending;
        item.ModifiedOn = DateTimeOffset.Now;
        item.ApprovedBySupervisorID = null;
        item.TradeWithTimeClockScheduleID = sched.TimeClockScheduleID;
        item.TradeWithEmployeeID = (int)sched.EmployeeID;
        item.Notes = _noteValueET.Text;
        item.RequestTimeStamp = DateTimeOffset.Now;
        item.PendingTimeStamp = DateTimeOffset.Now;
        item.RequesterEmployeeID = GlobalContext.PresentationManager.SelectedEmployeeID;
        list.Add(item);
      }

      return list;
    }
    /// <summary>
    /// Builds one cover request per employee ID whose _selected value is true. Unchecked entries
    /// left in the dictionary are skipped.
    /// </summary>
    List<TimeClockScheduleCoverRequest> CoverModelSetupValues()
    {
      var list = _adapter._selected.Where(x => x.Value).ToList();

      var listCover = new List<TimeClockScheduleCoverRequest>();
      foreach (var item in list)
      {
        var cover = new TimeClockScheduleCoverRequest();
        cover.TimeClockScheduleCoverRequestID = 0;
        cover.TimeClockScheduleID = _scheduleID;
        cover.Status = (int)TimeClockScheduleCoverRequestStatus.Pending;
        // Cover timestamps use DateTimeOffset.Now.DateTime, which is local time without the
        // offset, whereas the trade builder stores full DateTimeOffset values.
        cover.ModifiedOn = DateTimeOffset.Now.DateTime;
        cover.ApprovedBySupervisorID = null;
        cover.EmployeeID = item.Key;
        cover.Notes = _noteValueET.Text;
        cover.RequestTimeStamp = DateTimeOffset.Now.DateTime;
        cover.PendingTimeStamp = DateTimeOffset.Now.DateTime;
        cover.RequesterEmployeeID = GlobalContext.PresentationManager.SelectedEmployeeID;
        listCover.Add(cover);
      }
      return listCover;
    }
  }
}
