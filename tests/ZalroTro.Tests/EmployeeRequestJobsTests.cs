/*
 * Goes through the employee's request screens as a user does, and checks each request in the list
 * or on the server that shows it. Time-off and general requests are made through the screens as
 * Lisa. Cover, trade and open-shift tests first put a shift on Day through TimeCardService or
 * ScheduleSyncTask. Some tests also create a request through ApiProxy after
 * ApiLoginTask.DoApiLogin, and the proxy calls that follow run under that login. Every such test
 * removes what it added in finally: first the requests, then the shift. This keeps the seeded
 * schedules and the other tests' lists as they were.
 */
using System;
using System.Linq;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using ScheduleDetail = ZalroTro.Presentation.Mobile.ScheduleDetail;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee's requests the way a user makes them: through the screens, then the list that shows them.
    /// Lisa works in the Warehouse division, outside supervisor Sam's team, so his approval lists stay as seeded.
    /// </summary>
    [Collection("Server")]
    public class EmployeeRequestJobsTests
    {
        /// <summary>
        /// Address of the shared server from ZALROTRO_SERVER.
        /// </summary>
        private readonly string _server;

        /// <summary>
        /// The fixture is injected only so the collection's server exists; the address comes from
        /// the environment.
        /// </summary>
        public EmployeeRequestJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void TimeOffRequestIsListedAfterTheFourSteps()
        {
            // Thirty days ahead, so both picked days lie in the future.
            var first = DateTime.Today.AddDays(30);
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", "Lisa#2026", "TIME OFF");
                // Step 1: pick the Vacation policy, then continue to the calendar step.
                Run(host, "tap btnAdd", "wait", "tap btnPolicyType", "wait", "item listdailyCCs Vacation", "wait", "tap continue_buttonTA", "wait");
                // Continue waits for a day; back from step 3 to step 2 with the days still picked leaves it usable.
                Assert.Equal("error: continueButton is disabled", host.Ask("tap continueButton"));
                // Picks two days in a row, goes to step 3 and back to step 2, then continues
                // through step 3 to the note. Continuing after coming back shows the days were
                // kept.
                Run(host, "item formCalendar " + first.ToString("yyyy-MM-dd"), "item formCalendar " + first.AddDays(1).ToString("yyyy-MM-dd"),
                    "tap continueButton", "wait", "tap backButton", "wait", "tap continueButton", "wait", "tap continueButton", "wait",
                    "type timeOffStep4and5_noteValueET Family trip", "tap timeOffStep4and5_continueButton", "wait");
                // Two days at 8:00 each sum to 16:00 hours.
                Assert.Contains("timeOffStep5_summaryValueTV TextView \"You're requesting 2 days off (16:00 hours).", host.Ask("screen"));

                // On the summary, the same continue button sends the request.
                Run(host, "tap timeOffStep4and5_continueButton", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Successfully added your requests.\"", host.Ask("screen"));
                // btnViewOverDue opens the list that holds the new request.
                Run(host, "dialog OK", "wait", "tap btnViewOverDue", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("activity TimeOffListActivity", screen);
                // The expected date uses the test process's long date format, so the host must
                // format dates the same way.
                Assert.Contains("] Vacation | " + first.ToLongDateString() + " | 8:00 Hours", screen);
                Assert.Contains("] Vacation | " + first.AddDays(1).ToLongDateString() + " | 8:00 Hours", screen);

                // A second request starts with no day, and carries only the day picked for it.
                Run(host, "back", "wait", "tap btnAdd", "wait", "tap btnPolicyType", "wait", "item listdailyCCs Vacation", "wait", "tap continue_buttonTA", "wait");
                // Still disabled, so none of the first request's days were carried over.
                Assert.Equal("error: continueButton is disabled", host.Ask("tap continueButton"));
                Run(host, "item formCalendar " + first.AddDays(7).ToString("yyyy-MM-dd"), "tap continueButton", "wait", "tap continueButton", "wait",
                    "tap timeOffStep4and5_continueButton", "wait");
                // One day gives 8:00 hours.
                Assert.Contains("timeOffStep5_summaryValueTV TextView \"You're requesting 1 days off (8:00 hours).", host.Ask("screen"));
            }
        }

        [Fact]
        public void TimeOffWithAnEmptyHoursFieldLeavesNoProgressDialogUp()
        {
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", "Lisa#2026", "TIME OFF");
                // "type hoursValueET " with nothing after the name empties the hours field before
                // continuing, so sending the request fails.
                Run(host, "tap btnAdd", "wait", "tap btnPolicyType", "wait", "item listdailyCCs Vacation", "wait", "tap continue_buttonTA", "wait",
                    "item formCalendar " + DateTime.Today.AddDays(33).ToString("yyyy-MM-dd"), "tap continueButton", "wait", "type hoursValueET ",
                    "tap continueButton", "wait", "tap timeOffStep4and5_continueButton", "wait", "tap timeOffStep4and5_continueButton", "wait");

                var screen = host.Ask("screen");
                // The failure shows the retry question.
                Assert.Contains("custMsgBox_Message TextView \"Something went wrong. Would you like to try again?\"", screen);
                // The progress text must be gone once the error dialog is up.
                Assert.DoesNotContain("Adding requests in progress...", screen);
            }
        }

        [Fact]
        public void GeneralRequestIsListedWithItsType()
        {
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", "Lisa#2026", "REQUESTS");
                // Picks "Schedule change", opens the start date and clears it, adds a note and
                // saves.
                Run(host, "tap btn_add_absence", "wait", "tap btnPolicyType", "wait", "item listdailyCCs Schedule change", "wait",
                    "tap txtStartDate", "wait", "tap btn_clear", "wait", "type txtNote Swap my Friday shift", "tap btnDone", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("fragment GeneralRequestsFragment", screen);
                // With the date cleared, the row is listed under today's date.
                Assert.Contains("] " + DateTime.Today.ToLongDateString() + " | Schedule change", screen);
            }
        }

        [Fact]
        public void ShiftCoverRequestIsListedWithItsPeople()
        {
            // Made before try; the finally removes the shift and any cover request left on it.
            var shift = AddJohnsLateShift();
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "john", "John#2026", "SCHEDULE");
                    ShowDay(host);
                    Run(host, "tap requestCoverTV", "wait");
                    // Three co-workers are offered before the search narrows them.
                    Assert.Contains("employeeSelectionLV ListView  3 rows", host.Ask("screen"));
                    Run(host, "type employeeSearchET Alice", "wait");
                    // The search is throttled, so the screen is polled until only Alice is left.
                    ScreenHolding(host, "employeeSelectionLV ListView  1 rows");
                    Run(host, "item employeeSelectionLV Alice", "wait", "tap nextButton", "wait");
                    Assert.Contains("requestCoverFromPplTV TextView \"You're requesting cover from 1 people.\"", host.Ask("screen"));
                    Run(host, "type Notesedittext Family event", "tap nextButton", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Successfully requested cover\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait", "tap EmSchedule_ivRequests", "wait");

                    var screen = host.Ask("screen");
                    Assert.Contains("activity ScheduleRequestsActivity", screen);
                    // The shift runs from 22:00 to 23:30, so the row shows 10:00 PM, 11:30 PM and
                    // a length of 1.5 hours.
                    Assert.Contains("] " + Day.ToString("ddd, MMMM dd, yyyy") + " | 10:00 PM | 11:30 PM | Requested cover from 1 people | 1.5", screen);

                    // The requester takes the request back from its details.
                    Run(host, "item scheduleReqCovereLV 1", "wait", "tap CancelRequestButton", "wait", "dialog Yes", "wait");
                    // The cancel from the details screen deletes the request on the server.
                    Assert.Contains("custMsgBox_Message TextView \"Successfully deleted the cover request\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait");
                    // Checked on the server, read as John.
                    Assert.Empty(CoverRequests(shift));
                }
            }
            finally
            {
                RemoveJohnsLateShift(shift);
            }
        }

        [Fact]
        public void CoWorkerAcceptsACoverRequest()
        {
            var shift = AddJohnsLateShift();
            try
            {
                // John's login, so the cover request that follows is put as John.
                ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
                // Asks employee 1003 to cover, the same ID that the trade test gives Emma's shift.
                new ApiProxy().ScheduleCover_PutAsync(new[] { new TimeClockScheduleCoverRequest { TimeClockScheduleID = shift.TimeClockScheduleID, EmployeeID = 1003, Notes = "Family event" } }).GetAwaiter().GetResult();
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "emma", "Emma#2026", "SCHEDULE");
                    // Opens the team's cover requests and their first row.
                    Run(host, "tap EmSchedule_ivRequests", "wait", "tap scheduleReqTeamRequestButtonTV", "wait", "item scheduleReqTeamCoverLV 1", "wait");
                    var screen = host.Ask("screen");
                    Assert.Contains("activity AcceptScheduleRequestsActivity", screen);
                    Assert.Contains("requestListItemEmployeeName TextView \"John Smith\"", screen);

                    Run(host, "tap coverRequestAcceptButton", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Successfully accepted the cover request\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait");
                    // Single also fails if accepting added or removed a request; the one left has
                    // status 2.
                    Assert.Equal(2, CoverRequests(shift).Single().Status);
                }
            }
            finally
            {
                RemoveJohnsLateShift(shift);
            }
        }

        [Fact]
        public void CoWorkerAcceptsATradeRequest()
        {
            var johns = AddJohnsLateShift();
            // Emma's 18:00 to 21:00 shift on the same day, with a fixed ID so Trades and the
            // cleanup find it.
            var emmas = new ScheduleDetail { TimeClockScheduleID = 990102, EmployeeID = 1003, Date = Day, TimeIn = Day.AddHours(18), TimeOut = Day.AddHours(21), IsAdd = true };
            // Added by supervisor Sam through the web service, like John's shift.
            new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1003, emmas.Serialize());
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "emma", "Emma#2026", "SCHEDULE");
                    ShowDay(host);
                    Run(host, "tap tradeShiftTV", "wait", "type employeeSearchET John", "wait");
                    // The throttled search is polled until John is the only row left.
                    Assert.Contains("TradeEmployeeSelectionLV ListView  1 rows", ScreenHolding(host, "TradeEmployeeSelectionLV ListView  1 rows"));
                    // The row's quick view opens on John's shift.
                    Run(host, "tap quickViewImageView", "wait");
                    Assert.Contains("quickViewEmployeeNameTextView TextView \"John Smith\"", host.Ask("screen"));
                    // After closing the quick view, John is picked and the two next taps send the
                    // trade.
                    Run(host, "tap quickViewModalCloseBtn", "wait", "item TradeEmployeeSelectionLV John", "wait", "tap nextButton", "wait", "tap nextButton", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Successfully requested trade\"", host.Ask("screen"));
                }
                // A new host, so John's login starts from the login screen.
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "john", "John#2026", "SCHEDULE");
                    Run(host, "tap EmSchedule_ivRequests", "wait", "tap scheduleReqTeamRequestButtonTV", "wait", "tap scheduleReqtradeButton", "wait");
                    // The trade tab's bubble counts the one pending trade.
                    Assert.Contains("scheduleReqTradeBubble Button \"1\"", host.Ask("screen"));
                    // Back on the team's covers, the team's trades are no longer shown beside them.
                    Run(host, "tap scheduleReqcoverButton", "wait");
                    // The cover tab must not still show the trade list.
                    Assert.DoesNotContain("scheduleReqTeamTradeLV", host.Ask("screen"));
                    Run(host, "tap scheduleReqtradeButton", "wait", "item scheduleReqTeamTradeLV Emma Worker", "wait");
                    Assert.Contains("acceptRequestPageLabelTV TextView \"Trade Request\"", host.Ask("screen"));
                    Run(host, "tap coverRequestAcceptButton", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Successfully accepted the trade request\"", host.Ask("screen"));
                    // Read as Emma, since Trades logs her in.
                    Assert.Equal(2, Trades(emmas).Single().Status);
                }
            }
            finally
            {
                // The trades go first, then Emma's shift, then John's shift with its cover
                // requests.
                new ApiProxy().ScheduleTrade_DeleteAsync(Trades(emmas).Select(t => t.TimeClockScheduleTradeRequestID)).GetAwaiter().GetResult();
                // The same detail sent again with IsDelete set removes the shift.
                emmas.IsDelete = true;
                new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1003, emmas.Serialize());
                RemoveJohnsLateShift(johns);
            }
        }

        [Fact]
        public void OpenShiftIsRequestedFromTheSchedule()
        {
            // Sam's login, so the shift below is saved as the supervisor.
            ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
            // Saved the way the supervisor's schedule screen saves it, in division 1.
            ZalroTro.Mobile.Shared.GlobalContext.SelectedDivisionId = 1;
            // A shift from 21:00 to 23:00 on Day with no employee set; the returned ID is used for
            // the checks and the cleanup.
            var shiftId = ScheduleSyncTask.SaveSchedule(new TimeClockSchedule { StartTime = Day.AddHours(21), EndTime = Day.AddHours(23), JobID = 21 }).GetAwaiter().GetResult();
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "john", "John#2026", "SCHEDULE");
                    ShowDay(host);
                    // John has no shift on Day, only the open one is offered.
                    Assert.Contains("txtEmptySchedulesTopLine TextView \"No schedule\"", host.Ask("screen"));
                    Run(host, "tap EmSchedule_btnOpenShifts", "wait");
                    Assert.Contains("EmSchedule_lvOpenShifts ListView  1 rows", host.Ask("screen"));
                    // Confirming takes the shift, which sends a request for a supervisor to
                    // review.
                    Run(host, "tap TakeShiftTV", "wait", "dialog Yes", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Your request to take the open shift has been sent and will be reviewed by a supervisor.\"", host.Ask("screen"));
                    Run(host, "dialog OK", "wait", "tap EmSchedule_ivRequests", "wait", "tap scheduleReqOpensShiftsButton", "wait");
                    // The last column, 2, matches the shift's length of 23 minus 21 hours.
                    Assert.Contains("] " + Day.ToString("ddd, MMMM dd, yyyy") + " | 9:00 PM | 11:00 PM | 2", host.Ask("screen"));
                }
            }
            finally
            {
                // Sam logs in again so the cleanup runs as the supervisor, whatever login the test
                // left.
                ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
                var requests = new ApiProxy().ScheduleOpenShifts_GetOpenShiftRequestsForScheduleAsync(shiftId, null).GetAwaiter().GetResult();
                // Open-shift requests are deleted before the shift, in division 1 like the save.
                new ApiProxy().ScheduleOpenShifts_DeleteAsync(requests.Items.Select(r => r.TimeClockScheduleOpenShiftRequestID), 1).GetAwaiter().GetResult();
                new ApiProxy().Schedule_DeleteSchedulesAsync(new DeleteSchedulesParameter { OnlyDeleteThisID = shiftId }, 1).GetAwaiter().GetResult();
            }
        }

        /// <summary>Closing an open shift whose request the supervisor has already ticked closes it.</summary>
        [Fact]
        public void SupervisorClosesAnOpenShiftWithAPickedRequest()
        {
            // Saved the same way as in the previous test, as Sam in division 1.
            ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
            ZalroTro.Mobile.Shared.GlobalContext.SelectedDivisionId = 1;
            var shiftId = ScheduleSyncTask.SaveSchedule(new TimeClockSchedule { StartTime = Day.AddHours(21), EndTime = Day.AddHours(23), JobID = 21 }).GetAwaiter().GetResult();
            try
            {
                // John, employee 1004, asks for the open shift through the API.
                ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
                new ApiProxy().ScheduleOpenShifts_PutAsync(new TimeClockScheduleOpenShiftRequest { TimeClockScheduleID = shiftId, EmployeeID = 1004 }, null).GetAwaiter().GetResult();
                using (var host = new AppHost(_server))
                {
                    // SignIn also dismisses the push question before the supervisor's menu is
                    // opened.
                    SignIn(host, "sam", "Super#2026", "btnSupervisor");
                    // Ticks the one request in the open shift's list, then closes the shift and
                    // confirms.
                    Run(host, "tap btnToggle", "wait", "item list_drawer SCHEDULE", "wait", "tap requestsIconButton", "wait", "tap opensShiftsButton", "wait",
                        "check checkBoxOne", "wait", "tap closeShiftLL", "wait", "dialog Yes", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Successfully updated status for open shift requests\"", host.Ask("screen"));
                }
                // Sam again, because John's login was the last one.
                ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
                // Exactly one request, whose status after closing is 5.
                Assert.Equal(5, new ApiProxy().ScheduleOpenShifts_GetOpenShiftRequestsForScheduleAsync(shiftId, null).GetAwaiter().GetResult().Items.Single().Status);
            }
            finally
            {
                // The same cleanup as the open-shift test: first the requests, then the shift.
                ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
                var requests = new ApiProxy().ScheduleOpenShifts_GetOpenShiftRequestsForScheduleAsync(shiftId, null).GetAwaiter().GetResult();
                new ApiProxy().ScheduleOpenShifts_DeleteAsync(requests.Items.Select(r => r.TimeClockScheduleOpenShiftRequestID), 1).GetAwaiter().GetResult();
                new ApiProxy().Schedule_DeleteSchedulesAsync(new DeleteSchedulesParameter { OnlyDeleteThisID = shiftId }, 1).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// The shift requests' day: the next Saturday or Sunday after today, when neither John nor Emma has a seeded
        /// shift, in the week the employee's schedule loads (its Sunday to six days on), and never already begun.
        /// </summary>
        internal static DateTime Day => DateTime.Today.AddDays(DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? 1 : 6 - (int)DateTime.Today.DayOfWeek);

        /// <summary>Picks the day in the schedule's calendar, as a user does.</summary>
        internal static void ShowDay(AppHost host)
        {
            // The day is typed into the date picker as yyyy-MM-dd.
            Run(host, "tap EmSchedule_ivCalendar", "wait", "type datepicker " + Day.ToString("yyyy-MM-dd"), "tap btn_ok", "wait");
        }

        /// <summary>The supervisor puts John on a late shift on the day; it and its requests go again afterwards.</summary>
        internal static ScheduleDetail AddJohnsLateShift()
        {
            // From 22:00 to 23:30 on Day; the fixed ID lets CoverRequests and the removal find it
            // again.
            var shift = new ScheduleDetail { TimeClockScheduleID = 990101, EmployeeID = 1004, Date = Day, TimeIn = Day.AddHours(22), TimeOut = Day.AddHours(23.5), IsAdd = true };
            // Saved as Sam for employee 1004 through the web service.
            new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1004, shift.Serialize());
            return shift;
        }

        /// <summary>
        /// Reads the cover requests on the shift as John.
        /// </summary>
        internal static System.Collections.Generic.List<TimeClockScheduleCoverRequest> CoverRequests(ScheduleDetail shift)
        {
            // This login stays in place for the proxy calls made after it.
            ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
            return new ApiProxy().ScheduleCover_GetCoverRequestsForScheduleAsync(shift.TimeClockScheduleID, null).GetAwaiter().GetResult().Items.ToList();
        }

        /// <summary>
        /// Reads the trade requests on the shift as Emma.
        /// </summary>
        private static System.Collections.Generic.List<TimeClockScheduleTradeRequest> Trades(ScheduleDetail shift)
        {
            ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", "Employee").GetAwaiter().GetResult();
            return new ApiProxy().ScheduleTrade_GetTradeRequestsForScheduleAsync(shift.TimeClockScheduleID, null).GetAwaiter().GetResult().Items.ToList();
        }

        internal static void RemoveJohnsLateShift(ScheduleDetail shift)
        {
            // CoverRequests logs John in, so the delete runs as John, before the shift itself
            // goes.
            new ApiProxy().ScheduleCover_DeleteAsync(CoverRequests(shift).Select(c => c.TimeClockScheduleCoverRequestID)).GetAwaiter().GetResult();
            // The detail still holds the shift's ID and times, so sending it again with IsDelete
            // removes that same shift.
            shift.IsDelete = true;
            new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1004, shift.Serialize());
        }
    }
}
