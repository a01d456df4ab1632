/*
 * Drives the app through the host with text commands to set, list and edit an employee's
 * availability, then checks the result both in the screen dump and in the server's stored records
 * read back through the API. Each test signs in through OpenNewAvailability or
 * HostLoginTests.Login, runs a command sequence with Run and asserts on host.Ask("screen"). The
 * server checks run after the host block closes, under a separate API login. The tests share their
 * employees' server records, so the test that seeds a day twenty days ahead deletes it again in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee's availability the way a user sets it: SCHEDULE, the availability screen, a day at a time (one day,
    /// its location picked from the address lookup stand-in's suggestions, copied to two others; a day tapped twice in the
    /// copy dialog is left out; a day after it set with no address and no miles), then the list of availabilities, one
    /// day's end time edited, and the saved days read back from the server.
    /// </summary>
    [Collection("Server")]
    public class AvailabilityJobsTests
    {
        /// <summary>
        /// Base address of the server the host talks to, read from ZALROTRO_SERVER when each test
        /// instance is built.
        /// </summary>
        private readonly string _server;

        /// <summary>
        /// xUnit builds one instance per test; the Server collection supplies the ServerFixture and
        /// keeps these tests from running alongside the other tests of that collection.
        /// </summary>
        public AvailabilityJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void AvailabilitySetForTwoDaysIsListedAndReadBack()
        {
            // The app session runs inside this block; the server records are read only after it
            // closes.
            using (var host = new AppHost(_server))
            {
                OpenNewAvailability(host, "emma", "Emma#2026");
                // Typing "Zzz" into the address field must bring up no suggestions, and the next
                // check expects zero rows for it.
                Run(host, "tap mondayAddBT", "wait", "type autoCompleteTextView Zzz", "wait");
                Assert.Contains("autoCompleteTextView AutoCompleteTextView \"Zzz\"  0 rows", host.Ask("screen"));
                Run(host, "type autoCompleteTextView main st", "wait");
                // Two suggestions for "main st", in the order the lookup returns them; the second
                // is Address, which the later GPS check depends on.
                Assert.Contains("autoCompleteTextView AutoCompleteTextView \"main st\"  2 rows\n    [1] 1 Main St, Brooklyn, NY 11201, USA\n    [2] " + Address + "\n", host.Ask("screen"));
                // Picks the suggestion whose text contains Flushing, so the field then holds the
                // whole of Address.
                Run(host, "item autoCompleteTextView Flushing", "wait");
                Assert.Contains("autoCompleteTextView AutoCompleteTextView \"" + Address + "\"", host.Ask("screen"));
                // Monday gets the ten-mile radius (read back as 10 below) and is saved. In the
                // copy dialog Wednesday, Thursday and Friday are tapped, but the second tap on
                // Thursday clears it, so btnCopy copies to Wednesday and Friday only. Tuesday is
                // then added as unavailable, and the final saveIB taps lead to the success message
                // checked next.
                Run(host, "tap tenButton", "wait", "tap saveIB", "wait", "tap copyButton", "wait",
                    "tap wednesdayBoxTextview", "wait", "tap thursdayBoxTextview", "wait", "tap thursdayBoxTextview", "wait",
                    "tap fridayBoxTextview", "wait", "tap btnCopy", "wait",
                    "tap tuesAddBT", "wait", "tap unavailableButton", "wait", "tap saveIB", "wait", "tap saveIB", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Your availability has been successfully added\"", host.Ask("screen"));

                Run(host, "dialog OK", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("activity AvailabilityActivity", screen);
                // The list labels each availability by its start date, which for a new one is
                // today in M/d/yyyy form.
                Assert.Contains("] Availability as of " + DateTime.Today.ToString("M/d/yyyy"), screen);

                Run(host, "item availabilities_rlv Availability as of " + DateTime.Today.ToString("M/d/yyyy"), "wait");
                screen = host.Ask("screen");
                // Splitting on a string gives one more piece than there are occurrences: Monday,
                // Wednesday and Friday give four pieces, hence 3.
                Assert.Equal(3, screen.Split(new[] { "availabilityTextView TextView \"9:00 AM - 5:00 PM\"" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("availabilityTextView TextView \"Unavailable for the day\"", screen);
                // The three days that carry the address; Tuesday, set without one, adds no fourth
                // line.
                Assert.Equal(3, screen.Split(new[] { "milesAddressTextView TextView \"" + Address + "\"" }, StringSplitOptions.None).Length - 1);

                // Only Monday's end time is edited; the day keeps the coordinates its address had.
                Run(host, "tap editImageButton", "wait", "tap editButton", "wait", "tap endTimeValueTextView", "wait", "type timePicker 18:00", "tap currentSubmitButton", "wait",
                    "tap saveIB", "wait", "tap saveIB", "wait", "dialog OK", "wait");
                // The host records exceptions raised inside the app, and none may have occurred
                // during the whole sequence.
                Assert.DoesNotContain("app exception", host.Errors);
            }
            // Reads the saved data through the API with the employee's own login, apart from the
            // host's session.
            ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", "Employee").GetAwaiter().GetResult();
            // 1003 is the employee id queried for emma; only today's availability is kept, and its
            // per-day details are flattened into one list.
            var days = new ApiProxy().ScheduleAvailability_GetAsync(1003).GetAwaiter().GetResult()
                .Where(a => a.StartDate.Date == DateTime.Today).SelectMany(a => a.EmployeeScheduleAvailabilityDetails).ToList();
            // Single also fails if the edit produced a second Monday detail instead of changing
            // the first.
            var monday = days.Single(d => d.WeekDay == 1);
            Assert.Equal(new TimeSpan(18, 0, 0), monday.EndTime);
            // The coordinates of Address survive the end-time edit even though the address was not
            // picked again.
            Assert.Equal("40.7577, -73.8297", monday.GpsCoordinates);
            Assert.Equal(10m, monday.TravelRadius);
            // Tuesday, saved after Monday with no address and no miles, takes neither of Monday's.
            var tuesday = days.Single(d => d.WeekDay == 2);
            // The assertion requires an empty string; a null value would fail it.
            Assert.Equal("", tuesday.GpsCoordinates);
            Assert.Equal(0m, tuesday.TravelRadius);
        }

        [Fact]
        public void DayAddedAfterAnEditIsCancelledIsANewDay()
        {
            using (var host = new AppHost(_server))
            {
                OpenNewAvailability(host, "john", "John#2026");
                // Monday is saved with its defaults, and an edit of it is opened and then
                // cancelled. The Tuesday added afterwards must become a day of its own rather than
                // replace Monday.
                Run(host, "tap mondayAddBT", "wait", "tap saveIB", "wait",
                    "tap editButton", "wait", "tap cancelButton", "wait",
                    "tap tuesAddBT", "wait", "tap unavailableButton", "wait", "tap saveIB", "wait", "tap saveIB", "wait", "dialog OK", "wait");
            }
            ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
            var days = new ApiProxy().ScheduleAvailability_GetAsync(1004).GetAwaiter().GetResult()
                .Where(a => a.StartDate.Date == DateTime.Today).SelectMany(a => a.EmployeeScheduleAvailabilityDetails).ToList();
            // Sorting removes any dependence on the order the server returns; a lost or duplicated
            // day changes the sequence and fails the check.
            Assert.Equal(new[] { 1, 2 }, days.Select(d => d.WeekDay).OrderBy(d => d));
        }

        [Fact]
        public void EditOfTheSecondNewDayEditsThatDay()
        {
            using (var host = new AppHost(_server))
            {
                OpenNewAvailability(host, "lisa", "Lisa#2026");
                // Tuesday is added before Monday, so Monday is the second new day. editButton then
                // opens Monday, and its end time becomes 18:00.
                Run(host, "tap tuesAddBT", "wait", "tap saveIB", "wait",
                    "tap mondayAddBT", "wait", "tap saveIB", "wait", "tap editButton", "wait",
                    "tap endTimeValueTextView", "wait", "type timePicker 18:00", "tap currentSubmitButton", "wait", "tap saveIB", "wait");
                // The 18:00 end shows under Monday's row as 6:00 PM; nothing is read from the
                // server in this test.
                Assert.Contains("mondayLL LinearLayout\n  availabilityTextView TextView \"9:00 AM - 6:00 PM\"", host.Ask("screen"));
            }
        }

        [Fact]
        public void StoredDayWithNoMilesIsEditedAndSaved()
        {
            // Twenty days ahead keeps this availability apart from the ones the other tests date
            // today.
            var day = DateTime.Today.AddDays(20);
            ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
            // Seeds one Wednesday detail with times only, leaving coordinates and travel radius
            // unset.
            new ApiProxy().ScheduleAvailability_PutAsync(new EmployeeScheduleAvailability
            {
                EmployeeID = 1004,
                StartDate = day,
                EmployeeScheduleAvailabilityDetails = new List<EmployeeScheduleAvailabilityDetail>
                {
                    new EmployeeScheduleAvailabilityDetail { WeekDay = 3, WorkStatus = 1, StartTime = new TimeSpan(9, 0, 0), EndTime = new TimeSpan(17, 0, 0) }
                }
            }).GetAwaiter().GetResult();
            // finally removes the seeded record even when an assertion fails.
            try
            {
                // John has an availability now, so the screen opens at the list.
                using (var host = new AppHost(_server))
                {
                    HostLoginTests.Login(host, "john", "John#2026", "login_button");
                    // The list item is chosen by the seeded start date, and the Wednesday end time
                    // is then changed to 18:00 and saved.
                    Run(host, "tap btnToggle", "wait", "item left_drawer SCHEDULE", "wait", "tap EmSchedule_ivAvailability", "wait",
                        "item availabilities_rlv Availability as of " + day.ToString("M/d/yyyy"), "wait",
                        "tap editImageButton", "wait", "tap editButton", "wait", "tap endTimeValueTextView", "wait", "type timePicker 18:00", "tap currentSubmitButton", "wait",
                        "tap saveIB", "wait", "tap saveIB", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Your availability has been successfully added\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait");
                }
                ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
                var wednesday = new ApiProxy().ScheduleAvailability_GetAsync(1004).GetAwaiter().GetResult()
                    .Where(a => a.StartDate.Date == day).SelectMany(a => a.EmployeeScheduleAvailabilityDetails).Single();
                Assert.Equal(new TimeSpan(18, 0, 0), wednesday.EndTime);
                // Saving an edited day that never had miles keeps its radius at 0.
                Assert.Equal(0m, wednesday.TravelRadius);
            }
            finally
            {
                // The other tests open john's availability screen with none saved.
                ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
                // Every record dated that day is deleted, however many there are.
                foreach (var a in new ApiProxy().ScheduleAvailability_GetAsync(1004).GetAwaiter().GetResult().Where(a => a.StartDate.Date == day))
                    new ApiProxy().ScheduleAvailability_DeleteAsync(1004, a.EmployeeScheduleAvailabilityID).GetAwaiter().GetResult();
            }
        }

        /// <summary>Signs in and opens a new availability from SCHEDULE, at its week of days.</summary>
        private static void OpenNewAvailability(AppHost host, string user, string password)
        {
            HostLoginTests.Login(host, user, password, "login_button");
            // Opens the drawer, goes to SCHEDULE's availability screen, starts a new availability
            // and opens its add view, which holds the day buttons such as mondayAddBT.
            Run(host, "tap btnToggle", "wait", "item left_drawer SCHEDULE", "wait", "tap EmSchedule_ivAvailability", "wait",
                "tap setavailability_button", "wait", "tap add_ib", "wait");
        }

        /// <summary>An address of the stand-in's list (stubs/Server/places.json), at 40.7577,-73.8297.</summary>
        private const string Address = "41-17 Main St, Flushing, NY 11355, USA";
    }
}
