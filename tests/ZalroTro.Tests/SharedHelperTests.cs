/*
 * Each test feeds fixed inputs to HelperFunctions, the Clone extension or ToDataSet and pins the
 * exact output. No state is shared between the tests, so they can run in any order.
 */
using System;
using System.Linq;
using BriteLio.TimeAttendance.Shared;
using BriteLio.TimeAttendance.Shared.DataHelper;
using Xunit;

namespace ZalroTro.Tests
{
    // BriteLio.TimeAttendance.Shared: the date, time-zone and hour-format helpers, Clone and ToDataSet.
    public class SharedHelperTests
    {
        [Fact]
        public void HoursConvertBetweenMinutesDecimalsAndText()
        {
            // 135 minutes is 2 hours and 15 minutes, and the minutes are padded to two digits.
            Assert.Equal("2:15", HelperFunctions.GetHoursFromMinutes(135));
            // 5/60 of an hour must come back as five padded minutes, not as a rounded decimal.
            Assert.Equal("0:05", HelperFunctions.GetHoursAndMinutesFromDecimalHours(5m / 60));
            Assert.Equal(1.5m, HelperFunctions.GetDecimalHoursFromHoursMinutsString("1:30"));
            // An empty hour part before the colon counts as zero hours.
            Assert.Equal(0.5m, HelperFunctions.GetDecimalHoursFromHoursMinutsString(":30"));
            // 20/60 is 0.3333…, which is expected cut to four decimal places.
            Assert.Equal(0.3333m, HelperFunctions.GetDecimalHoursFromHoursMinutsString("0:20"));
            // Empty text gives null rather than zero.
            Assert.Null(HelperFunctions.GetDecimalHoursFromHoursMinutsString(""));
        }

        [Fact]
        public void DatesFallInTheirWeekMonthAndYear()
        {
            var wednesday = new DateTime(2024, 2, 14, 15, 30, 0);
            // The date lies at 15:30 on the end day, after that day's midnight bound, yet it must
            // still count as inside the range.
            Assert.True(HelperFunctions.IsDateBetween(new DateTime(2024, 2, 1), new DateTime(2024, 2, 14), wednesday));
            // 2024 is a leap year, so February ends on the 29th. Only the date part is compared.
            Assert.Equal(new DateTime(2024, 2, 29), HelperFunctions.GetLastDayofMonth(wednesday).Date);
            Assert.Equal(new DateTime(2024, 1, 1), HelperFunctions.GetFirstDayofYear(wednesday).Date);
            Assert.Equal("1st", HelperFunctions.AddOrdinal(1));
            // Numbers ending in 11, 12 or 13 take "th", so 112 must not become "112nd".
            Assert.Equal("112th", HelperFunctions.AddOrdinal(112));
            Assert.Equal("22nd", HelperFunctions.AddOrdinal(22));
        }

        [Fact]
        public void WeekDifferenceSpansTheNewYear()
        {
            // Friday, January 8, 2027 (week 1) is one week after Thursday, December 31, 2026 (week 52).
            Assert.Equal(1, HelperFunctions.GetWeekDiffrence(new DateTime(2027, 1, 8), new DateTime(2026, 12, 31)));
        }

        [Fact]
        public void TimeZonesConvertWallClockTimes()
        {
            var utcNoon = new DateTime(2024, 1, 15, 12, 0, 0, DateTimeKind.Utc);
            // New York is on standard time (UTC−5) in January, so 12:00 UTC is 7:00.
            Assert.Equal(new DateTime(2024, 1, 15, 7, 0, 0), HelperFunctions.ConvertTimeFromUtc(utcNoon, "America/New_York"));
            Assert.Equal(-5, HelperFunctions.GetGMTFromTimeZone("America/New_York"));
            // An empty zone id returns the input time unchanged.
            Assert.Equal(utcNoon, HelperFunctions.GetTimeFromTimeZone(utcNoon, ""));
        }

        [Fact]
        public void DisplayFormatFollowsTheUsersSettings()
        {
            // A default Context gives a month-first date and a 12-hour clock.
            Assert.Equal("MM/dd/yyyy h:mm tt", HelperFunctions.GetDateTimeFormat(new Context()));
            // DateFormatDisplay 2 selects year/day/month, and TimeFormatDisplay 1 selects the
            // 24-hour clock.
            Assert.Equal("yyyy/dd/MM HH:mm", HelperFunctions.GetDateTimeFormat(new Context { DateFormatDisplay = 2, TimeFormatDisplay = 1 }));
        }

        [Fact]
        public void CloneMakesADeepCopyAndToDataSetBuildsATable()
        {
            var original = new Context { DateFormatDisplay = 1 };
            var copy = original.Clone();
            Assert.NotSame(original, copy);
            Assert.Equal(1, copy.DateFormatDisplay);

            var set = new[] { new { Name = "Ana", Hours = (decimal?)7.5m }, new { Name = "Bo", Hours = (decimal?)null } }.AsQueryable().ToDataSet();
            var table = Assert.Single(set.Tables.Cast<System.Data.DataTable>());
            // The column takes the underlying decimal type, because a DataTable column cannot be
            // of a Nullable type.
            Assert.Equal(typeof(decimal), table.Columns["Hours"].DataType);
            // A null property value is stored as DBNull in the row.
            Assert.Equal(DBNull.Value, table.Rows[1]["Hours"]);
        }
    }
}
