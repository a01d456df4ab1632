/*
 * Static helpers for week numbers, time-zone conversion, hours-and-minutes text, calendar
 * boundaries, display formats, ordinals and exception text. The time-zone helpers resolve IDs
 * through TimeZoneInfo.FindSystemTimeZoneById, which throws for unknown IDs, and most of them skip
 * conversion when the zone string is null or empty. Week numbers follow two conventions: the
 * first-day rule with Monday or Sunday starts, and the first-full-week rule with Sunday starts.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BriteLio.TimeAttendance.Shared
{
    public class HelperFunctions
    {
        /// <summary>
        /// Week 1 is the week that contains January 1, with weeks starting on Monday, so January 1
        /// is always week 1 and late December can be week 53. The current culture's calendar is
        /// used.
        /// </summary>
        public static int GetWeekNumber(DateTime date)
        {
            Calendar cal = CultureInfo.CurrentCulture.Calendar;
            return cal.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
        }

        public static int GetWeekNumberBySunday(DateTime date)
        {
            Calendar cal = CultureInfo.CurrentCulture.Calendar;
            return cal.GetWeekOfYear(date, CalendarWeekRule.FirstDay, DayOfWeek.Sunday);

        }

        /// <summary>
        /// Returns only the whole-hour part of the standard offset, ignoring daylight saving and
        /// minutes: an offset of +5:30 gives 5.
        /// </summary>
        public static int GetGMTFromTimeZone(string timeZone)
        {
            return TimeZoneInfo.FindSystemTimeZoneById(timeZone).BaseUtcOffset.Hours;
        }

        public static DateTime GetCurrentTimeFromTimeZone(string timeZone)
        {
            if (string.IsNullOrEmpty(timeZone))
            {
                return DateTime.Now;
            }
            else
            {
                return TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById(timeZone)); 
            }
        
        }

        /// <summary>
        /// Both ends are converted into the zone before subtracting, so the result differs from
        /// endTime minus startTime only when the zone's offset changes between the two instants, as
        /// across a daylight-saving change.
        /// </summary>
        public static TimeSpan GetTimeDiffrence(DateTime startTime, DateTime endTime, string timeZone)
        {
            if (string.IsNullOrEmpty(timeZone))
            {
                return endTime - startTime;
            }
            else
            {

                return TimeZoneInfo.ConvertTime(endTime, TimeZoneInfo.FindSystemTimeZoneById(timeZone)) - TimeZoneInfo.ConvertTime(startTime, TimeZoneInfo.FindSystemTimeZoneById(timeZone));
            }
        }

        public static DateTime GetTimeFromTimeZone(DateTime value,string timeZone)
        {
            if (string.IsNullOrEmpty(timeZone))
            {
                return value;
            }
            else
            {
                
                return TimeZoneInfo.ConvertTime(value, TimeZoneInfo.FindSystemTimeZoneById(timeZone));
            }
        }

        public static DateTime? GetNullableTimeFromTimeZone(DateTime? value, string timeZone)
        {
            if (!value.HasValue)
            {
                return null;
            }

            if (string.IsNullOrEmpty(timeZone))
            {
                return value;
            }
            else
            {
                return TimeZoneInfo.ConvertTime(value.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZone));
            }
        }

        /// <summary>
        /// Treats value as a time in timeZone and converts it to Eastern time; null stays null, and
        /// an empty zone returns value unchanged.
        /// </summary>
        public static DateTime? GetFromTimeToEST(DateTime? value, string timeZone)
        {
            if (!value.HasValue)
            {
                return null;
            }

            if (string.IsNullOrEmpty(timeZone))
            {
                return value;
            }
            else
            {
                return TimeZoneInfo.ConvertTime(value.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZone), TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time"));
            }
        }

        /// <summary>
        /// Integer division splits the total: 135 gives 2 and 15, returning "2:15". 65 gives "1:05"
        /// because minutes are padded to two digits. Hours are not capped at 24.
        /// </summary>
        public static string GetHoursFromMinutes(int value)
        {
            int hour = value / 60;
            int minute = value % 60;

            string hourString = hour.ToString(); 
            string minuteString = minute.ToString();

            return hourString + ":" + minuteString.PadLeft(2, '0');

        }

        /// <summary>
        /// 1.75 hours becomes 105 minutes and then "1:45"; Convert.ToInt32 rounds halves to even,
        /// so a product of 2.5 minutes becomes 2.
        /// </summary>
        public static string GetHoursAndMinutesFromDecimalHours(decimal hours)
        {
            return GetHoursFromMinutes(Convert.ToInt32(hours * 60));
        }

       
        public static int GetMinutesFromDecimalHours(decimal hours)
        {
            return Convert.ToInt32(hours * 60);
        }

        /// <summary>
        /// Accepts a plain decimal ("8" gives 8, parsed with the current culture) or hours and
        /// minutes split at the last colon. "7:30" gives 450 minutes and 7.5, and ":45" gives 0.75
        /// because an empty part counts as 0. "0:20" gives 0.3333 after rounding to four places.
        /// Both parts must be integers, so "1:2:30" throws on the hour part "1:2". Null or empty
        /// input returns null.
        /// </summary>
        public static decimal? GetDecimalHoursFromHoursMinutsString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (value.LastIndexOf(':') == -1)
            {
                return  Convert.ToDecimal(value);
            }
 
            string HourPart = value.Substring(0, value.LastIndexOf(':'));
            string MinutesPart = value.Substring(value.LastIndexOf(':') + 1);


            if (string.IsNullOrEmpty(HourPart))
            {
                HourPart = 0.ToString();
            }

            if (string.IsNullOrEmpty(MinutesPart))
            {
                MinutesPart = 0.ToString();
            }

            int totalMinutes = Convert.ToInt32(HourPart) * 60 + Convert.ToInt32(MinutesPart);
            decimal totalhours = totalMinutes / Convert.ToDecimal(60);

           
            return Math.Round(totalhours , 4);
        }

        /// <summary>
        /// Inclusive at both ends, and only dates are compared, so times of day are ignored.
        /// </summary>
        public static bool IsDateBetween(DateTime startDate, DateTime endDate, DateTime date)
        {
            if (date.Date <= endDate.Date && date.Date >= startDate.Date)
            {
                return true;
            }

            return false;
        }

        public static DateTime GetLastDayofMonth(DateTime date)
        {
            int month = date.Month;
            int year = date.Year;
            int day = DateTime.DaysInMonth(year, month);

            return new DateTime(year, month, day);
        }

        public static  DateTime GetFirstDayofMonth(DateTime date)
        {
            int month = date.Month;
            int year = date.Year;
            int day = 1;

            return new DateTime(year, month, day);
        }

        public static DateTime GetFirstDayofYear(DateTime date)
        {
            int month = 1;
            int year = date.Year;
            int day = 1;

            return new DateTime(year, month, day);
        }

        public static DateTime GetLastDayofYear(DateTime date)
        {
            int month = 12;
            int year = date.Year;
            int day = 31;

            return new DateTime(year, month, day);
        }

        /// <summary>
        /// Weeks run Sunday to Saturday here, and the time of day is kept, unlike in the month and
        /// year helpers. A Wednesday has DayOfWeek 3, so it moves back 3 days to Sunday.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(DateTime sourceDateTime)
        {
            int day = sourceDateTime.DayOfWeek - DayOfWeek.Sunday;
            sourceDateTime = sourceDateTime.AddDays(-day);
              
            return sourceDateTime;
        }

        /// <summary>
        /// Saturday is 6, so a Wednesday moves forward 3 days and keeps its time of day.
        /// </summary>
        public static DateTime GetLastDayOfWeek(DateTime sourceDateTime)
        {
            int day = DayOfWeek.Saturday - sourceDateTime.DayOfWeek;
            sourceDateTime = sourceDateTime.AddDays(+ day);
              
            return sourceDateTime;
        }



        public static DateTime GetFirstDayOfLastWeek(DateTime sourceDateTime)
        {
            int day = sourceDateTime.DayOfWeek - DayOfWeek.Sunday;
            sourceDateTime = sourceDateTime.AddDays(-day);
            return sourceDateTime.AddDays(-7);
      
        }

        public static DateTime GetLastDayOfLastWeek(DateTime sourceDateTime)
        {
            int day = DayOfWeek.Saturday - sourceDateTime.DayOfWeek;
            sourceDateTime = sourceDateTime.AddDays(+ day);
            return sourceDateTime.AddDays(-7);
        }

        /// <summary>
        /// Weeks are counted with the first-full-week rule and Sunday starts, so early January days
        /// can fall in week 52 or 53 of the prior year. The later year's week gets 52 added, only
        /// once whatever the gap: week 2 of next year against week 51 gives 54 - 51 = 3. The result
        /// is positive when date1 is later, the reverse of GetDayDiffrence.
        /// </summary>
        public static int GetWeekDiffrence(DateTime date1, DateTime date2)
        {
            DateTimeFormatInfo dfi = DateTimeFormatInfo.CurrentInfo;

            int week1 = dfi.Calendar.GetWeekOfYear(date1, CalendarWeekRule.FirstFullWeek, DayOfWeek.Sunday);
            int week2 = dfi.Calendar.GetWeekOfYear(date2, CalendarWeekRule.FirstFullWeek, DayOfWeek.Sunday);

            if (date1.Year < date2.Year)
                week2 = week2 + 52;
            if (date1.Year > date2.Year)
                week1 = week1 + 52;

            return (week1 - week2);
        }

        /// <summary>
        /// Whole days from date1 to date2, truncated toward zero and positive when date2 is later;
        /// 36 hours apart gives 1.
        /// </summary>
        public static int GetDayDiffrence(DateTime date1, DateTime date2)
        {
            return (date2 - date1).Days;
        }

        /// <summary>
        /// An empty zone falls back to Eastern time; ConvertTimeFromUtc throws when time has Kind
        /// Local.
        /// </summary>
        public static DateTime ConvertTimeFromUtc(DateTime time,string timeZone)
        { 
            TimeZoneInfo zone = TimeZoneInfo.FindSystemTimeZoneById(string.IsNullOrEmpty(timeZone) ? "Eastern Standard Time" : timeZone);
           return TimeZoneInfo.ConvertTimeFromUtc(time, zone);
        }

        /// <summary>
        /// Any DateFormatDisplay outside 0 to 2 is treated like 0. TimeFormatDisplay 0 or 1 appends
        /// a 12-hour or a 24-hour time, and any other code leaves a date-only format. Example:
        /// codes 2 and 1 give "yyyy/dd/MM HH:mm".
        /// </summary>
        public static string GetDateTimeFormat(Context userContext)
        {
            string displayformat = "";

            switch (userContext.DateFormatDisplay)
            {
                case 0:
                    displayformat = "MM/dd/yyyy";
                    break;
                case 1:
                    displayformat = "dd/MM/yyyy ";
                    break;
                case 2:
                    displayformat = "yyyy/dd/MM";
                    break;
                default:
                    displayformat = "MM/dd/yyyy";
                    break;
            }

            if (userContext.TimeFormatDisplay == 0)
            {
                displayformat += " h:mm tt";
            }

            if (userContext.TimeFormatDisplay == 1)
            {
                displayformat += " HH:mm";
            }

            return displayformat;
        }

        /// <summary>
        /// Endings 11 to 13 take "th" before the last-digit check, so 112 gives "112th" while 21
        /// gives "21st" and 23 gives "23rd". Zero and negatives come back without a suffix.
        /// </summary>
        public static string AddOrdinal(int num)
        {
            if (num <= 0) return num.ToString();

            switch (num % 100)
            {
                case 11:
                case 12:
                case 13:
                    return num + "th";
            }

            switch (num % 10)
            {
                case 1:
                    return num + "st";
                case 2:
                    return num + "nd";
                case 3:
                    return num + "rd";
            }
            return num + "th";
        }

        public static string CreateExceptionString(Exception e)
        {
            var sb = new StringBuilder();
            CreateExceptionString(sb, e, String.Empty);
            return sb.ToString();
        }

        /// <summary>
        /// Appends the type, message, source and stack trace, then recurses into InnerException
        /// with two more spaces of indent. Nested entries start with their indent and "Inner "; the
        /// top entry has neither.
        /// </summary>
        private static void CreateExceptionString(StringBuilder sb, Exception e, String indent)
        {
            if (indent == null)
            {
                indent = String.Empty;
            }
            else if (indent.Length > 0)
            {
                sb.AppendFormat("{0}Inner ", indent);
            }

            sb.AppendFormat("Exception Found:\n{0}Type: {1}", indent, e.GetType().FullName);
            sb.AppendFormat("\n{0}Message: {1}", indent, e.Message);
            sb.AppendFormat("\n{0}Source: {1}", indent, e.Source);
            sb.AppendFormat("\n{0}Stacktrace: {1}", indent, e.StackTrace);
            if (e.InnerException != null)
            {
                sb.Append("\n");
                CreateExceptionString(sb, e.InnerException, indent + "  ");
            }
        }

    }
}
