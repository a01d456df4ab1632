/*
 * Walks the supervisor's everyday jobs through AppHost, using Run steps that include explicit
 * waits between actions. Some tests first prepare server data directly, creating shifts through
 * TimeCardService or cover requests through ApiProxy. They remove that data in a finally block, so
 * a failed assertion still leaves the schedule as it was. ApiLoginTask.DoApiLogin is called again
 * before each group of ApiProxy calls meant for a different employee. Hours reads the day's total
 * from the schedule screen, so checks compare totals before and after a change rather than fixed
 * values.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using WebService.ZalroTroMobileTimeCardService;
using Xunit;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ScheduleDetail = ZalroTro.Presentation.Mobile.ScheduleDetail;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The supervisor's working jobs (punch, schedule, shift requests, payroll run, notices, team), each the
    /// way a user goes: sign in as sam, pick the job in the side menu and walk its screens.
    /// </summary>
    [Collection("Server")]
    public class SupervisorWorkJobsTests
    {
        /// <summary>
        /// Server address for every AppHost here; null when the environment variable is unset.
        /// </summary>
        private readonly string _server;

        /// <summary>
        /// The injected Server collection fixture keeps these tests from running in parallel with
        /// the collection's other classes.
        /// </summary>
        public SupervisorWorkJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void PunchInRecordsThePunchOfTheCheckedEmployee()
        {
            using (var host = new AppHost(_server))
            {
                // The punch list starts with the admin employee. Checking that row and tapping In
                // opens the In punch form.
                Assert.Matches(@"\[1\] Alice Admin \|", OpenSupervisorJob(host, "PUNCH"));
                Run(host, "item timesheet_employeeList Alice Admin", "wait", "tap btnIn", "wait");
                Assert.Contains("txtTopLable TextView \"In\"", host.Ask("screen"));

                // Submitting with a note must report the recorded In punch for that employee.
                Run(host, "type txtNote Forgot badge", "tap btnSubmit", "wait");

                Assert.Contains("Successful punch. Alice Admin: In punch recorded", host.Ask("screen"));
            }
        }

        [Fact]
        public void AddedShiftShowsInTheSchedule()
        {
            using (var host = new AppHost(_server))
            {
                // Records the total before adding, so the later check is relative and holds
                // whatever shifts other tests left for today.
                var hoursBefore = Hours(OpenSupervisorJob(host, "SCHEDULE"));
                Run(host, "tap addImageView", "wait", "type EmployeeSearch Alice", "wait");
                // The search must narrow the employee list to a single row before the selection
                // steps.
                ScreenHolding(host, "EmployeeListView ListView  1 rows");
                Run(host, "tap SelectNoneAllButton", "wait", "check checkBox1", "wait", "tap ContinueButton", "wait");
                Assert.Contains("employeeNameTV TextView \"Alice Admin\"", host.Ask("screen"));

                // Saving asks how to save; choosing Publish must report success, and OK then shows
                // the confirmation list.
                Run(host, "type notesValueET Inventory count", "tap saveIB", "wait", "dialog Publish", "wait");
                Assert.Contains("Schedule saved successfully!", host.Ask("screen"));
                Run(host, "dialog OK", "wait");
                // The schedule confirms the added shift with its employee and times.
                Assert.Matches(@"recyclerView RecyclerView  1 rows\s+\[1\] \d+:\d\d [AP]M - \d+:\d\d [AP]M \| Alice Admin", host.Ask("screen"));
                Run(host, "tap okButton", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("fragment SvScheduleFragment", screen);
                // The new shift must add 16 hours to the day's total, and its own row must show
                // 16.
                Assert.Equal(hoursBefore + 16, Hours(screen));
                Assert.Matches(@"Alice Admin \| \d+:\d\d [AP]M \| \d+:\d\d [AP]M \| 16 \|", screen);
            }
        }

        [Fact]
        public void ScheduleTotalCountsTheMinutesOfEachShift()
        {
            // Sam and Emma get a 9:00 to 10:15 shift today: the day's total grows by 2.5 hours, not 2; they go again afterwards.
            double hoursBefore;
            using (var host = new AppHost(_server))
                hoursBefore = Hours(OpenSupervisorJob(host, "SCHEDULE"));
            // Builds two shifts with ids of 990300 plus the employee id (991302 and 991303). Each
            // runs from 9:00 to 10.25 hours, that is 10:15, which is 1.25 hours, so 2.5 together.
            // A total that dropped the minutes would grow by only 2.
            var shifts = new[] { 1002, 1003 }.Select(e => new ScheduleDetail { TimeClockScheduleID = 990300 + e, EmployeeID = e, Date = DateTime.Today, TimeIn = DateTime.Today.AddHours(9), TimeOut = DateTime.Today.AddHours(10.25), IsAdd = true }).ToList();
            // Each shift is sent serialized with IsAdd set, under the supervisor's sign-in.
            shifts.ForEach(s => new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", s.EmployeeID, s.Serialize()));
            try
            {
                // A fresh host reads the schedule again once the shifts exist.
                using (var host = new AppHost(_server))
                    Assert.Equal(hoursBefore + 2.5, Hours(OpenSupervisorJob(host, "SCHEDULE")));
            }
            finally
            {
                // Sending the same objects with IsDelete set removes them. This sits in finally so
                // it runs even when the check fails.
                shifts.ForEach(s => { s.IsDelete = true; new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", s.EmployeeID, s.Serialize()); });
            }
        }

        [Fact]
        public void ShiftRequestsShowCoverTradeAndOpenShiftTabs()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "SCHEDULE");
                // The requests screen opens on the cover tab, which must be empty here.
                Run(host, "tap requestsIconButton", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("activity SvScheduledRequestsActivity", screen);
                Assert.Contains("No Cover Requests", screen);

                // The open-shift tab must be empty too.
                Run(host, "tap opensShiftsButton", "wait");

                Assert.Contains("No Open Shift Requests", host.Ask("screen"));
            }
        }

        [Fact]
        public void SearchOnTheEmptyTradeTabKeepsTheScreen()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "SCHEDULE");
                Run(host, "tap requestsIconButton", "wait", "tap tradeButton", "wait");
                Assert.Contains("No Trade Requests", host.Ask("screen"));

                // The search runs on a one-second throttle.
                Run(host, "type employeeSearchET Emma", "wait");
                // Sleeps past the one-second throttle so the search actually fires, then waits
                // again. The check is that no app exception was logged and the screen stayed.
                System.Threading.Thread.Sleep(1500);
                Run(host, "wait");
                Assert.DoesNotContain("app exception", host.Errors);
                Assert.Contains("activity SvScheduledRequestsActivity", host.Ask("screen"));
            }
        }

        [Fact]
        public void ApprovedCoverRequestLeavesThePendingList()
        {
            // Emma asks John to cover her shift five Mondays on and John offers; the request goes again afterwards.
            var day = DateTime.Today.AddDays(36 - (int)DateTime.Today.DayOfWeek);
            ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", "Employee").GetAwaiter().GetResult();
            // That day's schedule for employee 1003 must hold exactly one shift, or Single throws.
            var shift = new ApiProxy().ScheduleChunk_GetChunkAsync(day, ScheduleSearchFieldType.EmployeeID, new[] { 1003 }, null, null, day, null, null, null, null, null).GetAwaiter().GetResult().Schedules.Single();
            // Asks employee 1004 to cover that shift.
            new ApiProxy().ScheduleCover_PutAsync(new[] { new TimeClockScheduleCoverRequest { TimeClockScheduleID = shift.TimeClockScheduleID, EmployeeID = 1004 } }).GetAwaiter().GetResult();
            ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
            // Signed in as the covering employee, finds the request for that shift and changes its
            // status with the value 1.
            var cover = new ApiProxy().ScheduleCover_GetAsync(1004, null).GetAwaiter().GetResult().Items.Single(r => r.TimeClockScheduleID == shift.TimeClockScheduleID);
            new ApiProxy().ScheduleRequestsStatusChange_UpdateCoverRequestStatusAsync(cover.TimeClockScheduleCoverRequestID, 1, null).GetAwaiter().GetResult();
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenSupervisorJob(host, "SCHEDULE");
                    Run(host, "tap requestsIconButton", "wait");
                    // The pending row must show the day written out in full, 7:00 AM to 3:30 PM,
                    // 8.5 hours and the covering employee's name.
                    Assert.Contains("] " + day.ToString("dddd, MMMM dd, yyyy") + " | 7:00 AM | 3:30 PM | 8.5 | Smith, John |", host.Ask("screen"));
                    // Approve is not visible until the covering checkbox is ticked, so this tap
                    // must fail.
                    Assert.StartsWith("error: no visible view", host.Ask("tap approveButton"));

                    Run(host, "check checkboxCovering", "wait", "tap approveButton", "wait", "dialog OK", "wait");

                    var screen = host.Ask("screen");
                    // After approval the pending list is empty, and the row shows initials instead
                    // of the full name.
                    Assert.Contains("coverLV RadListView  0 rows", screen);
                    Assert.Contains("] " + day.ToString("dddd, MMMM dd, yyyy") + " | 7:00 AM | 3:30 PM | 8.5 | JS", screen);
                }
            }
            finally
            {
                // Signed in again as the requester, deletes the request even when an assertion
                // failed.
                ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", "Employee").GetAwaiter().GetResult();
                new ApiProxy().ScheduleCover_DeleteAsync(new[] { cover.TimeClockScheduleCoverRequestID }).GetAwaiter().GetResult();
            }
        }

        [Fact]
        public void CopiedWeekShowsInALaterWeek()
        {
            // The first of a month that is a weekday, seven weeks on or later: past the seeded schedule, so Emma's
            // copied week is all its week holds. The month list (row 13 is this month) shows that day.
            var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
            while (day < DateTime.Today.AddDays(49) || day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) day = day.AddMonths(1);
            // The loop before this line moves month by month to a first-of-month at least 49 days
            // ahead and not on a weekend. This takes that week's Monday: a Wednesday goes back 2
            // days. Sunday is excluded, so the result never jumps a week forward.
            var monday = day.AddDays(1 - (int)day.DayOfWeek);
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "SCHEDULE");
                // Copies the chosen week for the one employee picked from the list. The summary
                // must count five shifts for one employee, one per weekday of that week.
                Run(host, "tap copyShiftImageView", "wait", "tap weekCopyRL", "wait", "item calendar " + monday.ToString("yyyy-MM-dd"), "tap continueButton", "wait",
                    "tap SelectNoneAllButton", "wait", "tap SelectNoneAllButton", "wait", "item EmployeeListView Emma", "wait", "tap ContinueButton", "wait");
                Assert.Contains("You will create 5 shifts for 1 employees", host.Ask("screen"));

                // Row 13 of the month gallery is this month, so the row is 13 plus the months
                // between. Four months on in the same year gives 17; January seen from October
                // gives 13 + 12 + 1 − 10 = 16.
                Run(host, "tap createScheduleButton", "wait", "dialog OK", "wait",
                    "item monthGallery " + (13 + (day.Year - DateTime.Today.Year) * 12 + day.Month - DateTime.Today.Month), "wait");

                var screen = host.Ask("screen");
                // The later week must hold the copied shift and no other employee's.
                Assert.Contains("Emma Worker | 7:00 AM | 3:30 PM | 8.5 |", screen);
                Assert.DoesNotContain("Sam Super", screen);
            }
        }

        [Fact]
        public void EmployeeFilterShowsOnlyThePickedEmployee()
        {
            // The schedule shows today, which may have no seeded shift: Sam and Emma get one; they go again afterwards.
            var shifts = new[] { 1002, 1003 }.Select(e => new ScheduleDetail { TimeClockScheduleID = 990200 + e, EmployeeID = e, Date = DateTime.Today, TimeIn = DateTime.Today.AddHours(9), TimeOut = DateTime.Today.AddHours(11), IsAdd = true }).ToList();
            shifts.ForEach(s => new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", s.EmployeeID, s.Serialize()));
            try
            {
                using (var host = new AppHost(_server))
                {
                    Assert.Contains("Sam Super |", OpenSupervisorJob(host, "SCHEDULE"));
                    // After the filter is applied with one employee picked, only that employee's
                    // rows may remain.
                    Run(host, "tap employeeFilterButton", "wait", "tap selectAllButton", "wait", "item employeeListView Emma", "wait", "tap okButton", "wait");

                    var screen = host.Ask("screen");
                    Assert.Contains("Emma Worker |", screen);
                    Assert.DoesNotContain("Sam Super", screen);
                }
            }
            finally
            {
                // Deletes both shifts in finally, whatever the assertions did.
                shifts.ForEach(s => { s.IsDelete = true; new TimeCardService().SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", s.EmployeeID, s.Serialize()); });
            }
        }

        [Fact]
        public void RunPayrollGoesFromPayEntriesThroughPreviewToProcessed()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "RUN PAYROLL");
                // Opens the first pay period and walks the start screens to step 2. There the
                // hourly employee's row must show a 22.50 rate and whole hours.
                Run(host, "item saccruallistView 1", "wait", "tap RL4", "wait", "tap btnStart", "wait", "tap btnSave", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("activity RunPayroll_Step2", screen);
                Assert.Matches(@"Worker, Emma \| .*22\.50 / hr \| \d+ / hrs", screen);

                // Saving step 2 opens the preview with net and gross for that employee.
                Run(host, "tap btnSave", "wait");
                screen = host.Ask("screen");
                Assert.Contains("activity RunPayroll_Step3", screen);
                Assert.Matches(@"Worker , Emma \| .*/Net \| .*/Gross", screen);

                // Back, then save confirmed with Continue, must end on step 4.
                Run(host, "tap btnBack", "wait", "tap btnSave", "wait", "dialog Continue", "wait");

                screen = host.Ask("screen");
                Assert.Contains("activity RunPayroll_Step4", screen);
                // The cash total must start with a nonzero digit, so an all-zero payroll fails the
                // match.
                Assert.Matches(@"lblPayrollCash TextView "".*[1-9][\d,]*\.\d\d""", screen);
            }
        }

        [Fact]
        public void NoticesShowsTheTaxNoticesAndTheUpload()
        {
            using (var host = new AppHost(_server))
            {
                // The notices job opens its list fragment, and upload starts the first step of the
                // notice form.
                Assert.Contains("fragment SvPayrollNoticesFragment", OpenSupervisorJob(host, "NOTICES"));
                Run(host, "tap uploadButton", "wait");

                Assert.Contains("activity SvPayrollNoticeStep1Activity", host.Ask("screen"));
            }
        }

        [Fact]
        public void MyTeamOpensAnEmployeesHrData()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "MY TEAM");
                // Opening the employee shows the name as "last, first" and the job title.
                Run(host, "item employeelistView Worker", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("tvEmployeeNameHeader TextView \"Worker, Emma\"", screen);
                Assert.Contains("tvEmployeeJobTitle TextView \"Assembler\"", screen);

                // The Taxes task must open the withholding screen with a federal section.
                Run(host, "item LvEmployeeTaskItems Taxes", "wait");

                screen = host.Ask("screen");
                Assert.Contains("activity EmployeeTaxesWithholding", screen);
                Assert.Contains("Federal Withholding", screen);
            }
        }

        /// <summary>The day's total hours; a day without shifts shows " hrs".</summary>
        private static double Hours(string screen) => double.TryParse(Regex.Match(screen, @"hoursTextView TextView ""([\d.]*) hrs""").Groups[1].Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var hours) ? hours : 0;
    }
}
