/*
 * Static helpers of two kinds. The first converts lists to and from XML strings. The second
 * computes calendar boundaries such as the first or last day of a month, year, week or quarter.
 * GetStart/GetEndDateForDefaultDataRange pick a week or last-quarter range from the current local
 * date through the week and quarter helpers below, and fall back to the given date for every other
 * choice. Weeks run Sunday to Saturday.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ZalroTro.Presentation.Mobile
{

	public class Helper
    {
        /// <summary>
        /// Creates the serializer from the list's runtime type on every call, so a null list throws
        /// before anything is written. The output uses the same shape that DeSerializeGenericList
        /// reads back.
        /// </summary>
        public static string SerializeGenericList<T>(List<T> list)
        {
            XmlSerializer serializer = new XmlSerializer(list.GetType());
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, list);
            return writer.ToString();

        }
        /// <summary>
        /// Null or empty text returns an empty list instead of null, so callers can iterate the
        /// result directly. Otherwise a serializer for List&lt;T&gt; is built on each call and
        /// parses the XML.
        /// </summary>
        public static List<T> DeSerializeGenericList<T>(string listString)
        {
            if (string.IsNullOrEmpty(listString))
            {
                return new List<T>();
            }
            XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

            StringReader stringReader = null;

            stringReader = new StringReader(listString);
            return (List<T>)serializer.Deserialize(stringReader);


        }
        /// <summary>
        /// Same approach as SerializeGenericList, but the serializer is fixed to
        /// List&lt;LookupEntity&gt;.
        /// </summary>
        public static string SerializLookupEntityList(List<LookupEntity> lookups)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<LookupEntity>));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, lookups);
            return writer.ToString();
        }
        /// <summary>
        /// An empty string gives an empty list. Deserializing depends on LookupEntity's public
        /// parameterless constructor.
        /// </summary>
        public static List<LookupEntity> DeSerializLookupEntityList(string lookupString)
        {
            if (string.IsNullOrEmpty(lookupString))
            {
                return new List<LookupEntity>();
            }
            XmlSerializer serializer = new XmlSerializer(typeof(List<LookupEntity>));

            StringReader stringReader = null;

            stringReader = new StringReader(lookupString);
            return (List<LookupEntity>)serializer.Deserialize(stringReader);

        }



        /// <summary>
        /// Keeps the year and month, sets the day to 1 and drops any time of day.
        /// </summary>
        public static DateTime GetFirstDayofMonth(DateTime date)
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
        /// <summary>
        /// The last day is always 31 December, so no month-length lookup is needed.
        /// </summary>
        public static DateTime GetLastDayofYear(DateTime date)
        {
            int month = 12;
            int year = date.Year;
            int day = 31;
            return new DateTime(year, month, day);
        }
        /// <summary>
        /// DaysInMonth supplies the month length, so February gives 28 or 29 depending on the year.
        /// </summary>
        public static DateTime GetLastDayofMonth(DateTime date)
        {
            int month = date.Month;
            int year = date.Year;
            int day = DateTime.DaysInMonth(year, month);
            return new DateTime(year, month, day);
        }

        /// <summary>
        /// For ThisWeek, LastWeek and LastQuarter, the start comes from DateTime.Now and the passed
        /// date is not used. Every other range returns the passed date unchanged.
        /// </summary>
        public static DateTime GetStartDateForDefaultDataRange(Enums.ReportDataRange defaultDateRangeSelection, DateTime date)
        {

            switch (defaultDateRangeSelection)
            {

                case Enums.ReportDataRange.ThisWeek:
                    return Helper.GetFirstDayOfWeek(DateTime.Now.Date);

                case Enums.ReportDataRange.LastWeek:
                    return Helper.GetFirstDayOfLastWeek(DateTime.Now.Date);

                case Enums.ReportDataRange.LastQuarter:
                    return Helper.LastQuarterStart(DateTime.Now.Date);
                default:
                    return date;

            }

        }
        /// <summary>
        /// The end-date counterpart of the method above. It uses the same three cases and the same
        /// fallback to the passed date.
        /// </summary>
        public static DateTime GetEndDateForDefaultDataRange(Enums.ReportDataRange defaultDateRangeSelection, DateTime date)
        {

            switch (defaultDateRangeSelection)
            {

                case Enums.ReportDataRange.ThisWeek:
                    return Helper.GetLastDayOfWeek(DateTime.Now.Date);

                case Enums.ReportDataRange.LastWeek:
                    return Helper.GetLastDayOfLastWeek(DateTime.Now.Date);

                case Enums.ReportDataRange.LastQuarter:
                    return Helper.LastQuarterEnd(DateTime.Now.Date);
                default:
                    return date;

            }

        }
        public static DateTime LastQuarterEnd(DateTime date)
        {
            // Collects the four quarter ends of this year and of last year, keeps those on or
            // before the date and returns the latest. A May date gives 31 March of the same year,
            // a February date gives 31 December of the previous year, and a quarter-end date
            // returns itself.
            return QuartersEndInYear(date.Year).Union(QuartersEndInYear(date.Year - 1)).Where(d => d <= date).OrderBy(d => d).Last();
        }

        /// <summary>
        /// Starts from the last completed quarter end and derives its first month as quarter*3-2. A
        /// 30 June end is quarter 2, so the start is 1 April. A 31 December end gives 1 October.
        /// </summary>
        public static DateTime LastQuarterStart(DateTime date)
        {
            date = LastQuarterEnd(date);
            return new DateTime(date.Year, (GetQuarterNumber(date) * 3) - 2, 1);
        }

        public static int GetQuarterNumber(DateTime myDate)
        {
            // Dividing by 3.0 keeps the fraction, so the ceiling rounds up to the quarter. Month 5
            // gives 1.67, which becomes 2, and month 3 gives exactly 1.
            return (int)Math.Ceiling(myDate.Month / 3.0);
        }

        private static IEnumerable<DateTime> QuartersEndInYear(int year)
        {
            List<DateTime> quarter = new List<DateTime>();
            quarter.Add(new DateTime(year, 3, 31));
            quarter.Add(new DateTime(year, 6, 30));
            quarter.Add(new DateTime(year, 9, 30));
            quarter.Add(new DateTime(year, 12, 31));
            return quarter;

        }

        /// <summary>
        /// DayOfWeek runs from Sunday as 0 to Saturday as 6, so subtracting gives the days back to
        /// Sunday. A Wednesday (3) gives -3, and a Sunday stays as it is. Any time of day on the
        /// input is kept.
        /// </summary>
        public static DateTime GetFirstDayOfWeek(DateTime sourceDateTime)
        {
            DayOfWeek targetDayOfWeek = DayOfWeek.Sunday;


            int firstDay = targetDayOfWeek - sourceDateTime.DayOfWeek;
            sourceDateTime = sourceDateTime.AddDays(firstDay);

            return sourceDateTime;
        }

        public static DateTime GetLastDayOfWeek(DateTime sourceDateTime)
        {
            DayOfWeek targetDayOfWeek = DayOfWeek.Saturday;
            // Saturday (6) minus the current day is never negative, so the date moves forward. A
            // Wednesday moves +3 days.
            int lastDay = targetDayOfWeek - sourceDateTime.DayOfWeek;
            sourceDateTime = sourceDateTime.AddDays(lastDay);

            return sourceDateTime;
        }

        public static DateTime GetFirstDayOfLastWeek(DateTime sourceDateTime)
        {
            DayOfWeek targetDayOfWeek = DayOfWeek.Sunday;
            // Finds this week's Sunday the same way as GetFirstDayOfWeek, then steps back seven
            // days.
            int firstDay = targetDayOfWeek - sourceDateTime.DayOfWeek;

            sourceDateTime = sourceDateTime.AddDays(firstDay);

            //then take the last week

            sourceDateTime = sourceDateTime.AddDays(-7);

            return sourceDateTime;
        }

        public static DateTime GetLastDayOfLastWeek(DateTime sourceDateTime)
        {
            DayOfWeek targetDayOfWeek = DayOfWeek.Saturday;
            // This week's Saturday, then one week earlier, which closes the range that starts at
            // GetFirstDayOfLastWeek.
            int lastDay = targetDayOfWeek - sourceDateTime.DayOfWeek;
            sourceDateTime = sourceDateTime.AddDays(lastDay);

            //then take the last week

            sourceDateTime = sourceDateTime.AddDays(-7);


            return sourceDateTime;
        }

        public static int GetDayDiffrence(DateTime date1, DateTime date2)
        {
            // Counts whole days from date1 to date2, and any partial day is not counted. The
            // result is negative when date2 is earlier than date1.
            return (date2 - date1).Days;
        }
    }
}
