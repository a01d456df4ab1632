/*
 * Checks that the presentation models survive a Serialize then GetInstance round trip, and that
 * the totals and display strings they compute from hours come out right. Each model is read back
 * before it is asserted on, so the reading side is what gets tested. Empty and null input are
 * expected to give default objects rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Tests
{
    // ZalroTro.Presentation.Mobile: the SOAP payloads are read through GetInstance and written back through Serialize.
    public class PresentationModelTests
    {
        [Fact]
        public void DirectoryCollectionRoundTripsThroughItsXml()
        {
            var collection = new EmployeeDirectoryCollection();
            collection.Employees.Add(new EmployeeDirectory { EmployeeID = 7, FirstName = "Ana", LastName = "Ruiz", PayType = "Hourly", Image = new byte[] { 1, 2, 3 } });

            // The assertions run only on what GetInstance reads back, including the Image bytes,
            // which Assert.Equal compares element by element.
            var back = EmployeeDirectoryCollection.GetInstance(collection.Serialize());

            var employee = Assert.Single(back.Employees);
            Assert.Equal(7, employee.EmployeeID);
            Assert.Equal("Ruiz", employee.LastName);
            Assert.Equal(new byte[] { 1, 2, 3 }, employee.Image);
            // An empty string is expected to give an instance with an empty Employees list, not
            // null or an exception.
            Assert.Empty(EmployeeDirectoryCollection.GetInstance("").Employees);
        }

        [Fact]
        public void PresentationManagerReadsFlagsAndLookupsFromXml()
        {
            var manager = new PresentationManager { AllowMobilePunch = true, EnablePayroll = true, SelectedCompanyName = "Acme", JobLookup = new List<LookupEntity> { new LookupEntity { Id = 3, Description = "Welding" } } };

            var back = PresentationManager.GetInstance(manager.Serialize());

            Assert.True(back.AllowMobilePunch);
            Assert.Equal("Acme", back.SelectedCompanyName);
            Assert.Equal("Welding", Assert.Single(back.JobLookup).Description);
            // GetInstance(null) yields an instance whose flags keep their defaults, so
            // EnablePayroll is false.
            Assert.False(PresentationManager.GetInstance(null).EnablePayroll);
        }

        [Fact]
        public void DayTotalsHoursByTypeAndLeavesExcludedHoursOutOfTheWorkedTotal()
        {
            // Worked: 6 + 1.25 = 7.25 worked hours. The 0.5 break is excluded, so the TotalHours
            // entry, placed last, is also 7.25 rather than 7.75.
            var day = Day.GetInstance(new Day
            {
                Date = new DateTime(2024, 5, 6),
                Hours = new List<Hour>
                {
                    new Hour { HourType = (int)Enums.HourType.Worked, Hours = 6m },
                    new Hour { HourType = (int)Enums.HourType.Worked, Hours = 1.25m },
                    new Hour { HourType = (int)Enums.HourType.Break, Hours = 0.5m, ExcludeFromTotalHours = true },
                }
            }.Serialize());

            var totals = day.GetTotalHoursByType();

            Assert.Equal(7.25m, totals.Single(t => t.HourType == (int)Enums.HourType.Worked).Hours);
            Assert.Equal((int)Enums.HourType.TotalHours, totals.Last().HourType);
            Assert.Equal(7.25m, totals.Last().Hours);
            // The display line counts the excluded break as well: 6 + 1.25 + 0.5 = 7.75 hours.
            // Argument 0 shows it as 7:45 (0.75 h is 45 minutes) and argument 1 as 7.75.
            Assert.Equal("Work 7:45", day.GetDateHourDisplay(0));
            Assert.Equal("Work 7.75", day.GetDateHourDisplay(1));
        }

        [Fact]
        public void PayrollSumsTypesAcrossDaysAndAddsTheNoCheckTotalLast()
        {
            var payroll = new Payroll();
            // Types are summed across days, so type 0 gives 8 + 6 = 14. The 2 VirtualCheck hours
            // stay in their own entry and are left out of the TotalNoCheckHours entry that ends
            // the list, which is therefore 14, not 16.
            payroll.Days.Add(new Day { Date = new DateTime(2024, 5, 6), Hours = new List<Hour> { new Hour { HourType = 0, Hours = 8 }, new Hour { HourType = (int)Enums.HourType.VirtualCheck, Hours = 2 } } });
            payroll.Days.Add(new Day { Date = new DateTime(2024, 5, 7), Hours = new List<Hour> { new Hour { HourType = 0, Hours = 6 } } });

            var totals = Payroll.GetInstance(payroll.Serialize()).GetTotalHoursByType();

            Assert.Equal(14m, totals.Single(t => t.HourType == 0).Hours);
            Assert.Equal(2m, totals.Single(t => t.HourType == (int)Enums.HourType.VirtualCheck).Hours);
            Assert.Equal((int)Enums.HourType.TotalNoCheckHours, totals.Last().HourType);
            Assert.Equal(14m, totals.Last().Hours);
        }

        [Fact]
        public void HelperFindsQuarterEndsAndLookupListsSurviveXml()
        {
            // LastQuarterEnd returns the last day of the quarter before the date's own: May 10
            // gives March 31, and January 15 crosses into the previous year, giving December 31.
            Assert.Equal(new DateTime(2024, 3, 31), Helper.LastQuarterEnd(new DateTime(2024, 5, 10)));
            Assert.Equal(new DateTime(2023, 12, 31), Helper.LastQuarterEnd(new DateTime(2024, 1, 15)));
            var lookups = Helper.DeSerializLookupEntityList(Helper.SerializLookupEntityList(new List<LookupEntity> { new LookupEntity { Id = 1, Description = "Sick" } }));
            Assert.Equal("Sick", Assert.Single(lookups).Description);
            // A null string gives an empty list rather than null.
            Assert.Empty(Helper.DeSerializLookupEntityList(null));
        }
    }
}
