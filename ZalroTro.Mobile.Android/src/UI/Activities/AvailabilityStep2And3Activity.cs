/*
 * Drives a screen for building, viewing or editing an employee's weekly availability: an effective
 * start date plus at most one shown row per weekday, each row holding a time range or whole day,
 * an Available, Preferred or Unavailable status, and an optional location with a travel radius.
 * Launch extras pick add, edit or read-only view mode, and the edit button can turn view mode into
 * edit mode. Two panels swap on the same screen: the week list, and a day form opened by a day's
 * Add button or a row's edit button. The save button commits the form into _listAvailability and
 * renders it as a row while the form is open, and otherwise sends the whole availability through
 * AddAvailability. Location text is completed from Google Places suggestions and geocoded on
 * background threads, with results applied on the UI thread, while _day, _availability, _miles and
 * the coordinate fields carry the form's values to the save.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools.Places;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;


namespace ZalroTro.Mobile.Android.UI.Activities
{
    /// <summary>
    /// Locked to portrait; OnCreate takes all of its starting state from the launch intent extras.
    /// </summary>
    [Activity(Label = "AvailabilityStep2And3Activity", Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class AvailabilityStep2And3Activity : Activity
    {
        private TextView _headertext, _effectiveDateTV, _dateTV, _sundayTV, _mondayTV, _tuesdayTV, _wednesdayTV, _thursTV, _fridayTV, _satTV;
        private TextView _dayAvailabilityTV, _allDayTV, _startTimeValueTV, _endTimeValueTV, _yourLocationTV, _acceptableMilesTV, _milesTV, _startEndTimeTV,_dashTV,_preferredTV;
        private TextView _emptyStatusTV;
        private ImageButton _calendarIB, _saveIB, _editImageButton;
        private ImageView _startTimeIV, _endTimeIV;
        private Button _cancelButton, _sundayAdd, _mondayAdd, _tuesdayAdd, _wednesdayAdd, _thursAdd, _fridayAdd, _satAdd;
        private Button _availableButton, _unavailableButton;
        private Button _fiveMilesButton, _tenMilesButton, _twenyMilesButton, _fifthyMilesButton, _hundredMilesButton, _anyMilesButton;
        private ScrollView _daysScrollView, _availabilityDayDetailsScrollView;
        private SwitchCompat _allDaySwitch,_preferredSwitch;
        private LinearLayout _effectiveDateLL, _cornerRadusLL,_timeValueLL;
        private LinearLayout _sundayLL, _mondayLL, _tuesdayLL, _wednesdayLL, _thursdayLL, _fridayLL, _saturdayLL,_preferredLL,_detailsLL,_milesLL;
        private AutoCompleteTextView _autoCompleteTV;
        /// <summary>
        /// _day holds a DayOfWeek name, _availability a SchedulePreferredAvailabilityStatus name
        /// and _miles a radius button's text or a radius number; SetupAvailabilityValues turns all
        /// three back into values with Enum.Parse and Convert.ToDecimal, so each must hold such
        /// text when the form is saved.
        /// </summary>
        private string _day, _miles, _availability;
        /// <summary>
        /// Coordinates of the last geocoded or edited location, as text; when _latitude is null or
        /// empty the committed detail gets an empty GpsCoordinates string.
        /// </summary>
        private string _latitude, _longitude;
        /// <summary>
        /// Details sent with the availability. It stays null until the first form commit or until
        /// UpdateScreenUI loads the edited availability's details; a committed edit is removed and
        /// re-added, so it moves to the end.
        /// </summary>
        private List<Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail> _listAvailability;
        private CustomProgressDialog _progressDialog;
        /// <summary>
        /// _isEditAvailability picks update over create on the final save;
        /// _isEditAvailabilityDetail marks that the day form holds an existing detail;
        /// _isAvailabilityView starts read-only mode and _isOldAvailability also hides its edit
        /// button.
        /// </summary>
        private bool _isEditAvailability, _isEditAvailabilityDetail, _isAvailabilityAdd, _isAvailabilityView,_isOldAvailability;
        /// <summary>
        /// Rendered row per weekday, keyed by the detail's WeekDay number in DayOfWeek order,
        /// Sunday being 0. A later render for the same day overwrites the entry, and an empty
        /// dictionary blocks the final save.
        /// </summary>
        private Dictionary<int, View> _viewsDictionary = new Dictionary<int, View>();
        /// <summary>
        /// The availability passed in as AvailabilityToEdit; needed in edit and view mode, and the
        /// object the final save sends back when editing.
        /// </summary>
        private Mobile.Shared.SwagProxy.EmployeeScheduleAvailability _availabilityToEdit;
        /// <summary>
        /// Whole-day markers set in SetupLayout, 00:00:00 and 23:59:59; a detail whose start and
        /// end equal this pair is shown and loaded as All Day.
        /// </summary>
        private TimeSpan _endOfDay;
        private TimeSpan _startOfDay;
        /// <summary>
        /// The detail whose row edit button was pressed last; committing the form changes this same
        /// object in place.
        /// </summary>
        private Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail _availabilityDetailInEdit;
        /// <summary>
        /// Row container per weekday; a render clears its container first, so each holds at most
        /// one row.
        /// </summary>
        private Dictionary<DayOfWeek, LinearLayout> _linearLayoutDictionary;
        /// <summary>
        /// Rebuilt on each suggestion reply; AutoCompleteOption_Click reads the picked text from it
        /// by position.
        /// </summary>
        private GoogleAddressAdapter<string> _adapter;
        /// <summary>
        /// Raw Places JSON of the latest suggestion query, deserialized on the UI thread.
        /// </summary>
        private string _autoCompleteOptions;
        /// <summary>
        /// Only a fill position while copying prediction descriptions into _strPredictiveText;
        /// reset to 0 before each fill.
        /// </summary>
        private int _index = 0;
        // ZALROTRO_MAPS names the address service (a base URL ending in '/'); unset or blank, Google's.
        private static readonly string _strMapsServer = string.IsNullOrWhiteSpace(System.Environment.GetEnvironmentVariable("ZALROTRO_MAPS")) ? "https://maps.googleapis.com/" : System.Environment.GetEnvironmentVariable("ZALROTRO_MAPS").Trim();
        /// <summary>
        /// The typed text follows input= directly and &amp;key= comes after it, so a query URL is
        /// this base, the text, then the key.
        /// </summary>
        private static readonly string _strAutoCompleteGoogleApi = _strMapsServer + "maps/api/place/autocomplete/json?input=";
        /// <summary>
        /// Sent as the key query parameter on both the Places and the Geocoding requests.
        /// </summary>
        private const string _strGoogleApiKey = "YOUR_GOOGLE_MAPS_API_KEY";
        /// <summary>
        /// AutoCompleteOption_Click appends ?address= with the picked suggestion and then &amp;key=
        /// to this base.
        /// </summary>
        private static readonly string _strGeoCodingUrl = _strMapsServer + "maps/api/geocode/json";
        /// <summary>
        /// Deserialized Places and Geocoding replies and the suggestion texts shown; each new query
        /// or pick replaces them.
        /// </summary>
        private GoogleMapPlaceClass _objMapClass;
        private GeoCodeJSONClass _objGeoCodeJSONClass;
        private string[] _strPredictiveText;
        /// <summary>
        /// Given the detail, _listAvailability and SetupAvailabilityDetails as its render callback;
        /// the field keeps the last box opened.
        /// </summary>
        private AvailabilityDetailCopyBox _copyBox;
        /// <summary>
        /// All of the employee's availabilities from the launch intent, used only to refuse an
        /// effective date that one of them already starts on.
        /// </summary>
        private List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability> _swaggerAvailabilities;
        /// <summary>
        /// Logs failures of the named OnCreate steps; start and finish logging are switched off.
        /// </summary>
        private static readonly Mobile.Shared.Logging.CatchLogger _logger = new Mobile.Shared.Logging.CatchLogger(nameof(AvailabilityStep2And3Activity)) { LogStart = false, LogFinish = false };
        /// <summary>
        /// Reads the launch extras before anything else, because SetupLayout uses the mode flags
        /// and _availabilityToEdit. The boolean extras default to false when absent. Each later
        /// step is logged through _logger with its step number, so a failure report shows which
        /// stage broke.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Helper.ActionWrapper(this, () =>
            {
                _logger.CatchAndLog(nameof(AvailabilityStep2And3Activity) + "." + nameof(OnCreate), new { bundle = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 1 }, () =>
                {
                    base.OnCreate(savedInstanceState);
                    SetContentView(Resource.Layout.newBlueAvailability_StepTwo_AndThree);

                    _isEditAvailability = Intent.GetBooleanExtra("IsEdit", false);

                    _isAvailabilityAdd = Intent.GetBooleanExtra("isAvailabilityAdd", false);
                    _isAvailabilityView = Intent.GetBooleanExtra("isView", false);
                    _isOldAvailability = Intent.GetBooleanExtra("isOldAvailability", false);
                    // Kept for the duplicate start date checks in the save handler and in the date
                    // picker.
                    _swaggerAvailabilities = JsonConvert.DeserializeObject<List<Mobile.Shared.SwagProxy.EmployeeScheduleAvailability>>(Intent.GetStringExtra("swaggerAvailabilityJson"));


                    // Edit and view both render the stored availability, so both need
                    // AvailabilityToEdit; in add mode _availabilityToEdit stays null.
                    if (_isEditAvailability || _isAvailabilityView)
                    {
                        _availabilityToEdit = JsonConvert.DeserializeObject<Mobile.Shared.SwagProxy.EmployeeScheduleAvailability>(
                            Intent.GetStringExtra("AvailabilityToEdit"));
                    }

                    // Order matters: SetupActions attaches handlers to the views SetupLayout
                    // finds, and SetupFonts styles those same views.
                    _logger.CatchAndLog(nameof(AvailabilityStep2And3Activity) + "." + nameof(SetupLayout), new { bundle = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 2 }, SetupLayout);
                    _logger.CatchAndLog(nameof(AvailabilityStep2And3Activity) + "." + nameof(SetupActions), new { bundle = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 3 }, SetupActions);
                    _logger.CatchAndLog(nameof(AvailabilityStep2And3Activity) + "." + nameof(SetupFonts), new { bundle = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 4 }, SetupFonts);
                });
            });
        }
        /// <summary>
        /// Binds every view, builds the weekday map, sets defaults (Available status, today's or
        /// the stored date, the whole-day markers), and in edit or view mode renders the stored
        /// details as rows.
        /// </summary>
        private void SetupLayout()
        {
            _headertext = FindViewById<TextView>(Resource.Id.headertext);
            _cancelButton = FindViewById<Button>(Resource.Id.cancelButton);

            //Availability Screen
            _effectiveDateTV = FindViewById<TextView>(Resource.Id.effectiveDateLLTextView);
            _dateTV = FindViewById<TextView>(Resource.Id.dateTextView);
            _sundayTV = FindViewById<TextView>(Resource.Id.sundayTextView);
            _mondayTV = FindViewById<TextView>(Resource.Id.mondayTextView);
            _tuesdayTV = FindViewById<TextView>(Resource.Id.tuesTextView);
            _wednesdayTV = FindViewById<TextView>(Resource.Id.wednesTextView);
            _thursTV = FindViewById<TextView>(Resource.Id.thursTextView);
            _fridayTV = FindViewById<TextView>(Resource.Id.friTextView);
            _satTV = FindViewById<TextView>(Resource.Id.satTextView);
            _dayAvailabilityTV = FindViewById<TextView>(Resource.Id.dayAvailabilityTextView);

            _milesLL = FindViewById<LinearLayout>(Resource.Id.milesLL);
            _calendarIB = FindViewById<ImageButton>(Resource.Id.calendarIB);
            _sundayAdd = FindViewById<Button>(Resource.Id.sundayAddBT);
            _mondayAdd = FindViewById<Button>(Resource.Id.mondayAddBT);
            _tuesdayAdd = FindViewById<Button>(Resource.Id.tuesAddBT);
            _wednesdayAdd = FindViewById<Button>(Resource.Id.wednesAddBT);
            _thursAdd = FindViewById<Button>(Resource.Id.thursAddBT);
            _fridayAdd = FindViewById<Button>(Resource.Id.friAddBT);
            _satAdd = FindViewById<Button>(Resource.Id.satAddBT);

            _daysScrollView = FindViewById<ScrollView>(Resource.Id.daysScrollView);
            _availabilityDayDetailsScrollView = FindViewById<ScrollView>(Resource.Id.availabiltyDayDetailsScrollView);

            _autoCompleteTV = FindViewById<AutoCompleteTextView>(Resource.Id.autoCompleteTextView);
            _allDayTV = FindViewById<TextView>(Resource.Id.allDayTextView);
            _endTimeValueTV = FindViewById<TextView>(Resource.Id.endTimeValueTextView);
            _startTimeValueTV = FindViewById<TextView>(Resource.Id.startTimeValueTextView);
            _yourLocationTV = FindViewById<TextView>(Resource.Id.yourLocationTextView);
            _acceptableMilesTV = FindViewById<TextView>(Resource.Id.acceptableMilesTextView);
            _milesTV = FindViewById<TextView>(Resource.Id.milesTextView);
            _preferredTV = FindViewById<TextView>(Resource.Id.preferredTextView);

            _endTimeIV = FindViewById<ImageView>(Resource.Id.endTimeImageView);
            _startTimeIV = FindViewById<ImageView>(Resource.Id.startTimeImageView);

            _availableButton = FindViewById<Button>(Resource.Id.availabletButton);
            _unavailableButton = FindViewById<Button>(Resource.Id.unavailableButton);

            _preferredSwitch = FindViewById<SwitchCompat>(Resource.Id.preferredSwitch);
            _fiveMilesButton = FindViewById<Button>(Resource.Id.fiveButton);
            _tenMilesButton = FindViewById<Button>(Resource.Id.tenButton);
            _twenyMilesButton = FindViewById<Button>(Resource.Id.twentyButton);
            _fifthyMilesButton = FindViewById<Button>(Resource.Id.fiftyButton);
            _hundredMilesButton = FindViewById<Button>(Resource.Id.hundredButton);
            _anyMilesButton = FindViewById<Button>(Resource.Id.anyButton);
            _allDaySwitch = FindViewById<SwitchCompat>(Resource.Id.allDaySwitch);
            _effectiveDateLL = FindViewById<LinearLayout>(Resource.Id.effectiveDateLL);
            _cornerRadusLL = FindViewById<LinearLayout>(Resource.Id.cornerRadiusLL);
            _timeValueLL = FindViewById<LinearLayout>(Resource.Id.timeValueLL);
            _saveIB = FindViewById<ImageButton>(Resource.Id.saveIB);
            _editImageButton = FindViewById<ImageButton>(Resource.Id.editImageButton);
            _startEndTimeTV = FindViewById<TextView>(Resource.Id.startEndTimeTextView);
            _emptyStatusTV = FindViewById<TextView>(Resource.Id.emptyStatusTextView);

            _sundayLL = FindViewById<LinearLayout>(Resource.Id.sundayLL);
            _mondayLL = FindViewById<LinearLayout>(Resource.Id.mondayLL);
            _tuesdayLL = FindViewById<LinearLayout>(Resource.Id.tuesLL);
            _wednesdayLL = FindViewById<LinearLayout>(Resource.Id.wednesLL);
            _thursdayLL = FindViewById<LinearLayout>(Resource.Id.thursLL);
            _fridayLL = FindViewById<LinearLayout>(Resource.Id.friLL);
            _saturdayLL = FindViewById<LinearLayout>(Resource.Id.satLL);

            _preferredLL = FindViewById<LinearLayout>(Resource.Id.preferredLL);
            _dashTV = FindViewById<TextView>(Resource.Id.dash);
            _detailsLL = FindViewById<LinearLayout>(Resource.Id.detailsLL);

             // Maps each DayOfWeek to its row container; SetupAvailabilityDetails and
             // RemoveFromView find a container by casting a detail's WeekDay to DayOfWeek.
             _linearLayoutDictionary = new Dictionary<DayOfWeek, LinearLayout>();

            _linearLayoutDictionary.Add(DayOfWeek.Sunday,_sundayLL);
            _linearLayoutDictionary.Add(DayOfWeek.Monday,_mondayLL);
            _linearLayoutDictionary.Add(DayOfWeek.Tuesday,_tuesdayLL);
            _linearLayoutDictionary.Add(DayOfWeek.Wednesday,_wednesdayLL);
            _linearLayoutDictionary.Add(DayOfWeek.Thursday,_thursdayLL);
            _linearLayoutDictionary.Add(DayOfWeek.Friday, _fridayLL);
            _linearLayoutDictionary.Add(DayOfWeek.Saturday, _saturdayLL);

            // The default status is the Available button's text; the save parses it with
            // Enum.Parse, so that text must be a SchedulePreferredAvailabilityStatus name.
            _availability = _availableButton.Text;

            // Puts the location icon at the end of the address field, 17 dp square converted to
            // pixels.
            Drawable icon = global::Android.Support.V4.Content.Res.ResourcesCompat.GetDrawable(Resources, Resource.Drawable.ic_location, null);
            icon.SetBounds(0, 0, Helper.ConvertDpToPixel(this, 17), Helper.ConvertDpToPixel(this, 17));
            _autoCompleteTV.SetCompoundDrawables(null, null, icon, null);

            // A new availability defaults to today. Edit and view mode show the stored start date,
            // so AvailabilityToEdit must be present in those modes. The date is written in the
            // device's short date form, the form the date picker writes and the saves parse back.
            _dateTV.Text = !_isEditAvailability && !_isAvailabilityView
                ? DateTime.Now.ToString("d")
                : _availabilityToEdit.StartDate.ToString("d");

            // Both switches get the same custom thumb and track drawables.
            _allDaySwitch.ThumbDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(this,Resource.Drawable.thumb);
            _allDaySwitch.TrackDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(this,Resource.Drawable.track);

            _preferredSwitch.ThumbDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.thumb);
            _preferredSwitch.TrackDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(this, Resource.Drawable.track);
            // The markers must be set before UpdateScreenUI below, which compares each detail with
            // them; DateTime.Now.Date.TimeOfDay is zero, and the end adds 23 h 59 min 59 s.
            _startOfDay = DateTime.Now.Date.TimeOfDay;
            _endOfDay = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59).TimeOfDay;

            //Update Screen UI if EDIT availability
            if (_isEditAvailability || _isAvailabilityView)
            {
                // _listAvailability is still null here, so this copies every stored detail into it
                // and renders a row for each.
                UpdateScreenUI();

                //Update for read only mode
                if (_isAvailabilityView)
                {
                    // The rows rendered above already hid their buttons because
                    // _isAvailabilityView was set; this hides the screen-level controls.
                    UpdateScreenToViewMode();
                }
            }
        }

        /// <summary>
        /// Read-only look: hides the add buttons, the date trigger and the save button; the edit
        /// button shows only when the availability is not marked old.
        /// </summary>
        private void UpdateScreenToViewMode()
        {
            _sundayAdd.Visibility = ViewStates.Invisible;
            _mondayAdd.Visibility = ViewStates.Invisible;
            _tuesdayAdd.Visibility = ViewStates.Invisible;
            _wednesdayAdd.Visibility = ViewStates.Invisible;
            _thursAdd.Visibility = ViewStates.Invisible;
            _fridayAdd.Visibility = ViewStates.Invisible;
            _satAdd.Visibility = ViewStates.Invisible;
            _calendarIB.Visibility = ViewStates.Invisible;

            if (_isOldAvailability)
            {
                _saveIB.Visibility = ViewStates.Gone;
                _editImageButton.Visibility = ViewStates.Gone;
            }
            else
            {
                _saveIB.Visibility = ViewStates.Gone;
                _editImageButton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Reverses view mode after the edit button: shows add buttons, date trigger and save,
        /// hides the edit button, and re-shows the edit, copy and delete buttons on every row held
        /// in _viewsDictionary.
        /// </summary>
        private void UpdateScreenToEditMode()
        {
            _sundayAdd.Visibility = ViewStates.Visible;
            _mondayAdd.Visibility = ViewStates.Visible;
            _tuesdayAdd.Visibility = ViewStates.Visible;
            _wednesdayAdd.Visibility = ViewStates.Visible;
            _thursAdd.Visibility = ViewStates.Visible;
            _fridayAdd.Visibility = ViewStates.Visible;
            _satAdd.Visibility = ViewStates.Visible;
            _calendarIB.Visibility = ViewStates.Visible;
            _saveIB.Visibility = ViewStates.Visible;
            _editImageButton.Visibility = ViewStates.Gone;

            foreach (View item in _viewsDictionary.Values)
            {
                ImageButton editButton = item.FindViewById<ImageButton>(Resource.Id.editButton);
                ImageButton copyButton = item.FindViewById<ImageButton>(Resource.Id.copyButton);
                ImageButton deleteButton = item.FindViewById<ImageButton>(Resource.Id.deleteButton);
                editButton.Visibility = ViewStates.Visible;
                copyButton.Visibility = ViewStates.Visible;
                deleteButton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Wires all handlers; nearly every click runs its action through Helper.Debounce with a
        /// 350 ms interval.
        /// </summary>
        private void SetupActions()
        {
            // Each Add button opens the day form for its weekday, passing the DayOfWeek name that
            // SetupAvailabilityValues later parses back with Enum.Parse.
            _sundayAdd.Click += (a, b) => { Helper.Debounce(() => { ChangeLayouts(DayOfWeek.Sunday.ToString()); }, 350); };
            _mondayAdd.Click += (a, b) => { Helper.Debounce(() => { ChangeLayouts(DayOfWeek.Monday.ToString()); }, 350); };
            _tuesdayAdd.Click += (a, b) => { Helper.Debounce(() => { ChangeLayouts(DayOfWeek.Tuesday.ToString()); }, 350); };
            _wednesdayAdd.Click += (a, b) => { Helper.Debounce(() => { ChangeLayouts(DayOfWeek.Wednesday.ToString()); }, 350); };
            _thursAdd.Click += (a, b) => { Helper.Debounce(() => { ChangeLayouts(DayOfWeek.Thursday.ToString()); }, 350); };
            _fridayAdd.Click += (a, b) => { Helper.Debounce(() => { ChangeLayouts(DayOfWeek.Friday.ToString()); }, 350); };
            _satAdd.Click += (a, b) => { Helper.Debounce(() => { ChangeLayouts(DayOfWeek.Saturday.ToString()); }, 350); };
            // Selected is toggled on each click beside Checked; ClearAvailabilityDetailsFields
            // resets both.
            _allDaySwitch.Click += (a, b) => { _allDaySwitch.Selected = !_allDaySwitch.Selected; };
            // All Day dims the time row to 40% opacity; ShowPicker also refuses to open the time
            // picker while it is on, and rendering treats a checked switch as a whole day.
            _allDaySwitch.CheckedChange += (a, b) =>
            {
                if (_allDaySwitch.Checked)
                {
                    _timeValueLL.Alpha = 0.4f;
                }
                else
                {
                    _timeValueLL.Alpha = 1.0f;
                }
            };

            _preferredSwitch.Click += (a, b) => { _preferredSwitch.Selected = !_preferredSwitch.Selected; };
            // On sets the status to Preferred, off sets it to Available. Setting Checked in code
            // fires this too, as in ClearAvailabilityDetailsFields and the PerformClick in
            // SetupAvailabilityDetailsToEdit.
            _preferredSwitch.CheckedChange += (a,b) =>
            {
                if(_preferredSwitch.Checked)
                {
                    _availability = Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus.Preferred.ToString();
                }
                else
                {
                    _availability = Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus.Available.ToString();
                }
            };

            // The effective date row opens the picker in date mode; the picker itself refuses past
            // dates and dates already used.
            _effectiveDateLL.Click += (a, b) => { Helper.Debounce(() => { ShowDateTimePicker(_dateTV, "date"); }, 350); };

            // Leaves view mode; setting _isEditAvailability makes the final save update
            // _availabilityToEdit instead of creating a new availability.
            _editImageButton.Click += (a, b) => {
                Helper.Debounce(() => {
                    _isEditAvailability = true;
                    UpdateScreenToEditMode();
                }, 350);
            };

            // Save means two things. With the day form open it commits the form into
            // _listAvailability, renders it and clears the form, with no network call. With the
            // week list showing it checks and sends the whole availability.
            // _isEditAvailabilityDetail is cleared at the end, except when a message box returns
            // early.
            _saveIB.Click += (s, e) =>
            {
                Helper.Debounce(() =>
                {
                    Helper.ActionWrapper(this, () => {


                        // The day form panel's visibility is what tells the two save meanings
                        // apart.
                        if (_availabilityDayDetailsScrollView.Visibility == ViewStates.Visible)
                        {
                            // Must run before the renders below: it appends the new detail or
                            // re-adds the edited one, which the renders then read.
                            SetupAvailabilityValues();

                            if (_isEditAvailabilityDetail)
                            {
                                // The row's edit button set _day from the detail's WeekDay, so
                                // this recovers the same weekday number.
                                var selectedDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), _day);

                                // A weekday that already has a row gets its texts refreshed in
                                // place; otherwise a new row is built.
                                if (_viewsDictionary.ContainsKey((int)selectedDay))
                                {
                                    var item = _viewsDictionary[(int)selectedDay];
                                    // Refreshes the existing row from _availabilityDetailInEdit
                                    // and returns to the week list.
                                    UpdateEditScreenUI(item);

                                }
                                else
                                {
                                    UpdateScreenUI();
                                }
                            }
                            else
                            {
                                // For a new detail, UpdateScreenUI renders the last list entry,
                                // the one just appended.
                                UpdateScreenUI();
                            }

                            // Resets the form for the next Add or edit.
                            ClearAvailabilityDetailsFields();
                        }
                        else
                        {

                            // At least one rendered row is needed before the availability can be
                            // sent.
                            if (_viewsDictionary == null || !_viewsDictionary.Any())
                            {
                                CustomMessageBox messagebox = null;

                                messagebox = new CustomMessageBox(this,"Empty Details", "Please click Add to enter availability details.", CustomMessageBox.MessageType.Error, false, true, false, null, "OK", true,
                                        null, () => { messagebox.Close(); }, null, false);
                                messagebox.Show();

                                return;
                            }

                            else if (_swaggerAvailabilities!=null && Convert.ToDateTime(_dateTV.Text).Date>=DateTime.Now.Date && _isAvailabilityAdd) 
                            {

                                // Runs only when adding with a date today or later. The date text
                                // is compared by calendar day through Convert.ToDateTime, which
                                // reads the short date form the screen writes, and a match stops
                                // the save before any progress dialog appears.
                                foreach (ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability item in _swaggerAvailabilities)
                                {

                                    if (item.StartDate.Date == Convert.ToDateTime(_dateTV.Text).Date)
                                    {

                                        CustomMessageBox messagebox = null;

                                        messagebox = new CustomMessageBox(this, "Error",
                                            "Please enter a new effective date or use the edit function to make changes to the existing targeted effective date", CustomMessageBox.MessageType.Error, false, true, false, null, "OK", true,
                                            null, () => { messagebox.Close(); }, null, false);
                                        messagebox.Show();
                                        return;

                                    }
                                }
                            }

                          
                                // The same progress text shows for adds and edits;
                                // AddAvailability's success and failure callbacks receive this
                                // dialog.
                                _progressDialog = new CustomProgressDialog(this, "Adding your availability...");
                                _progressDialog.Show();

                                // New availability: ID 0, the selected employee, the collected
                                // details and the start date parsed from the shown date text.
                                if (!_isEditAvailability)
                                {
                                    var empAvailabilitySched = new Mobile.Shared.SwagProxy.EmployeeScheduleAvailability()
                                    {
                                        EmployeeID = Mobile.Shared.GlobalContext.PresentationManager.SelectedEmployeeID,
                                        EmployeeScheduleAvailabilityID = 0,
                                            EmployeeScheduleAvailabilityDetails = _listAvailability,
                                        StartDate = DateTime.Parse(_dateTV.Text)
                                    };
                                    AddAvailability(empAvailabilitySched);
                                }
                                else
                                {
                                    // Edit: the stored object gets the current detail list and
                                    // date and goes through the same AddAvailability call.
                                    _availabilityToEdit.EmployeeScheduleAvailabilityDetails = _listAvailability;
                                    // Round-trips through an offset string so the result is the
                                    // local calendar date with time and offset dropped; a shown
                                    // date D is stored as D at 00:00.
                                    string startdatewithoffset = Convert.ToDateTime(_dateTV.Text).ToString("yyyy-MM-ddTHH:mm:sszzz");
                                    _availabilityToEdit.StartDate = DateTimeOffset.Parse(startdatewithoffset).Date;
                                    AddAvailability(_availabilityToEdit);
                                }
                            
                            
                        }
                        _isEditAvailabilityDetail = false;
                    });
                }, 350);
            };

            // Picking a suggestion geocodes it; typing schedules a suggestion query.
            _autoCompleteTV.ItemClick += AutoCompleteOption_Click;
            _autoCompleteTV.TextChanged += AutoComplete_OnTextChangedEvent;

            // From the day form, Cancel drops the form's values and any detail edit in progress
            // and returns to the week list; only from the week list does it close the activity.
            _cancelButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (_availabilityDayDetailsScrollView.Visibility == ViewStates.Visible)
                    {
                        _availabilityDayDetailsScrollView.Visibility = ViewStates.Gone;
                        _daysScrollView.Visibility = ViewStates.Visible;

                        ClearAvailabilityDetailsFields();
                        _isEditAvailabilityDetail = false;
                    }
                    else
                    {
                        Finish();
                    }
                }, 350);

            };

            // Each status button passes its own text, which UpdateAvailabilityButtonUI compares
            // with the Unavailable button's text.
            _availableButton.Click += (a, b) => { Helper.Debounce(() => { UpdateAvailabilityButtonUI(_availableButton.Text); }, 350); };
            _unavailableButton.Click += (a, b) => { Helper.Debounce(() => { UpdateAvailabilityButtonUI(_unavailableButton.Text); }, 350); };

            // Each radius button passes its own text; UpdateMilesButtonUI stores it in _miles and
            // highlights the matching button.
            _fiveMilesButton.Click += (a, b) => { Helper.Debounce(() => { UpdateMilesButtonUI(_fiveMilesButton.Text); }, 350); };
            _tenMilesButton.Click += (a, b) => { Helper.Debounce(() => { UpdateMilesButtonUI(_tenMilesButton.Text); }, 350); };
            _twenyMilesButton.Click += (a, b) => { Helper.Debounce(() => { UpdateMilesButtonUI(_twenyMilesButton.Text); }, 350); };
            _fifthyMilesButton.Click += (a, b) => { Helper.Debounce(() => { UpdateMilesButtonUI(_fifthyMilesButton.Text); }, 350); };
            _hundredMilesButton.Click += (a, b) => { Helper.Debounce(() => { UpdateMilesButtonUI(_hundredMilesButton.Text); }, 350); };
            _anyMilesButton.Click += (a, b) => { Helper.Debounce(() => { UpdateMilesButtonUI(_anyMilesButton.Text); }, 350); };

            // These labels put ShowDateTimePicker in time mode through Contains("time"), and their
            // exact values decide which bound the pick is checked against.
            String startTimeStr = "start time";
            String endTimeStr = "end time";
            // The time text and its clock icon open the same picker for the same target view.
            _startTimeValueTV.Click += (a, b) => { Helper.Debounce(() => { ShowPicker(_startTimeValueTV, startTimeStr); }, 350); };
            _startTimeIV.Click += (a, b) => { Helper.Debounce(() => { ShowPicker(_startTimeValueTV, startTimeStr); }, 350); };
            _endTimeValueTV.Click += (a, b) => { Helper.Debounce(() => { ShowPicker(_endTimeValueTV, endTimeStr); }, 350); };
            _endTimeIV.Click += (a, b) => { Helper.Debounce(() => { ShowPicker(_endTimeValueTV, endTimeStr); }, 350); };
        }

        /// <summary>
        /// Created with the activity on the UI thread, so callbacks it posts run on the UI thread.
        /// </summary>
        private readonly Handler _typingHandler = new Handler();
        private void AutoComplete_OnTextChangedEvent(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            // Each keystroke restarts a 350 ms delay, so Places is queried only once typing
            // pauses, for the text typed by then.
            _typingHandler.RemoveCallbacks(TextChangeDebounced);
            _typingHandler.PostDelayed(TextChangeDebounced, 350);
        }

        /// <summary>
        /// Fetches Places suggestions for the field's current text on a thread-pool thread, then on
        /// the UI thread swaps in a new adapter of prediction descriptions and shows the radius
        /// controls only when the field has text. Failures in the thread-pool part are saved
        /// through DataContext.SaveException.
        /// </summary>
        private void TextChangeDebounced()
        {
            ThreadPool.QueueUserWorkItem(async o =>
            {
                try
                {
                    // ConfigureAwait(false) lets the rest run on any thread, which is why the
                    // reply is applied inside RunOnUiThread.
                    _autoCompleteOptions = await GooglePlacesSelectedAddressTask.DownloadSelectedAddressString(_strAutoCompleteGoogleApi + _autoCompleteTV.Text + "&key=" + _strGoogleApiKey).ConfigureAwait(false);
                    RunOnUiThread(() =>
                    {
                        _objMapClass = JsonConvert.DeserializeObject<GoogleMapPlaceClass>(_autoCompleteOptions);
                        // Sized to the reply's prediction count and filled in order, so adapter
                        // positions follow the reply's prediction order.
                        _strPredictiveText = new string[_objMapClass.predictions.Count];
                        _index = 0;

                        foreach (Prediction item in _objMapClass.predictions)
                        {
                            _strPredictiveText[_index] = item.description;
                            _index++;
                        }
                        _adapter = new GoogleAddressAdapter<string>(this, global::Android.Resource.Layout.SimpleSelectableListItem, _strPredictiveText);
                        _autoCompleteTV.Adapter = _adapter;

                        // An empty field hides the radius controls again, as after
                        // ClearAvailabilityDetailsFields empties it.
                        if (string.IsNullOrEmpty(_autoCompleteTV.Text))
                        {
                            _acceptableMilesTV.Visibility = ViewStates.Invisible;
                            _milesLL.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            _acceptableMilesTV.Visibility = ViewStates.Visible;
                            _milesLL.Visibility = ViewStates.Visible;
                        }
                    });
                }
                catch (Exception e)
                {
                    Mobile.Shared.DataAccess.DataContext.SaveException(nameof(AvailabilityStep2And3Activity) + "." + nameof(AutoComplete_OnTextChangedEvent), e);
                }
            });
        }
        /// <summary>
        /// Hides the keyboard, puts the picked suggestion in the field, then geocodes it and keeps
        /// the first result's latitude and longitude. A reply that can't be read or has no results
        /// leaves the earlier coordinates as they were and is saved through SaveException together
        /// with the raw reply.
        /// </summary>
        private async void AutoCompleteOption_Click(object sender, AdapterView.ItemClickEventArgs e)
        {
            global::Android.Views.InputMethods.InputMethodManager inputManager = (global::Android.Views.InputMethods.InputMethodManager)
    this.GetSystemService(Context.InputMethodService);

            inputManager.HideSoftInputFromWindow(_autoCompleteTV.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.NotAlways);

            // Setting Text raises TextChanged too, so a suggestion query for the picked text
            // follows 350 ms later.
            _autoCompleteTV.Text = _adapter.GetItemAtPosition(e.Position);

            if (_autoCompleteTV.Text != string.Empty)
            {
                StringBuilder sb = new StringBuilder(_strGeoCodingUrl);
                sb.Append("?address=").Append(_autoCompleteTV.Text);
                sb.Append("&key=").Append(_strGoogleApiKey);

                // No ConfigureAwait(false) here, so the await resumes on the UI thread and the
                // fields below are written there.
                string strResult = await GooglePlacesSelectedAddressTask.DownloadSelectedAddressString(sb.ToString());
                try
                {
                    _objGeoCodeJSONClass = JsonConvert.DeserializeObject<GeoCodeJSONClass>(strResult);
                    _latitude = _objGeoCodeJSONClass.results.First().geometry.location.lat.ToString();
                    _longitude = _objGeoCodeJSONClass.results.First().geometry.location.lng.ToString();
                }
                catch (Exception ex)
                {
                    Mobile.Shared.DataAccess.DataContext.SaveException(nameof(AvailabilityStep2And3Activity) + "." + nameof(AutoCompleteOption_Click), ex, new { strResult, _objGeoCodeJSONClass });
                }
            }
        }

        //
        // Update UI
        //
        private void UpdateEditScreenUI(View view)
        {
            // The detail is the one whose edit button was pressed.
            var availabilityDetailToEdit = _availabilityDetailInEdit;
            // Rewrites the existing row's texts in place instead of inflating a new one; the row's
            // handlers still hold the same detail object, which SetupAvailabilityValues changed in
            // place.
            UpdateWorkStatusView(availabilityDetailToEdit, view);

            _daysScrollView.Visibility = ViewStates.Visible;
            _availabilityDayDetailsScrollView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Returns the day form to its defaults: Available highlighted, no radius highlighted, 9:00
        /// AM to 5:00 PM, both switches off, an empty location and no coordinates or radius kept.
        /// </summary>
        private void ClearAvailabilityDetailsFields()
        {
            var colorStrPrimaryDarkPurple = Resources.GetString(Resource.Color.primaryDarkPurple);
            var colorTransparent = Color.Transparent;

            _availableButton.SetBackgroundResource(Resource.Drawable.left_green_curvededges);
            _availableButton.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.white)));
            _unavailableButton.SetBackgroundColor(colorTransparent);
            _unavailableButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));

            _fiveMilesButton.SetBackgroundColor(colorTransparent);
            _fiveMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            _tenMilesButton.SetBackgroundColor(colorTransparent);
            _tenMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            _twenyMilesButton.SetBackgroundColor(colorTransparent);
            _twenyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            _fifthyMilesButton.SetBackgroundColor(colorTransparent);
            _fifthyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            _hundredMilesButton.SetBackgroundColor(colorTransparent);
            _hundredMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            _anyMilesButton.SetBackgroundColor(colorTransparent);
            _anyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));

            // The save parses these texts back with Convert.ToDateTime, so the form has to show
            // time text the current culture can read.
            _startTimeValueTV.Text = "9:00 AM";
            _endTimeValueTV.Text = "5:00 PM";

            _allDaySwitch.Selected = false;
            // Unchecking Preferred fires its CheckedChange, which sets _availability to the
            // Available enum name; the later assignment then sets it to the Available button's
            // text, so that line must stay after these.
            _allDaySwitch.Checked = false;
            _preferredSwitch.Selected = false;
            _preferredSwitch.Checked = false;

            // Emptying the text raises TextChanged, so a query for empty input follows and its
            // reply hides the radius controls.
            _autoCompleteTV.Text = "";
            // A null _miles is saved as radius 0, since Convert.ToDecimal of a null string gives
            // 0.
            _latitude = _longitude = _miles = null;
            _availability = _availableButton.Text;

            _emptyStatusTV.Visibility = ViewStates.Gone;
            _detailsLL.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Sends the availability on a thread-pool thread through
        /// ScheduleAvailabilityTask.AddScheduleAvailability, used here for both new and edited
        /// availabilities. Success sets AvailabilityActivity._forceLoad and finishes this activity
        /// after Helper.Success; failure offers a retry that resends the same object.
        /// </summary>
        private void AddAvailability(ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability empAvailabilitySched)
        {
            void AddSuccess()
            {
                Helper.Success(this, "Your availability has been successfully added", _progressDialog, () => { AvailabilityActivity._forceLoad = true; Finish(); });
            }

            void AddFail()
            {
                Helper.Failed(this, "Your availability could not added. Do you want to try again?", _progressDialog, () => { AddAvailability(empAvailabilitySched); });
            }

            ThreadPool.QueueUserWorkItem(async _ => { await Mobile.Shared.BackgroundTasks.ScheduleAvailabilityTask.AddScheduleAvailability(empAvailabilitySched, AddSuccess, AddFail); });
        }

        /// <summary>
        /// Shows a progress dialog and asks the server to delete one detail by its ID for the given
        /// employee. The list and screen change only after success, through RemoveFromView; a
        /// failure offers a retry with the same arguments.
        /// </summary>
        private void DeleteAvailabilityDetail(int employeeID, Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail availabilityDetail)
        {
            void DeleteSuccess()
            {
                Helper.Success(this, "Your availability details has been successfully deleted", _progressDialog, () => { AvailabilityActivity._forceLoad = true; RemoveFromView(availabilityDetail); });
            }

            void DeleteFail()
            {
                Helper.Failed(this, "Your availability detail could not be deleted. Do you want to try again?", _progressDialog, () =>
                {
                    DeleteAvailabilityDetail(employeeID, availabilityDetail);
                });
            }

            _progressDialog = new CustomProgressDialog(this, "Deleting availability...");
            _progressDialog.Show();

            ThreadPool.QueueUserWorkItem(async o =>
            {
                await Mobile.Shared.BackgroundTasks.ScheduleAvailabilityDetailsTask.DeleteScheduleAvailabilityDetails(employeeID, availabilityDetail.EmployeeScheduleAvailabilityDetailID, DeleteSuccess, DeleteFail)
                    .ConfigureAwait(false);
            });
        }

        /// <summary>
        /// Drops the detail from _listAvailability, its weekday's entry from _viewsDictionary and
        /// every view in that weekday's container, so the day shows empty again.
        /// </summary>
        private void RemoveFromView(Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail availabilityDetailToRemove)
        {
            _listAvailability.Remove(availabilityDetailToRemove);
            _viewsDictionary.Remove(availabilityDetailToRemove.WeekDay);

            var selectedDay = (DayOfWeek)availabilityDetailToRemove.WeekDay;
            _linearLayoutDictionary[selectedDay].RemoveAllViews();
        }

        /// <summary>
        /// Picks what to render. In edit or view mode a null list means first load, and every
        /// stored detail is copied in and rendered; otherwise one detail is rendered, the one in
        /// edit or the last in the list. In add mode it renders the last entry, which
        /// SetupAvailabilityValues has just appended, so the list must not be empty here.
        /// </summary>
        private void UpdateScreenUI()
        {
            if (_isEditAvailability || _isAvailabilityView)
            {
                if (_listAvailability != null)
                {
                    Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail availabilityDetailToEdit = null;

                    if (!_isEditAvailabilityDetail)
                    {
                        availabilityDetailToEdit = _listAvailability.ElementAt(_listAvailability.Count() - 1);
                    }
                    else
                    {
                        availabilityDetailToEdit = _availabilityDetailInEdit;
                    }

                    SetupAvailabilityDetails(availabilityDetailToEdit);
                }
                else
                {
                    // _listAvailability is null in this branch, so the ?? builds a new list.
                    _listAvailability = _listAvailability ?? new List<Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail>();
                    foreach (var item in _availabilityToEdit.EmployeeScheduleAvailabilityDetails)
                    {
                        _listAvailability.Add(item);
                        SetupAvailabilityDetails(item);
                    }
                }
            }
            else
            {
                var availabilityDetailToEdit = _listAvailability.ElementAt(_listAvailability.Count() - 1);
                SetupAvailabilityDetails(availabilityDetailToEdit);
            }

        }

        /// <summary>
        /// Inflates one row for a detail, fills its status, time, radius and location, tags and
        /// wires its delete, edit and copy buttons, records it in _viewsDictionary, makes it the
        /// only row in its weekday's container and shows the week list. The copy box gets this
        /// method as its way to render details.
        /// </summary>
        private void SetupAvailabilityDetails(Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail item)
        {
            var layout = LayoutInflater.Inflate(Resource.Layout.leanDay_available_addDayCell, null);

            var availabilityTV = layout.FindViewById<TextView>(Resource.Id.availabilityTextView);
            var startEndTimeTV = layout.FindViewById<TextView>(Resource.Id.startEndTimeTextView);
            var deleteButton = layout.FindViewById<ImageButton>(Resource.Id.deleteButton);
            var editButton = layout.FindViewById<ImageButton>(Resource.Id.editButton);
            var copyButton = layout.FindViewById<ImageButton>(Resource.Id.copyButton);
            var milesLL = layout.FindViewById<LinearLayout>(Resource.Id.milesLL);
            var milesAddressTV = layout.FindViewById<TextView>(Resource.Id.milesAddressTextView);
            var milesTV = layout.FindViewById<TextView>(Resource.Id.milesTextView);

            availabilityTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            startEndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            milesAddressTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            milesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            // Two decimals, e.g. a radius of 10 shows "Max 10.00 mi."; a null radius leaves "Max
            // mi.".
            milesTV.Text = "Max " + item.TravelRadius?.ToString("0.00") +" mi.";
            // For Unavailable and whole-day details this also rewrites the detail's times to the
            // whole-day markers.
            UpdateWorkStatusView(item, layout);

            if (!string.IsNullOrEmpty(item.Location))
            {
                milesLL.Visibility = ViewStates.Visible;
                milesAddressTV.Text = item.Location;
            }

            // The IDs ride on the buttons as tags. The click handlers act on this item itself,
            // since every new detail carries ID 0.
            deleteButton.SetTag(Resource.Id.availDetailID, item.EmployeeScheduleAvailabilityDetailID);
            deleteButton.SetTag(Resource.Id.employeeID, Mobile.Shared.GlobalContext.PresentationManager.SelectedEmployeeID);
            editButton.SetTag(Resource.Id.availDetailID, item.EmployeeScheduleAvailabilityDetailID);
            editButton.SetTag(Resource.Id.availDetailDay, item.WeekDay);
            copyButton.SetTag(Resource.Id.availDetailID, item.EmployeeScheduleAvailabilityDetailID);

            // The indexer replaces any earlier row for this weekday.
            _viewsDictionary[item.WeekDay] = layout;

            // In view mode a row starts with its buttons hidden; UpdateScreenToEditMode shows them
            // later.
            if (_isAvailabilityView)
            {
                deleteButton.Visibility = ViewStates.Invisible;
                editButton.Visibility = ViewStates.Invisible;
                copyButton.Visibility = ViewStates.Invisible;
            }

            // Asks for confirmation, then reads the employee ID from the button's tag and deletes
            // this row's own detail object.
            deleteButton.Click += (v, s) =>
            {
                Helper.Debounce(() =>
                {
                    CustomMessageBox messageBox = null;
                    messageBox = new CustomMessageBox(this, "Delete Availability Details", "Are you sure you want to delete the selected availability details?", CustomMessageBox.MessageType.Warning,
                        true, true, false, "Cancel", "Yes", true,
                        () => { messageBox.Close(); },
                        () =>
                        {
                            messageBox.Close();
                            var selectedButton = (ImageButton)v;
                            int employeeID = (int)selectedButton.GetTag(Resource.Id.employeeID);

                            DeleteAvailabilityDetail(employeeID, item);

                        }, null, false);
                    messageBox.Show();
                }, 350);
            };

            // Loads this detail into the day form; the flag and _availabilityDetailInEdit make the
            // next form save change this object instead of appending a new one.
            editButton.Click += (v, s) =>
            {
                Helper.Debounce(() =>
                {
                    _isEditAvailabilityDetail = true;
                    _availabilityDetailInEdit = item;

                    var availabilityDetailToEdit = item;
                    // A DayOfWeek name, e.g. WeekDay 1 gives "Monday", which the save parses back.
                    _day = ((DayOfWeek)availabilityDetailToEdit.WeekDay).ToString();
                    SetupAvailabilityDetailsToEdit(availabilityDetailToEdit);

                    _daysScrollView.Visibility = ViewStates.Gone;
                    _availabilityDayDetailsScrollView.Visibility = ViewStates.Visible;
                }, 350);
            };

            // Opens the copy box for this row's detail.
            copyButton.Click += (v, s) =>
            {
                Helper.Debounce(() =>
                {
                    var availabilityDetailtoCopy = item;

                    _copyBox = new AvailabilityDetailCopyBox(this, availabilityDetailtoCopy, _listAvailability, SetupAvailabilityDetails);
                    _copyBox.Show();
                }, 350);
            };

            // Clearing first keeps one row per weekday.
            _linearLayoutDictionary[(DayOfWeek)item.WeekDay].RemoveAllViews();
            _linearLayoutDictionary[(DayOfWeek)item.WeekDay].AddView(layout);

            _daysScrollView.Visibility = ViewStates.Visible;
            _availabilityDayDetailsScrollView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Sets a row's status line and location from a detail. Preferred also shows the time view,
        /// Unavailable reads as a whole day, and any other status is handled like Available. For
        /// Preferred and the default case, &amp;&amp; binds tighter than ||, so the day reads as
        /// whole when the All Day switch is on, or when both times equal the markers.
        /// </summary>
        private void UpdateWorkStatusView(Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail item, View view)
        {
            var availabilityTV = view.FindViewById<TextView>(Resource.Id.availabilityTextView);
            var startEndTimeTV = view.FindViewById<TextView>(Resource.Id.startEndTimeTextView);
            var milesLL = view.FindViewById<LinearLayout>(Resource.Id.milesLL);
            var milesAddressTV = view.FindViewById<TextView>(Resource.Id.milesAddressTextView);

            switch (item.WorkStatus)
            {
                case (int)Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus.Preferred:
                    {
                        startEndTimeTV.Visibility = ViewStates.Visible;

                        // The whole-day case writes the markers into the detail, so a detail
                        // committed with All Day on gets 00:00:00 to 23:59:59 whatever times the
                        // form showed.
                        if (_allDaySwitch.Checked || item.StartTime == _startOfDay && item.EndTime == _endOfDay)
                        {
                            availabilityTV.Text = "Available for the day";
                            item.StartTime = _startOfDay;
                            item.EndTime = _endOfDay;
                            availabilityTV.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.colorGreen)));
                        }
                        else
                        {
                            // Twelve-hour range, upper-cased; e.g. 13:30 to 17:00 gives "1:30 PM -
                            // 5:00 PM" under an English culture.
                            availabilityTV.Text = new DateTime(item.StartTime.Ticks).ToString("h:mm tt").ToUpper() + " - " + new DateTime(item.EndTime.Ticks).ToString("h:mm tt").ToUpper();
                            availabilityTV.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.primaryDarkPurple)));
                        }
                        break;
                    }
                case (int)Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus.Unavailable:
                    {
                        startEndTimeTV.Visibility = ViewStates.Gone;
                        availabilityTV.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.lightCoolGrey)));
                        availabilityTV.Text = "Unavailable for the day";
                        // Unavailable details are rewritten to a whole day when rendered, whatever
                        // times were entered.
                        item.StartTime = _startOfDay;
                        item.EndTime = _endOfDay;
                        break;
                    }
                default:
                    {
                        startEndTimeTV.Visibility = ViewStates.Gone;

                        if (_allDaySwitch.Checked || item.StartTime == _startOfDay && item.EndTime == _endOfDay)
                        {
                            availabilityTV.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.colorGreen)));
                            availabilityTV.Text = "Available for the day";
                            item.StartTime = _startOfDay;
                            item.EndTime = _endOfDay;
                        }
                        else
                        {
                            availabilityTV.SetTextColor(Color.ParseColor(Resources.GetString(Resource.Color.primaryDarkPurple)));
                            availabilityTV.Text = new DateTime(item.StartTime.Ticks).ToString("h:mm tt").ToUpper() + " - " + new DateTime(item.EndTime.Ticks).ToString("h:mm tt").ToUpper();
                        }
                        break;
                    }
            }

            // Hides the location line when the detail has none, so a refreshed row drops a
            // location the edit removed.
            if (!string.IsNullOrEmpty(item.Location))
            {
                milesLL.Visibility = ViewStates.Visible;
                milesAddressTV.Text = item.Location;
            }
            else
            {
                milesLL.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Loads a stored detail into the day form. It sets the switches with PerformClick, which
        /// toggles them, so it counts on the form having both switches off, as
        /// ClearAvailabilityDetailsFields leaves them after each save or cancel.
        /// </summary>
        private void SetupAvailabilityDetailsToEdit(Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail availabilityDetailToEdit)
        {
            _dayAvailabilityTV.Text = "Your " + ((DayOfWeek)availabilityDetailToEdit.WeekDay).ToString() + " Availability";

            if(availabilityDetailToEdit.WorkStatus == (int)Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus.Preferred)
            {
                // Toggling on fires CheckedChange, which sets _availability to Preferred before
                // the button update below runs.
                _preferredSwitch.PerformClick();
            }

            // Passes the status name; only the Unavailable button's text picks the Unavailable
            // look, and any other name takes the available branch, which keeps Preferred while
            // that switch is on.
            UpdateAvailabilityButtonUI(((Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus)availabilityDetailToEdit.WorkStatus).ToString());

            if (availabilityDetailToEdit.StartTime == _startOfDay && availabilityDetailToEdit.EndTime == _endOfDay)
            {
                // Whole-day details turn All Day on, which dims the time row.
                _allDaySwitch.PerformClick();
            }

            // Filled even for whole-day details, e.g. 12:00 AM and 11:59 PM in an English culture,
            // so the form still holds parseable times if the switch is turned off.
            _startTimeValueTV.Text = new DateTime(availabilityDetailToEdit.StartTime.Ticks).ToString("h:mm tt").ToUpper();
            _endTimeValueTV.Text = new DateTime(availabilityDetailToEdit.EndTime.Ticks).ToString("h:mm tt").ToUpper();

            if (string.IsNullOrEmpty(availabilityDetailToEdit.Location))
            {
                _acceptableMilesTV.Visibility = ViewStates.Invisible;
                _milesLL.Visibility = ViewStates.Invisible;
            }
            else
            {
                // Setting the text raises TextChanged, so a suggestion query for the stored
                // location follows.
                _autoCompleteTV.Text = availabilityDetailToEdit.Location;
                _acceptableMilesTV.Visibility = ViewStates.Visible;
                _milesLL.Visibility = ViewStates.Visible;
            }

            // The day's "lat, lng" is kept for the save unless another suggestion is picked.
            var coordinates = (availabilityDetailToEdit.GpsCoordinates ?? "").Split(',');
            _latitude = coordinates.First().Trim();
            _longitude = coordinates.Last().Trim();

            // A null radius is taken as 0, the radius a day saved with no miles gets, so the save
            // can parse it. Text that matches none of the five numeric buttons, 0 included, falls
            // through to the Any highlight.
            UpdateMilesButtonUI((availabilityDetailToEdit.TravelRadius ?? 0).ToString());
        }

        /// <summary>
        /// Commits the day form into _listAvailability. A new detail gets IDs 0 and is appended; an
        /// edited one is the same object, removed, changed in place and re-added at the end. Both
        /// paths parse the form alike: times through Convert.ToDateTime(...).TimeOfDay, e.g. "5:00
        /// PM" gives 17:00:00, the radius as a decimal, and the weekday and status with Enum.Parse
        /// from _day and _availability.
        /// </summary>
        private void SetupAvailabilityValues()
        {
            if (_listAvailability == null)
            {
                _listAvailability = new List<Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail>();
            }

            if (!_isEditAvailabilityDetail)
            {
                var availabilityDetail = new Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail();

                availabilityDetail.EmployeeScheduleAvailabilityDetailID = 0;
                availabilityDetail.EmployeeScheduleAvailabilityID = 0;
                availabilityDetail.StartTime = Convert.ToDateTime(_startTimeValueTV.Text).TimeOfDay;
                // Any "-" is stripped from the end time text before it is parsed.
                availabilityDetail.EndTime = Convert.ToDateTime(_endTimeValueTV.Text.Replace("-", "").Trim()).TimeOfDay;
                // Stored as "lat, lng" with a comma and a space, the form
                // SetupAvailabilityDetailsToEdit splits.
                availabilityDetail.GpsCoordinates = String.IsNullOrEmpty(_latitude) ? "" : (_latitude + ", " + _longitude);
                availabilityDetail.Location = _autoCompleteTV.Text;
                // E.g. "20" gives 20, "Any" gives 0, and a null _miles, when no radius was picked,
                // gives 0 as well.
                availabilityDetail.TravelRadius = _miles == "Any" ? 0 : Convert.ToDecimal(_miles);
                availabilityDetail.WeekDay = (int)(DayOfWeek)Enum.Parse(typeof(DayOfWeek), _day);
                // Enum.Parse is case-sensitive here, so _availability must match a status name
                // exactly.
                availabilityDetail.WorkStatus = (int)(Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus)Enum.Parse(typeof(Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus), _availability);

                _listAvailability.Add(availabilityDetail);
            }
            else
            {
                var availabilityDetail = _availabilityDetailInEdit;
                // Removing and re-adding moves the edited detail to the end of the list.
                _listAvailability.Remove(availabilityDetail);

                availabilityDetail.StartTime = Convert.ToDateTime(_startTimeValueTV.Text).TimeOfDay;
                availabilityDetail.EndTime = Convert.ToDateTime(_endTimeValueTV.Text.Replace("-", "").Trim()).TimeOfDay;
                availabilityDetail.GpsCoordinates = String.IsNullOrEmpty(_latitude) ? "" : (_latitude + ", " + _longitude);
                availabilityDetail.Location = _autoCompleteTV.Text;
                availabilityDetail.TravelRadius = _miles == "Any" ? 0 : Convert.ToDecimal(_miles);
                availabilityDetail.WeekDay = (int)(DayOfWeek)Enum.Parse(typeof(DayOfWeek), _day);
                availabilityDetail.WorkStatus = (int)(Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus)Enum.Parse(typeof(Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus), _availability);
                availabilityDetail.Location = _autoCompleteTV.Text;

                _listAvailability.Add(availabilityDetail);
            }
        }

        //
        // Show Date/Time Picker
        //
        private void ShowPicker(TextView startOrEndTV, string startOrEndTimeStr)
        {
            if (!_allDaySwitch.Checked)
            {
                ShowDateTimePicker(startOrEndTV, startOrEndTimeStr);
            }
        }

        /// <summary>
        /// Stores the given text in _miles and highlights the button whose text equals it, clearing
        /// the other five. Text that matches none of the five numbered buttons highlights Any,
        /// while _miles keeps the text itself.
        /// </summary>
        private void UpdateMilesButtonUI(String milesButtonText)
        {
            var colorStrPrimaryDarkPurple = Resources.GetString(Resource.Color.primaryDarkPurple);
            var colorWhite = Resources.GetString(Resource.Color.white);
            Color transparentColor = Color.Transparent;

            _miles = milesButtonText;

            //5 Miles
            if (milesButtonText.Equals(_fiveMilesButton.Text))
            {
                // The first and last buttons use left and right rounded backgrounds, the middle
                // ones the middle background.
                _fiveMilesButton.SetBackgroundResource(Resource.Drawable.left_green_curvededges);
                _fiveMilesButton.SetTextColor(Color.ParseColor(colorWhite));
                _tenMilesButton.SetBackgroundColor(transparentColor);
                _tenMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _twenyMilesButton.SetBackgroundColor(transparentColor);
                _twenyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _fifthyMilesButton.SetBackgroundColor(transparentColor);
                _fifthyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _hundredMilesButton.SetBackgroundColor(transparentColor);
                _hundredMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _anyMilesButton.SetBackgroundColor(transparentColor);
                _anyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            }
            //10 Miles
            else if (milesButtonText.Equals(_tenMilesButton.Text))
            {
                _tenMilesButton.SetBackgroundResource(Resource.Drawable.middle_green_curvededges);
                _tenMilesButton.SetTextColor(Color.ParseColor(colorWhite));
                _fiveMilesButton.SetBackgroundColor(transparentColor);
                _fiveMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _twenyMilesButton.SetBackgroundColor(transparentColor);
                _twenyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _fifthyMilesButton.SetBackgroundColor(transparentColor);
                _fifthyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _hundredMilesButton.SetBackgroundColor(transparentColor);
                _hundredMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _anyMilesButton.SetBackgroundColor(transparentColor);
                _anyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            }
            //20 Miles
            else if (milesButtonText.Equals(_twenyMilesButton.Text))
            {
                _twenyMilesButton.SetBackgroundResource(Resource.Drawable.middle_green_curvededges);
                _twenyMilesButton.SetTextColor(Color.ParseColor(colorWhite));
                _fiveMilesButton.SetBackgroundColor(transparentColor);
                _fiveMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _tenMilesButton.SetBackgroundColor(transparentColor);
                _tenMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _fifthyMilesButton.SetBackgroundColor(transparentColor);
                _fifthyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _hundredMilesButton.SetBackgroundColor(transparentColor);
                _hundredMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _anyMilesButton.SetBackgroundColor(transparentColor);
                _anyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            }
            //50 Miles
            else if (milesButtonText.Equals(_fifthyMilesButton.Text))
            {
                _fifthyMilesButton.SetBackgroundResource(Resource.Drawable.middle_green_curvededges);
                _fifthyMilesButton.SetTextColor(Color.ParseColor(colorWhite));
                _fiveMilesButton.SetBackgroundColor(transparentColor);
                _fiveMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _tenMilesButton.SetBackgroundColor(transparentColor);
                _tenMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _twenyMilesButton.SetBackgroundColor(transparentColor);
                _twenyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _hundredMilesButton.SetBackgroundColor(transparentColor);
                _hundredMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _anyMilesButton.SetBackgroundColor(transparentColor);
                _anyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            }
            //100 Miles
            else if (milesButtonText.Equals(_hundredMilesButton.Text))
            {
                _hundredMilesButton.SetBackgroundResource(Resource.Drawable.middle_green_curvededges);
                _hundredMilesButton.SetTextColor(Color.ParseColor(colorWhite));
                _fiveMilesButton.SetBackgroundColor(transparentColor);
                _fiveMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _tenMilesButton.SetBackgroundColor(transparentColor);
                _tenMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _twenyMilesButton.SetBackgroundColor(transparentColor);
                _twenyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _fifthyMilesButton.SetBackgroundColor(transparentColor);
                _fifthyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _anyMilesButton.SetBackgroundColor(transparentColor);
                _anyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            }
            //Any Miles
            else
            {
                _anyMilesButton.SetBackgroundResource(Resource.Drawable.right_green_curvededges);
                _anyMilesButton.SetTextColor(Color.ParseColor(colorWhite));
                _fiveMilesButton.SetBackgroundColor(transparentColor);
                _fiveMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _tenMilesButton.SetBackgroundColor(transparentColor);
                _tenMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _twenyMilesButton.SetBackgroundColor(transparentColor);
                _twenyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _fifthyMilesButton.SetBackgroundColor(transparentColor);
                _fifthyMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
                _hundredMilesButton.SetBackgroundColor(transparentColor);
                _hundredMilesButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));

            }
        }

        /// <summary>
        /// Unavailable hides the Preferred row and the details, shows the empty-status text and
        /// sets _availability to the Unavailable button's text. Any other text shows them again and
        /// sets _availability to Preferred while that switch is on, else to the given text.
        /// </summary>
        private void UpdateAvailabilityButtonUI(String buttonText)
        {
            var colorStrPrimaryDarkPurple = Resources.GetString(Resource.Color.primaryDarkPurple);
            var colorWhite = Resources.GetString(Resource.Color.white);
            Color transparentColor = Color.Transparent;

            if (buttonText.Equals(_unavailableButton.Text))
            {
                _allDaySwitch.Enabled = true;
                _unavailableButton.SetBackgroundResource(Resource.Drawable.middle_green_curvededges);
                _unavailableButton.SetTextColor(Color.ParseColor(colorWhite));
                _preferredLL.Visibility = ViewStates.Gone;
                // Invisible rather than Gone, so the details area keeps its space.
                _detailsLL.Visibility = ViewStates.Invisible;
                _emptyStatusTV.Visibility = ViewStates.Visible;
                _availableButton.SetBackgroundColor(transparentColor);
                _availableButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));

                _availability = buttonText;
            }
            else
            {
                if(_preferredSwitch.Checked)
                {
                    _availability = Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus.Preferred.ToString();
                }
                else
                {
                    _availability = buttonText;
                }

                _allDaySwitch.Enabled = true;
                _availableButton.SetBackgroundResource(Resource.Drawable.left_green_curvededges);
                _availableButton.SetTextColor(Color.ParseColor(colorWhite));
                _preferredLL.Visibility = ViewStates.Visible;
                _detailsLL.Visibility = ViewStates.Visible;
                _emptyStatusTV.Visibility = ViewStates.Gone;
                _unavailableButton.SetBackgroundColor(transparentColor);
                _unavailableButton.SetTextColor(Color.ParseColor(colorStrPrimaryDarkPurple));
            }
        }

        //
        // Set Fonts
        //
        private void SetupFonts()
        {
            // The header and the address field use the regular Cera face; the other labels and
            // buttons use the medium face.
            _headertext.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _cancelButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _effectiveDateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dateTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _sundayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _mondayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _tuesdayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _wednesdayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _thursTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _fridayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _satTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _sundayAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _mondayAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _tuesdayAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _wednesdayAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _thursAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _fridayAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _satAdd.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _availableButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _unavailableButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _preferredTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _fiveMilesButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _tenMilesButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _twenyMilesButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _fifthyMilesButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _hundredMilesButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _anyMilesButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dayAvailabilityTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _allDayTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _startTimeValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _endTimeValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _yourLocationTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _acceptableMilesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _milesTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _startEndTimeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _autoCompleteTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _emptyStatusTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        //
        // Change to Layout for day
        //
        private void ChangeLayouts(String day)
        {
            ClearAvailabilityDetailsFields();
            _day = day;
            _dayAvailabilityTV.Text = "Your " + _day + " Availability";

            _daysScrollView.Visibility = ViewStates.Gone;
            _availabilityDayDetailsScrollView.Visibility = ViewStates.Visible;

        }

        //
        // Setup DateTime & Time Pickers
        //
        public void ShowDateTimePicker(TextView textView, String dateOrTime)
        {
            DateTime dateTimeFromTextView = Convert.ToDateTime(textView.Text);
            var dialog = new Dialog(this, Resource.Style.DialogCustomTheme);
            var dialogLayout = LayoutInflater.Inflate(Resource.Layout.shared_viewSwitching_dialog, null);
            var dialogViewSwitcher = (ViewSwitcher)dialogLayout.FindViewById(Resource.Id.masterTimePickerViewSwitcher);

            View customTitleBar = LayoutInflater.Inflate(Resource.Layout.shared_datePicker_layout, null);
            DatePicker datePicker = (DatePicker)customTitleBar.FindViewById(Resource.Id.datePicker);

            View customTitleBar2 = LayoutInflater.Inflate(Resource.Layout.shared_timePickerOnly, null);
            TimePicker timePicker = (TimePicker)customTitleBar2.FindViewById(Resource.Id.timePicker);

            if (dateOrTime.Contains("time"))
            {
                // A 12- or 24-hour clock, following the stored hour-format setting.
                timePicker.SetIs24HourView((Java.Lang.Boolean)(Java.Lang.Object)TimeTools.GetIS24Hour(Helper.RetrieveSettings(this, Mobile.Shared.Constants.SettingHourFormat)));
                timePicker.CurrentHour = (Java.Lang.Integer)(Java.Lang.Object)dateTimeFromTextView.Hour;
                timePicker.CurrentMinute = (Java.Lang.Integer)(Java.Lang.Object)dateTimeFromTextView.Minute;
            }
            else if (dateOrTime.Equals("date"))
            {
                dialogViewSwitcher.ShowPrevious();

                // DatePicker months are zero-based, so month 3 goes in as 2; the submit adds the 1
                // back.
                datePicker.UpdateDate(dateTimeFromTextView.Year, dateTimeFromTextView.Month - 1, dateTimeFromTextView.Day);
            }

            Button switchTimeCancelButton = dialogLayout.FindViewById<Button>(Resource.Id.switchTimeCancelButton);
            Button switchTimeDoneButton = dialogLayout.FindViewById<Button>(Resource.Id.switchTimeDoneButton);
            // The switch buttons are hidden; only the current cancel and submit buttons act.
            switchTimeDoneButton.Visibility = ViewStates.Invisible;
            switchTimeCancelButton.Visibility = ViewStates.Invisible;

            Button currentCancelButton = dialogLayout.FindViewById<Button>(Resource.Id.currentCancelButton);
            Button currentSubmitButton = dialogLayout.FindViewById<Button>(Resource.Id.currentSubmitButton);

            currentCancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            currentSubmitButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);


            currentCancelButton.Click += (a, b) => { Helper.Debounce(() => { UITools.SafelyDismissDialog(this, dialog); }, 350); };                    

            currentSubmitButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {

                    if (dateOrTime.Contains("time"))
                    {
                        // Joins the date picker's date with the picked hour and minute. The bounds
                        // come from Convert.ToDateTime on time-only text, which gives today's
                        // date, so both sides share a date while the picker shows today; e.g. an
                        // end of 8:30 AM against a start of 9:00 AM is refused.
                        DateTime selectedDateTime = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth, (int)timePicker.CurrentHour, (int)timePicker.CurrentMinute, 0);
                        String hourSetting = Helper.RetrieveSettings(this, Mobile.Shared.Constants.SettingHourFormat);
                        string selectedTimeStr = TimeTools.GetTimeFormat(selectedDateTime, hourSetting);

                        DateTime startTime = Convert.ToDateTime(_startTimeValueTV.Text);
                        DateTime endTime = Convert.ToDateTime(_endTimeValueTV.Text);

                        // Equal start and end pass; a refusal returns before the dismiss below, so
                        // the dialog stays open for another pick.
                        if (dateOrTime.Equals("end time") && selectedDateTime < startTime)
                        {
                            Helper.Failed(this, "Please enter a valid time frame.");
                            return;
                        }
                        else if (dateOrTime.Equals("start time") && endTime < selectedDateTime)
                        {
                            Helper.Failed(this, "Please enter a valid time frame.");
                            return;
                        }
                        else
                        {
                            textView.Text = selectedTimeStr;
                        }

                    }
                    else
                    {
                        // Short date text, the same form the effective date label uses and the
                        // saves parse back.
                        String value = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth).ToShortDateString();

                        // Past dates are refused; today is allowed.
                        if (Convert.ToDateTime(value).Date < DateTime.Now.Date)
                        {
                            Helper.Failed(this, "Please enter a current or future date.");
                            return;
                        }
                        else if (_swaggerAvailabilities != null && Convert.ToDateTime(value).Date >= DateTime.Now.Date)
                        {
                            foreach (ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailability item in _swaggerAvailabilities)
                            {
                                if (item.StartDate.Date == Convert.ToDateTime(value).Date)
                                {
                                    CustomMessageBox messagebox = null;

                                    messagebox = new CustomMessageBox(this, "Error",
                                        "Please enter a new effective date or use the edit function to make changes to the existing targeted effective date", CustomMessageBox.MessageType.Error, false, true, false, null, "OK", true,
                                        null, () => { messagebox.Close(); }, null, false);
                                    messagebox.Show();

                                    return;

                                }
                            }
                            // No clash was found, so the date is written.
                            textView.Text = value;
                        }
                        else
                        {

                            textView.Text = value;
                        }

                    }

                    // Reached only when the value was accepted; every refusal returns first and
                    // keeps the dialog open.
                    UITools.SafelyDismissDialog(this, dialog);

                }, 350);
            };

            // The date page goes in at index 0 and the time page at index 1.
            dialogViewSwitcher.AddView(customTitleBar, 0);
            dialogViewSwitcher.AddView(customTitleBar2, 1);
            dialogViewSwitcher.ShowNext();

            dialog.RequestWindowFeature(1);
            dialog.SetContentView(dialogLayout);
            dialog.Window.DecorView.Top = 100;

            dialog.Show();

        }
    }
}
