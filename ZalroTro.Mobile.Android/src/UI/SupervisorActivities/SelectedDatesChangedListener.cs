/*
 * Turns a calendar's selection changes into date-only values and enables or dims a continue
 * button. When the selection is non-empty, the fromClass string picks either
 * TimeOffStep2and3Activity or SvCopyScheduleActivity, that activity's static date list is
 * replaced, and the list is filled from each selected millisecond timestamp. When the selection is
 * empty, only the optional button is disabled. The time-off path reads
 * TimeOffStep2and3Activity._continueButton directly, so that static field must hold a button.
 */
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Activities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static Com.Telerik.Widget.Calendar.RadCalendarView;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
    public class SelectedDatesChangedListener : Java.Lang.Object, IOnSelectedDatesChangedListener
    {
        string fromClass;
        Button continueButton;
        public SelectedDatesChangedListener(Button continueButton = null, string fromClass = null)
        {
            this.continueButton = continueButton;
            this.fromClass = fromClass;
        }

        public void OnSelectedDatesChanged(SelectionContext selection)
        {
            if (selection.NewSelection().Count > 0)
            {
                if (fromClass == "TimeOffStep2and3Activity")
                {
                    TimeOffStep2and3Activity._continueButton.Alpha = 1f;
                    TimeOffStep2and3Activity._continueButton.Enabled = true;
                    // The list is rebuilt on every change, so it holds exactly the new selection
                    // rather than accumulating.
                    TimeOffStep2and3Activity._selectedDates = new List<DateTimeOffset>();
                }
                else
                {
                    SvCopyScheduleActivity.SelectedDates = new List<DateTimeOffset>();
                }

                if (continueButton != null)
                {
                    continueButton.Enabled = true;
                    continueButton.Alpha = 1f;
                }

                Java.Util.Calendar newDate = Java.Util.Calendar.Instance;
                foreach (var item in selection.NewSelection())
                {
                    var itemNo = (long)item;
                    newDate.TimeInMillis = itemNo;
                    // Java calendar months are zero-based, so January's 0 becomes 1; the time of
                    // day is dropped.
                    var selectedDate = new DateTime(newDate.Get(Java.Util.CalendarField.Year), newDate.Get(Java.Util.CalendarField.Month) + 1, newDate.Get(Java.Util.CalendarField.Date));
                    if (fromClass == "TimeOffStep2and3Activity")
                    {
                        TimeOffStep2and3Activity._selectedDates.Add(selectedDate.Date);
                        continue;
                    }
                    // While the flag equals "weekCell", copy-schedule dates are not added.
                    if (SvCopyScheduleActivity.weekCellSelection != "weekCell")
                    {
                        // Skips dates already in the list, so the list holds no duplicates.
                        if (!SvCopyScheduleActivity.SelectedDates.Contains(selectedDate))
                            SvCopyScheduleActivity.SelectedDates.Add(selectedDate);
                    }
                }
                // Clearing the flag limits a "weekCell" value to this one change.
                SvCopyScheduleActivity.weekCellSelection = "";
            }
            else
            {
                if (continueButton != null)
                {
                    continueButton.Enabled = false;
                    continueButton.Alpha = .2f;
                }
            }
        }

    }
}
