/*
 * Formatting helpers for worked hours and clock times; dates and times always use the en-US
 * culture rather than the device locale.
 */
using System;
using System.Globalization;

namespace ZalroTro.Mobile.Android
{
    public static class TimeTools
    {
        /// <summary>
        /// A missing or empty setting means Minutes; a non-numeric stored value makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public static int GetHourFormat()
        {
            var minFormat = Helper.RetrieveSettings(Constants.SettingMinutesFormat);
            if (string.IsNullOrEmpty(minFormat))
                return (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes;
            else
                return Convert.ToInt32(minFormat);
        }

        public static string GetDateFormat(DateTime time)
        {
            return time.ToString("dddd, MM/dd/yyyy", new CultureInfo("en-US"));
        }

        public static String GetHoursAndMinutesFromDecimalHours(decimal hours)
        {
            // Decimal hours become whole minutes, e.g. 1.75 gives 105, which formats as "1:45".
            var minutes = Convert.ToInt32(hours * 60);
            return GetHoursFromMinutes(minutes);
        }

        public static String GetHoursFromMinutes(int value)
        {
            // Integer division truncates toward zero, so -30 gives hours 0 and would lose its
            // sign; the "-0" case keeps it: -30 gives "-0:30", -90 gives "-1:30".
            int hours = value / 60; var mins = Math.Abs(value % 60);
            var hourStr = (value < 0 && hours == 0) ? "-0" : hours.ToString(); var minStr = mins.ToString();
            return $"{hourStr}:{minStr.PadLeft(2, '0')}";
        }

        /// <summary>
        /// Only "24" gives HH:mm; any other value, null included, gives 12-hour text such as "1:05
        /// PM".
        /// </summary>
        public static string GetTimeFormat(DateTime time, string format)
        {
            switch (format)
            {
                case "12":
                    return time.ToString("h:mm tt", new CultureInfo("en-US"));

                case "24":
                    return time.ToString("HH:mm", new CultureInfo("en-US"));

                default:
                    return time.ToString("h:mm tt", new CultureInfo("en-US"));
            }
        }

        /// <summary>
        /// True only for "24", matching GetTimeFormat's fallback to 12-hour.
        /// </summary>
        public static bool GetIS24Hour(string format)
        {
            switch (format)
            {
                case "12":
                    return false;

                case "24":
                    return true;

                default:
                    return false;
            }
        }
    }
}
