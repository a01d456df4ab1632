/*
 * Backs a list of time-off dates where each row either takes a typed number of hours or a start
 * and end time picked from a dialog. It keeps a running total in a text view owned by
 * TimeOffStep2and3Activity. Rows are bound through the Telerik list adapter, and each holder is
 * stored by position in the static views dictionary and in viewsCopy, with its events wired once.
 * Every typed edit, switch toggle or picked time calls UpdateHours, which walks all stored holders
 * and rewrites the total. TimeOffStep5Adapter also reads the static views dictionary, so the hours
 * rows must be bound before that summary list is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;

namespace ZalroTro.Mobile.Android.UI.Views.DataAdapters
{
    /// <summary>
    /// Swipe-enabled list adapter whose positions index straight into timeOffDates.
    /// </summary>
    public class TimeOffHoursAdapter : Com.Telerik.Widget.List.ListViewAdapter
    {
        Activity context;
        List<DateTimeOffset> timeOffDates;
        /// <summary>
        /// Static so TimeOffStep5Adapter can read each row's controls by position. It is replaced
        /// on every construction, so a new adapter drops the holders of the previous one.
        /// </summary>
        public static Dictionary<int, TimeOffHoursAdapterViewHolder> views;
        /// <summary>
        /// Gets the same insertions and removals as views, and UpdateHours walks this copy.
        /// </summary>
        public Dictionary<int, TimeOffHoursAdapterViewHolder> viewsCopy;
        AppCompatImageView deleteIcon;
        /// <summary>
        /// After UpdateHours this holds minutes while the hour format is Minutes, and decimal hours
        /// otherwise. The constructor seeds it in hours.
        /// </summary>
        decimal totalHours = 0;
        bool firstLoad = false;
        /// <summary>
        /// The last start and end times chosen in the picker, shared by all rows. The next picker
        /// for any row opens on them, and both default to midnight.
        /// </summary>
        DateTime StartTime = new DateTime();
        DateTime EndTime = new DateTime();
        /// <summary>
        /// UpdateHours clears this just before it writes a row's text itself, so the
        /// AfterTextChanged that the write raises does not start another pass. It is set again when
        /// the pass ends.
        /// </summary>
        bool triggerEvent = true;
        private Action<int> TimeOffListView_BackViewClicked;

        public TimeOffHoursAdapter(Activity context, List<DateTimeOffset> timeOffDates, Action<int> TimeOffListView_BackViewClicked) : base(timeOffDates)
        {
            this.context = context;
            this.timeOffDates = timeOffDates;
            this.TimeOffListView_BackViewClicked = TimeOffListView_BackViewClicked;

            // Each date starts as a full 8-hour day: 3 dates give 24, shown as "24.00 Hours" in
            // decimal format. The activity's static _totalHoursTV must exist before the adapter is
            // created.
            totalHours = 8 * timeOffDates.Count;
            firstLoad = true;
            views = new Dictionary<int, TimeOffHoursAdapterViewHolder>();
            viewsCopy = new Dictionary<int, TimeOffHoursAdapterViewHolder>();
            TimeOffStep2and3Activity._totalHoursTV.Text = TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes ? TimeTools.GetHoursAndMinutesFromDecimalHours(totalHours) + " Hours" : Math.Round(totalHours, 2).ToString("N2") + " Hours";
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Items are identified by position, and the date itself is read from timeOffDates when
            // binding.
            return (Java.Lang.Object)position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override global::Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup p0, int p1)
        {
                // Inflated with no parent, so the layout's root layout parameters are not resolved
                // against a parent.
                View view = context.LayoutInflater.Inflate(Resource.Layout.TimeOffHoursItem, null);
                TimeOffHoursAdapterViewHolder row = new TimeOffHoursAdapterViewHolder(view);
            return row;
        }

        public override void OnBindListViewHolder(Com.Telerik.Widget.List.ListViewHolder viewHolder, int position)
        {
            try
            {
                TimeOffHoursAdapterViewHolder holder = viewHolder as TimeOffHoursAdapterViewHolder;

                DateTimeOffset value = timeOffDates.ElementAt(position);

                // Only a position not seen before gets default hours, switch drawables and setup.
                // A stored position keeps the text and switch state in its holder, and only the
                // date labels below are refreshed.
                if (!views.ContainsKey(position))
                {
                    // This default matches the 8-hour seed of totalHours, in the digit form the
                    // hour format expects.
                    holder.HoursValueTV.Text = TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes ? "8:00" : "8.00";

                    int sdkVersion = (int)Build.VERSION.SdkInt;

                    // KitKat is API 19, so the ios_switch drawables apply from API 20 up.
                    if (sdkVersion > (int)BuildVersionCodes.Kitkat)
                    {
                        holder.HoursSwitch.ThumbDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ios_switch_thumb);
                        holder.HoursSwitch.TrackDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.ios_switch_track);
                    }
                    else
                    {
                        holder.HoursSwitch.ThumbDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.switch_thumb);
                        holder.HoursSwitch.TrackDrawable = ContextCompat.GetDrawable(context, Resource.Drawable.switch_track);
                    }


                    // A recycled holder leaves the position it showed before, so each holder is
                    // stored and counted once, and its events are wired only the first time.
                    bool wired = views.ContainsValue(holder);
                    foreach (var stale in views.Where(v => v.Value == holder).Select(v => v.Key).ToList())
                    {
                        views.Remove(stale);
                        viewsCopy.Remove(stale);
                    }
                    views[position] = holder;
                    viewsCopy[position] = holder;
                    if (!wired)
                        SetupActions(holder);
                    SetupFonts(holder);
                }

                DisplayMetrics metrics = context.Resources.DisplayMetrics;
                // Screen width in dp picks the month style: above 370 dp gives "August 6",
                // otherwise "Aug. 6".
                int dps = Helper.ConvertPixelsToDp(context, metrics.WidthPixels);

                string month = dps > 370 ? value.Date.ToString("MMMM") : value.Date.ToString("MMM."); ;
                holder.MonthTV.Text = month + " " + value.Day.ToString(); //"August 6"
                holder.DayOfWeekTV.Text = value.Date.ToString("ddd"); //Sat

                if (dps > 370)
                {
                    // On wider screens the date column gets at least 120 dp.
                    holder.DayMonthLL.SetMinimumWidth(Helper.ConvertDpToPixel(context, 120));
                }

            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(TimeOffHoursAdapter) + ".OnCreateViewHolder", ex);
            }
        }

        public override void OnBindSwipeContentHolder(Com.Telerik.Widget.List.ListViewHolder holder, int position)
        {
            // The row root's second child is the swipe content. Its children are replaced by a
            // single delete icon on every bind, so icons do not pile up.
            var root = (RelativeLayout)holder.ItemView;
            var content = (LinearLayout)((ViewGroup)root).GetChildAt(1);

            var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.Center,
                RightMargin = Helper.ConvertDpToPixel(context, 15)
            };

            var deleteImageView = new ImageView(root.Context)
            {
                LayoutParameters = layoutParams
            };

            deleteImageView.SetImageResource(Resource.Drawable.timeoff_icon);
            // The position is captured at bind time, and taps are debounced by 350 ms before the
            // callback receives it.
            deleteImageView.Click += (s, e) =>
            {
                Helper.Debounce(() =>
                {
                        TimeOffListView_BackViewClicked.Invoke(position);
                }, 350);
            };
            content.RemoveAllViews();
            content.AddView(deleteImageView);
        }

        private void SetupFonts(TimeOffHoursAdapterViewHolder holder)
        {
            holder.MonthTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.DayOfWeekTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.HoursValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.HrsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);

            holder.StartTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.StartTimeValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.EndTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            holder.EndTimeValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Runs once per holder. In minutes format the field accepts only digits, and the colon is
        /// inserted by code. In decimal format it accepts digits, a point and a minus sign.
        /// </summary>
        private void SetupActions(TimeOffHoursAdapterViewHolder holder)
        {
            if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes)
            {
                holder.HoursValueTV.InputType = InputTypes.ClassNumber;
                holder.HoursValueTV.KeyListener = DigitsKeyListener.GetInstance("0123456789");
            }
            else
            {
                holder.HoursValueTV.InputType = InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
                holder.HoursValueTV.KeyListener = DigitsKeyListener.GetInstance("0123456789.-");
            }

            holder.HoursSwitch.Click += (object sender, EventArgs e) =>
            {
                // SwitchCompat has already flipped Checked when Click runs, so Checked is the new
                // state. On shows the typed-hours field, and off shows the start and end pickers.
                holder.HoursSwitch.Selected = !holder.HoursSwitch.Selected;
                if (holder.HoursSwitch.Checked)
                {
                    holder.StartTimeRL.Visibility = ViewStates.Invisible;
                    holder.EndTimeRL.Visibility = ViewStates.Invisible;
                    holder.HoursRL.Visibility = ViewStates.Visible;
                }
                else
                {
                    holder.StartTimeRL.Visibility = ViewStates.Visible;
                    holder.EndTimeRL.Visibility = ViewStates.Visible;
                    holder.HoursRL.Visibility = ViewStates.Invisible;
                }

                UpdateHours();
            };

            holder.StartTimeRL.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    ShowTimePicker(holder.StartTimeValueTV, "StartTime");
                }, 350);
            };

            holder.EndTimeRL.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    ShowTimePicker(holder.EndTimeValueTV, "EndTime");
                }, 350);
            };

            // Taps on the value text are routed to the enclosing layout, so both open the same
            // debounced picker.
            holder.StartTimeValueTV.Click += (object sender, EventArgs e) =>
            {
                holder.StartTimeRL.PerformClick();
            };

            holder.EndTimeValueTV.Click += (object sender, EventArgs e) =>
            {
                holder.EndTimeRL.PerformClick();
            };

            // Removing before adding keeps one subscription of each handler if setup runs again on
            // the same holder.
            holder.EndTimeValueTV.AfterTextChanged -= EndDate_TextChangeEvent;
            holder.EndTimeValueTV.AfterTextChanged += EndDate_TextChangeEvent;

            holder.StartTimeValueTV.AfterTextChanged -= StartDate_TextChangeEvent;
            holder.StartTimeValueTV.AfterTextChanged += StartDate_TextChangeEvent;

            holder.HoursValueTV.AfterTextChanged -= Hours_TextChangeEvent;
            holder.HoursValueTV.AfterTextChanged += Hours_TextChangeEvent;

            holder.HoursValueTV.FocusChange -= Hours_FocusChange;
            holder.HoursValueTV.FocusChange += Hours_FocusChange;


        }

        /// <summary>
        /// Runs on both gain and loss of focus. Only the second check below is limited to focus
        /// loss.
        /// </summary>
        private void Hours_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            EditText et = (EditText)sender;

            if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes && et.Text.Contains(":"))
            {
                string[] split = et.Text.Split(":");

                //Making sure that for example if time is entered as '1:' then the minutes are completed
                //example : 1:00
                if (String.IsNullOrEmpty(split[1]))
                {
                    et.Text = et.Text + "00";
                }
            }

            //Making sure that for example if time entered 88 and focus leaves then it will be shown as 88:00
            if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes && !e.HasFocus && !et.Text.Contains(":"))
            {
                et.Text = et.Text + ":00";
            }
        }

        private void Hours_TextChangeEvent(object sender, AfterTextChangedEventArgs e)
        {
            EditText et = (EditText)sender;
            if (triggerEvent)
            {
                UpdateHours();
            }

        }

        private void StartDate_TextChangeEvent(object sender, AfterTextChangedEventArgs e)
        {
            UpdateHours();
        }

        private void EndDate_TextChangeEvent(object sender, AfterTextChangedEventArgs e)
        {
            UpdateHours();
        }

        /// <summary>
        /// Rebuilds totalHours from zero over every stored holder and writes it to the activity's
        /// total view. Rows with the switch off add the start-to-end span, and rows with empty
        /// times add nothing. Rows with the switch on parse the typed value. If an exception occurs
        /// it is logged, and the total shown is whatever was summed before the failure.
        /// </summary>
        private void UpdateHours()
        {
            try
            {
                totalHours = 0;
                var vals = views.Values.ToList();

                for (int i = 0; i < viewsCopy.Values.Count; i++)
                {
                    var holder = viewsCopy.Values.ElementAt(i); //this is used because if you use views.Values.ElementAt(position), the value of the holder start time changes
                    string startTime = holder.StartTimeValueTV.Text;
                    string endTime = holder.EndTimeValueTV.Text;
                    var hoursTimeText = holder.HoursValueTV;
                    var hoursSwitch = holder.HoursSwitch;

                    if (!hoursSwitch.Checked)
                    {
                        if (!String.IsNullOrEmpty(startTime) && !String.IsNullOrEmpty(endTime))
                        {
                            var endDate = Convert.ToDateTime(endTime);
                            var starDate = Convert.ToDateTime(startTime);
                            if (endDate < starDate)
                            {
                                // An end before the start adds nothing for that row.
                                totalHours = totalHours + 0;
                            }
                            else
                            {
                                // Adds the span in minutes with format 0, otherwise in decimal hours. For
                                // example, 9:00 to 17:30 adds 510 or 8.5.
                                var difference = Convert.ToDateTime(endTime).Subtract(Convert.ToDateTime(startTime));
                                var differenceInMinutes = (int)(difference.TotalMinutes);
                                totalHours = totalHours + (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes ? differenceInMinutes : Math.Round(differenceInMinutes / 60m, 2));
                            }
                        }
                    }
                    else if (hoursSwitch.Checked)
                    {
                        if (!String.IsNullOrEmpty(hoursTimeText.Text))
                        {
                            // Added to fix: typing in just hour part and not the minutes, then the negative sign ("-") in hours clears the text
                            if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes)
                            {
                                EditText step5ET = views.Values.ElementAt(i).HoursValueTV;

                                // Once two digits are typed with no colon, a colon is appended:
                                // "12" becomes "12:" with the cursor at the end.
                                if (hoursTimeText.Text.Length == 2 && !hoursTimeText.Text.Contains(":"))
                                {
                                    hoursTimeText.Text += ":";
                                    hoursTimeText.SetSelection(hoursTimeText.Text.Length);
                                }



                                string[] split = hoursTimeText.Text.Split(":");
                                int minute = 0;

                                // Only a value with both parts counts, so "8:" or "8" adds nothing
                                // until minutes are typed.
                                if (split.Count() == 2 && !String.IsNullOrEmpty(split[1]))
                                {
                                    triggerEvent = false;

                                    // A minute part starting with 6 is refused at once, since any
                                    // second digit would reach 60 or more. Such values reset the
                                    // field to "0:00", selected, and add nothing.
                                    if (split[1].StartsWith("6") || Convert.ToInt32(split[1]) > 59)
                                    {
                                        step5ET.Text = "0:00";
                                        step5ET.SelectAll();

                                    }
                                    else
                                    {
                                        //calculating total minutes
                                        minute = Convert.ToInt32(split[0]) * 60 + Convert.ToInt32(split[1]);
                                        // For example, "2:30" adds 2 * 60 + 30 = 150 minutes.
                                        totalHours += minute;
                                        step5ET.Text = hoursTimeText.Text;
                                        hoursTimeText.SetSelection(hoursTimeText.Text.Length);
                                    }
                                }

                            }
                            else
                            {
                                decimal hoursResult = 0;
                                // These malformed starts reset the field to "0.00", selected. Text
                                // starting with "." or a lone "-" adds 0 and leaves the field as
                                // it is.
                                if (hoursTimeText.Text.StartsWith(".-") || hoursTimeText.Text.StartsWith("-.") || hoursTimeText.Text.StartsWith(".."))
                                {
                                    hoursTimeText.Text = "0.00";
                                    hoursTimeText.SelectAll();
                                }
                                else if (!hoursTimeText.Text.StartsWith(".") && hoursTimeText.Text != "-")
                                {
                                    // Rounded to two decimals, so "7.456" adds 7.46 and "-1"
                                    // subtracts 1.
                                    string hoursResultString = string.Format("{0:0.00}", Convert.ToDecimal(hoursTimeText.Text));
                                    hoursResult = Convert.ToDecimal(hoursResultString);
                                }
                                totalHours += hoursResult;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(TimeOffHoursAdapter) + ".UpdateHours", ex);
                Console.WriteLine(ex.ToString());
            }

            triggerEvent = true;
            // In minutes format the summed minutes are converted for display. Otherwise the
            // decimal sum is shown as is, so 16.5 gives "16.5 Hours".
            TimeOffStep2and3Activity._totalHoursTV.Text = TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes ? TimeTools.GetHoursFromMinutes(Convert.ToInt32(totalHours)) + " Hours" : totalHours.ToString() + " Hours";
            return;
        }

        /// <summary>
        /// Opens a dialog with a time picker for one row's start or end label. The string
        /// "StartTime" selects the start side, and any other value selects the end side.
        /// </summary>
        private void ShowTimePicker(TextView timeET, string endOrStartTime)
        {
            Dialog dialog = new Dialog(context);

            View layout = context.LayoutInflater.Inflate(Resource.Layout.PopupTimePicker, null);

            ViewSwitcher viewSwitcher = (ViewSwitcher)layout.FindViewById(Resource.Id.viewSwitcher);
            View newView = context.LayoutInflater.Inflate(Resource.Layout.TimePickerItem, null);
            TimePicker timePicker = (TimePicker)newView.FindViewById(Resource.Id.timePicker);

            // 24-hour mode follows the stored hour-format setting.
            timePicker.SetIs24HourView((Java.Lang.Boolean)TimeTools.GetIS24Hour(Helper.RetrieveSettings(context, Shared.Constants.SettingHourFormat)));
            // Preloads the picker with the last time chosen for that side in any row.
            if (endOrStartTime == "StartTime")
            {
                timePicker.CurrentHour = StartTime.Hour;
                timePicker.CurrentMinute = StartTime.Minute;
            }
            else
            {
                timePicker.CurrentHour = EndTime.Hour;
                timePicker.CurrentMinute = EndTime.Minute;
            }



            var okBtn = layout.FindViewById<Button>(Resource.Id.okBtn);
            var FakeBtn = layout.FindViewById<Button>(Resource.Id.FakeBtn);
            FakeBtn.Visibility = ViewStates.Gone;
            var cancelBtn = layout.FindViewById<Button>(Resource.Id.cancelBtn);
            var doneBtn = layout.FindViewById<Button>(Resource.Id.doneBtn);

            okBtn.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            cancelBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            doneBtn.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            doneBtn.Click += (object sender, EventArgs args) =>
            {
                Helper.Debounce(() =>
                {
                    string timeString;
                    if (endOrStartTime == "StartTime")
                    {
                        // The picked time is given today's date; only its hour and minute reach
                        // the label.
                        StartTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, (int)timePicker.CurrentHour, (int)timePicker.CurrentMinute, 0, 0);
                        timeString = TimeTools.GetTimeFormat(StartTime, Helper.RetrieveSettings(context, Shared.Constants.SettingHourFormat));
                    }
                    else
                    {
                        EndTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, (int)timePicker.CurrentHour, (int)timePicker.CurrentMinute, 0, 0);
                        timeString = TimeTools.GetTimeFormat(EndTime, Helper.RetrieveSettings(context, Shared.Constants.SettingHourFormat));
                    }

                    // Setting the text raises AfterTextChanged on the row, which calls
                    // UpdateHours.
                    timeET.Text = timeString;
                    UITools.SafelyDismissDialog(context, dialog);

                }, 350);
            };

            cancelBtn.Click += (object sender, EventArgs args) =>
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(context, dialog);
                }, 350);
            };

            // The picker view goes in at index 0 of the switcher before the layout becomes the
            // dialog content.
            viewSwitcher.AddView(newView, 0);
            dialog.SetContentView(layout);
            dialog.Show();
        }

        /// <summary>
        /// Looks up every control of a TimeOffHoursItem row once, when the holder is created.
        /// </summary>
        public class TimeOffHoursAdapterViewHolder : Com.Telerik.Widget.List.ListViewHolder
        {
            public TextView MonthTV { get; set; }
            public TextView DayOfWeekTV { get; set; }
            public TextView HrsTV { get; set; }
            public TextView StartTV { get; set; }
            public TextView EndTV { get; set; }
            public TextView StartTimeValueTV { get; set; }
            public TextView EndTimeValueTV { get; set; }
            public EditText HoursValueTV { get; set; }
            public RelativeLayout EndTimeRL { get; set; }
            public RelativeLayout StartTimeRL { get; set; }
            public RelativeLayout HoursRL { get; set; }
            public SwitchCompat HoursSwitch { get; set; }
            public LinearLayout DayMonthLL { get; set; }

            public TimeOffHoursAdapterViewHolder(View view) : base(view)
            {
                this.MonthTV = view.FindViewById<TextView>(Resource.Id.monthTV);
                this.DayOfWeekTV = view.FindViewById<TextView>(Resource.Id.dayOfWeekTV);
                this.HrsTV = view.FindViewById<TextView>(Resource.Id.hoursTV);
                this.HoursValueTV = view.FindViewById<EditText>(Resource.Id.hoursValueET);
                this.StartTV = view.FindViewById<TextView>(Resource.Id.startTV);
                this.StartTimeValueTV = view.FindViewById<TextView>(Resource.Id.startTimeValueET);
                this.EndTV = view.FindViewById<TextView>(Resource.Id.endTV);
                this.EndTimeValueTV = view.FindViewById<TextView>(Resource.Id.endTimeValueET);
                this.EndTimeRL = view.FindViewById<RelativeLayout>(Resource.Id.endTimeRl);
                this.StartTimeRL = view.FindViewById<RelativeLayout>(Resource.Id.startTimeRL);
                this.HoursRL = view.FindViewById<RelativeLayout>(Resource.Id.hoursRL);
                this.HoursSwitch = view.FindViewById<SwitchCompat>(Resource.Id.hoursSwitch);
                this.DayMonthLL = view.FindViewById<LinearLayout>(Resource.Id.dayMonthLL);
            }
        }

    }
}
