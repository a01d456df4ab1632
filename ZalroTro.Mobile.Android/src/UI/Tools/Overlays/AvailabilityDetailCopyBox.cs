/*
 * Shows one availability entry (status, time range, location and travel radius) in a dialog and
 * lets the user pick weekdays to copy it to. Tapping a day box goes through Helper.Debounce into
 * UpdateWeekDayButtonUI and UpdateBoxColor. Those toggle the box's colors and add or remove that
 * DayOfWeek name in _daysSelected. Copy then builds one new detail per selected day, appends it to
 * the caller's list, passes it to the callback and closes. The constructor only builds the dialog,
 * so the caller must call Show to display it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.UI.Tools.Overlays
{
    using EmployeeScheduleAvailabilityDetail = ZalroTro.Mobile.Shared.SwagProxy.EmployeeScheduleAvailabilityDetail;
    using WorkStatus = ZalroTro.Mobile.Shared.Enums.SchedulePreferredAvailabilityStatus;
    public class AvailabilityDetailCopyBox
    {
        private Dialog _dialog;
        private Activity _context;
        private TextView _sundayBoxTV;
        private TextView _mondayBoxTV;
        private TextView _tuesdayBoxTV;
        private TextView _wednesdayBoxTV;
        private TextView _thursdayBoxTV;
        private TextView _fridayBoxTV;
        private TextView _saturdayBoxTV;
        
        private EmployeeScheduleAvailabilityDetail _availabilityDetail;
        private List<EmployeeScheduleAvailabilityDetail> _listAvailability;
        /// <summary>
        /// Holds DayOfWeek names such as "Monday" for boxes currently toggled on, in tap order.
        /// Copy parses each entry back with Enum.Parse, so entries must be exact DayOfWeek names.
        /// </summary>
        private List<String> _daysSelected;
        private Action<EmployeeScheduleAvailabilityDetail> _action;
        /// <summary>
        /// Copy sets this to true and Cancel sets it to false, each before closing. If the dialog
        /// is dismissed any other way it keeps its last value, false on a new instance.
        /// </summary>
        public bool _isCopy;

        /// <summary>
        /// The list is the caller's own instance and Copy appends to it in place. The action may be
        /// null, since it is invoked with ?. . CreatePopup runs here so the dialog and all handlers
        /// exist before Show is called.
        /// </summary>
        public AvailabilityDetailCopyBox(Activity context, EmployeeScheduleAvailabilityDetail availabilityDetail, List<EmployeeScheduleAvailabilityDetail> listAvailability, Action<EmployeeScheduleAvailabilityDetail> action)
        {
            _context = context;
            _availabilityDetail = availabilityDetail;
            _listAvailability = listAvailability;
            _action = action;
            _daysSelected = new List<string>();
            CreatePopup();
        }

        private void CreatePopup()
        {
            _dialog = new Dialog(_context, Resource.Style.AlertDialog);
            View view = _context.LayoutInflater.Inflate(Resource.Layout.AvailabilityDetailCopyDialog, null);

            _sundayBoxTV = view.FindViewById<TextView>(Resource.Id.sundayBoxTextview);
            _mondayBoxTV = view.FindViewById<TextView>(Resource.Id.mondayBoxTextview);
            _tuesdayBoxTV = view.FindViewById<TextView>(Resource.Id.tuesdayBoxTextview);
            _wednesdayBoxTV = view.FindViewById<TextView>(Resource.Id.wednesdayBoxTextview);
            _thursdayBoxTV = view.FindViewById<TextView>(Resource.Id.thursdayBoxTextview);
            _fridayBoxTV = view.FindViewById<TextView>(Resource.Id.fridayBoxTextview);
            _saturdayBoxTV = view.FindViewById<TextView>(Resource.Id.saturdayBoxTextview);
            Button btnCancel = view.FindViewById<Button>(Resource.Id.btnCancel);
            Button btnCopy = view.FindViewById<Button>(Resource.Id.btnCopy);
            ImageButton locationIconIV = view.FindViewById<ImageButton>(Resource.Id.locationIconIV);
            ImageButton upArrowIconIV = view.FindViewById<ImageButton>(Resource.Id.upArrowIconIV);
            ImageButton clockIconIV = view.FindViewById<ImageButton>(Resource.Id.clockIconIV);
            TextView lblWorkStatus = view.FindViewById<TextView>(Resource.Id.lblWorkStatus);
            TextView lblTimeValue = view.FindViewById<TextView>(Resource.Id.lblTimeValue);
            LinearLayout locationLayoutLL = view.FindViewById<LinearLayout>(Resource.Id.mapClickableLayout);
            TextView lblAddress = view.FindViewById<TextView>(Resource.Id.lblAddress);
            TextView lblTravelDistance = view.FindViewById<TextView>(Resource.Id.lblTravelDistance);

            _sundayBoxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _mondayBoxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _tuesdayBoxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _wednesdayBoxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _thursdayBoxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _fridayBoxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _saturdayBoxTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnCancel.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            btnCopy.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblWorkStatus.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblTimeValue.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblAddress.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            lblTravelDistance.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);


            // The three icons are always hidden. The status label is made visible only for
            // Available, and otherwise keeps whatever visibility the layout gives it.
            locationIconIV.Visibility = ViewStates.Gone;
            upArrowIconIV.Visibility = ViewStates.Gone;
            clockIconIV.Visibility = ViewStates.Gone;
            if (_availabilityDetail.WorkStatus == (int)WorkStatus.Available)
            {
                lblWorkStatus.Visibility = ViewStates.Visible;
            }

            // Each value's Ticks becomes a DateTime, and only its time of day is formatted. For
            // example, 13:05 gives "1:05 PM", and the whole label reads like "9:00 AM - 1:05 PM".
            // ToUpper forces the AM/PM marker to upper case.
            lblTimeValue.Text = new DateTime(_availabilityDetail.StartTime.Ticks).ToString("h:mm tt").ToUpper() + " - " + new DateTime(_availabilityDetail.EndTime.Ticks).ToString("h:mm tt").ToUpper();
            // Only Unavailable gets the unavailable color. Every other status, Available included,
            // uses the if-necessary color. The colors are stored as string resources and parsed
            // here.
            if (_availabilityDetail.WorkStatus == (int)WorkStatus.Unavailable)
            {
                lblTimeValue.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.unavailableColor)));
            }
            else
            {
                lblTimeValue.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.availabilityIfNecessaryColor)));
            }

            // The location row is shown only for a non-empty location. Otherwise its layout
            // default applies.
            if (!string.IsNullOrEmpty(_availabilityDetail.Location))
            {
                locationLayoutLL.Visibility = ViewStates.Visible;
                lblAddress.Text = _availabilityDetail.Location;
            }

            // A radius of 15 is displayed as "Max 15 mi.".
            lblTravelDistance.Text = "Max " + _availabilityDetail.TravelRadius.ToString() + " mi.";
            btnCancel.Click += (a, b) =>
            {
                _isCopy = false;
                Close();
            };

            // If no day is selected, no entries are created, but _isCopy still becomes true and
            // the dialog closes. Each copy gets ID 0 instead of the source's ID, and keeps the
            // source's parent ID, status, times, location, coordinates and radius.
            btnCopy.Click += (a, b) =>
            {
                _isCopy = true;

                foreach (var item in _daysSelected)
                {
                    EmployeeScheduleAvailabilityDetail availability = new EmployeeScheduleAvailabilityDetail();
                    availability.EmployeeScheduleAvailabilityDetailID = 0;
                    availability.EmployeeScheduleAvailabilityID = _availabilityDetail.EmployeeScheduleAvailabilityID;
                    availability.WorkStatus = _availabilityDetail.WorkStatus;
                    availability.StartTime = _availabilityDetail.StartTime;
                    availability.EndTime = _availabilityDetail.EndTime;
                    availability.Location = _availabilityDetail.Location;
                    availability.GpsCoordinates = _availabilityDetail.GpsCoordinates;
                    availability.TravelRadius = _availabilityDetail.TravelRadius;
                    // The stored day name maps back to its enum number, for example "Wednesday"
                    // becomes 3, which is stored as WeekDay.
                    availability.WeekDay = (int)Enum.Parse(typeof(DayOfWeek), item);
                    _listAvailability.Add(availability);
                    _action?.Invoke(availability);

                }
                Close();
            };

            // Each box passes its own displayed text. UpdateWeekDayButtonUI matches that text
            // against lower-case three-letter abbreviations, so the layout text must be "Sun"
            // through "Sat" in some letter case.
            _sundayBoxTV.Click += (a, b) =>
            {
                Helper.Debounce(() => UpdateWeekDayButtonUI(_sundayBoxTV.Text), 350);
            };

            _mondayBoxTV.Click += (a, b) =>
            {
                Helper.Debounce(() => UpdateWeekDayButtonUI(_mondayBoxTV.Text), 350);
            };

            _tuesdayBoxTV.Click += (a, b) =>
            {
                Helper.Debounce(() => UpdateWeekDayButtonUI(_tuesdayBoxTV.Text), 350);
            };

            _wednesdayBoxTV.Click += (a, b) =>
            {
                Helper.Debounce(() => UpdateWeekDayButtonUI(_wednesdayBoxTV.Text), 350);
            };

            _thursdayBoxTV.Click += (a, b) =>
            {
                Helper.Debounce(() => UpdateWeekDayButtonUI(_thursdayBoxTV.Text), 350);
            };

            _fridayBoxTV.Click += (a, b) =>
            {
                Helper.Debounce(() => UpdateWeekDayButtonUI(_fridayBoxTV.Text), 350);
            };

            _saturdayBoxTV.Click += (a, b) =>
            {
                Helper.Debounce(() => UpdateWeekDayButtonUI(_saturdayBoxTV.Text), 350);
            };

            _dialog.SetContentView(view);

            // setting dialog top
            _dialog.Window.DecorView.Top = 100;
        }

        /// <summary>
        /// The text is lower-cased and mapped to its box and its DayOfWeek name. For example, "Tue"
        /// becomes "tue", which selects the Tuesday box and "Tuesday". Text matching none of the
        /// seven abbreviations changes nothing.
        /// </summary>
        private void UpdateWeekDayButtonUI(string text)
        {
            switch (text.ToLower())
            {
                case "sun":
                    UpdateBoxColor(_sundayBoxTV, Enum.GetName(typeof(DayOfWeek), DayOfWeek.Sunday));
                    break;
                case "mon":
                    UpdateBoxColor(_mondayBoxTV, Enum.GetName(typeof(DayOfWeek), DayOfWeek.Monday));
                    break;
                case "tue":
                    UpdateBoxColor(_tuesdayBoxTV, Enum.GetName(typeof(DayOfWeek), DayOfWeek.Tuesday));
                    break;
                case "wed":
                    UpdateBoxColor(_wednesdayBoxTV, Enum.GetName(typeof(DayOfWeek), DayOfWeek.Wednesday));
                    break;
                case "thu":
                    UpdateBoxColor(_thursdayBoxTV, Enum.GetName(typeof(DayOfWeek), DayOfWeek.Thursday));
                    break;
                case "fri":
                    UpdateBoxColor(_fridayBoxTV, Enum.GetName(typeof(DayOfWeek), DayOfWeek.Friday));
                    break;
                case "sat":
                    UpdateBoxColor(_saturdayBoxTV, Enum.GetName(typeof(DayOfWeek), DayOfWeek.Saturday));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The box's current text color is the only selection state. Light blue means unselected,
        /// so the tap selects the day with a blue border, primary text and an Add. Any other color
        /// unselects it, restoring the grey border and light blue text, and calls Remove, which
        /// does nothing if the day is absent. The layout's starting text color therefore decides
        /// how the first tap behaves.
        /// </summary>
        private void UpdateBoxColor(TextView textview, string day)
        {
            if (textview.CurrentTextColor == _context.Resources.GetColor(Resource.Color.lightBlue))
            {
                textview.SetBackgroundResource(Resource.Drawable.blueborder);
                textview.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.primaryColorFC)));
                _daysSelected.Add(day);
            }
            else
            {
                textview.SetBackgroundResource(Resource.Drawable.greyborder);
                textview.SetTextColor(Color.ParseColor(_context.Resources.GetString(Resource.Color.lightBlue)));
                _daysSelected.Remove(day);
            }
        }

        /// <summary>
        /// Both buttons close through this method.
        /// </summary>
        public virtual void Close()
        {
            UITools.SafelyDismissDialog(_context, _dialog);
        }

        /// <summary>
        /// Nothing happens if the activity is finishing. The window size is set after Show: the
        /// width is the screen width in pixels less 20 dp converted to pixels, and the height wraps
        /// the content.
        /// </summary>
        public void Show()
        {
            if (!_context.IsFinishing)
            {
                _dialog.Show();
                var window = _dialog.Window;
                DisplayMetrics displayMatrix = new DisplayMetrics();

                Display display = _context.WindowManager.DefaultDisplay;
                display.GetMetrics(displayMatrix);
                int width = displayMatrix.WidthPixels - Helper.ConvertDpToPixel(_context, 20);
                window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            }
        }
    }
}
