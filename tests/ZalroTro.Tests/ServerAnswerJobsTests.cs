/*
 * Runs jobs whose effect must come back from the server the way other screens or other users read
 * it. A supervisor's punches, dependents and shifts are checked on review screens and in the
 * employee's own app, and REST requests made as one user are checked as another. Setup and cleanup
 * go straight through the SOAP TimeCardService or the REST ApiProxy. One server process serves the
 * whole collection, so jobs that add shifts delete them in finally, matched by employee and exact
 * times.
 */
using System;
using System.Globalization;
using System.Linq;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// Jobs whose result depends on the server answering in the app's own terms: what a screen sends comes back
    /// the way the screens read it, driven through the host from the login.
    /// </summary>
    [Collection("Server")]
    public class ServerAnswerJobsTests
    {
        private readonly string _server;

        /// <summary>
        /// The unused fixture parameter only makes xUnit start the server before ZALROTRO_SERVER is
        /// read.
        /// </summary>
        public ServerAnswerJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void DashboardNoPunchEqualsTheDailyDetails()
        {
            using (var host = new AppHost(_server))
            {
                var dashboard = OpenSupervisorJob(host, "HOME");
                // Group 1 holds the digits of the dashboard's "N No Punch" label. Daily Details
                // must show the same count as its no-punch button label, followed by a space.
                var noPunch = System.Text.RegularExpressions.Regex.Match(dashboard, "noPunchChartTv TextView \"(\\d+) No Punch\"").Groups[1].Value;
                Run(host, "tap btnToggle", "wait", "item list_drawer DAILY DETAILS", "wait");

                Assert.Contains("btnNoPunchStatus Button \"" + noPunch + " \"", host.Ask("screen"));
            }
        }

        [Fact]
        public void SupervisorTransferSplitsTheDayAndKeepsTheDepartment()
        {
            using (var host = new AppHost(_server))
            {
                // John has no seeded punch today: an in at 1:00 to Shipping, a transfer at 2:00 to Production, an out at 3:30.
                OpenSupervisorJob(host, "PUNCH");
                Run(host, "item timesheet_employeeList John Smith", "wait");
                // Each string splits on spaces into button, time and cost center code. "btnOut
                // 03:30 " ends in a space, so its third part is empty and the cost center step is
                // skipped for the out punch.
                foreach (var punch in new[] { "btnIn 01:00 SHP", "btnTransfer 02:00 PRD", "btnOut 03:30 " })
                {
                    var p = punch.Split(' ');
                    Run(host, "tap " + p[0], "wait", "tap clockLayout", "wait", "type timePicker " + p[1], "tap btnSetDateTime", "wait");
                    if (p[2] != "") Run(host, "item listView 1", "wait", "item listdailyCCs " + p[2], "wait");
                    Run(host, "tap btnSubmit", "wait", "dialog Ok", "wait");
                }
                // The day is picked by today's date in MM/dd/yyyy, formatted with the invariant
                // culture, so the test machine's culture cannot change the text looked for.
                Run(host, "tap toggle_burger_button", "wait", "item list_drawer REVIEW TIMESHEETS", "wait", "item employeelistView John Smith", "wait",
                    "item ApprovalListView " + DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), "wait");

                var day = host.Ask("screen");
                // The transfer shows as an out and an in at 2:00, giving four rows. Worked time is
                // 1:00 to 2:00 plus 2:00 to 3:30, so 1 + 1.5 = 2.5 hours, shown as 2:30.
                Assert.Contains("timelistView ListView  4 rows\n    [1] Time In | 1:00 AM\n    [2] Time Out | 2:00 AM\n    [3] Time In | 2:00 AM\n    [4] Time Out | 3:30 AM", day);
                Assert.Contains("txtHours TextView \"2:30\"", day);
                Run(host, "item timelistView 1", "wait");
                // The first punch keeps the department picked for it; the third, the transfer's in
                // half, must carry the one picked at the transfer.
                Assert.Contains("costcenter1_value TextView \"Shipping\"", host.Ask("screen"));
                // Both halves of the transfer and a seeded punch (the period before) open their details too.
                Run(host, "tap custMsgBox_OkButton", "wait", "item timelistView 2", "wait");
                Assert.Contains("punchLayoutEvent TextView \"Out Punch\"", host.Ask("screen"));
                Run(host, "tap custMsgBox_OkButton", "wait", "item timelistView 3", "wait");
                Assert.Contains("costcenter1_value TextView \"Production\"", host.Ask("screen"));
                // The seeded punch is matched only on its 3:00 PM time; the date part may be any
                // digits and slashes.
                Run(host, "tap custMsgBox_OkButton", "wait", "back", "wait", "tap btnNext", "wait", "item ApprovalListView Work 8:00", "wait", "item timelistView 1", "wait");
                Assert.Matches("punchLayoutTime TextView \"[0-9/]+ 3:00 PM\"", host.Ask("screen"));
            }
        }

        [Fact]
        public void DependentsSamAddsAndEditsForJohnAreJohns()
        {
            using (var host = new AppHost(_server))
            {
                // Signed in through the supervisor job, this adds a child dependent for the
                // employee found by surname, then reopens it and changes the first name; this host
                // makes no assertion.
                OpenSupervisorJob(host, "MY TEAM");
                Run(host, "item employeelistView Smith", "wait", "item LvEmployeeTaskItems Dependents", "wait", "tap add_dependent", "wait", "tap relationshipEditText", "wait",
                    "item custom_dialog_list Child", "wait", "type firstNameEditText Noor", "type lastNameEditText Smith", "tap rightButton", "wait",
                    "item dependents_list_view Noor Smith", "wait", "tap rightButton1", "wait", "type firstNameEditText Noora", "tap rightButton", "wait");
            }
            // The second host starts after the first is disposed and signs in as the employee.
            // Seeing the edited first name on the employee's own list shows the supervisor's add
            // and edit were stored under that employee.
            using (var host = new AppHost(_server))
            {
                SignIn(host, "john", "John#2026", "login_button");
                Run(host, "tap btnToggle", "wait", "tap relativeLayout", "wait", "tap profileButton", "wait", "item LvEmployeeTaskItems Dependents", "wait");
                Assert.Contains("Name: Noora Smith | Child", host.Ask("screen"));
            }
        }

        [Fact]
        public void SecondPayEntryOfAnEmployeeIsPayTwo()
        {
            using (var host = new AppHost(_server))
            {
                // The third pay period, as the long-press delete test; the added entry goes again.
                OpenSupervisorJob(host, "RUN PAYROLL");
                // The third row of the periods list is opened and started. The entry added for the
                // employee is expected to be numbered Pay # 2, and holding it asks to delete it
                // under that number.
                Run(host, "item saccruallistView 3", "wait", "tap RL4", "wait", "tap btnStart", "wait", "tap btnSave", "wait", "tap addButton", "wait",
                    "item employeelist Emma Worker", "wait", "hold payEntryList Pay # 2", "wait");
                Assert.Contains("\"Are you sure you want to delete Pay # 2 for Emma , Worker?\"", host.Ask("screen"));
                Run(host, "dialog Continue", "wait");
            }
        }

        [Fact]
        public void ShiftTypedInTheScheduleKeepsItsTimesThroughEditsAndPublish()
        {
            // The finally block removes the shift even when an assertion fails, so a rerun or a
            // later schedule test starts without it.
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenSupervisorJob(host, "SCHEDULE");
                    AddShift(host, "John", "08:00", "12:30");
                    // Saved unpublished, then edited twice without a change; on a weekday others have shifts too, so only John's show.
                    Run(host, "tap employeeFilterButton", "wait", "tap selectAllButton", "wait", "item employeeListView John", "wait", "tap okButton", "wait");
                    for (var i = 0; i < 2; i++)
                        Run(host, "tap toggleMenu", "wait", "tap editButton", "wait", "tap saveIB", "wait", "tap saveandclose", "wait", "dialog OK", "wait",
                            "tap employeeFilterButton", "wait", "tap okButton", "wait");
                    var screen = host.Ask("screen");
                    // 08:00 to 12:30 is 4.5 hours. [off] marks the shift unpublished and the
                    // publish count is 1, so the employee's own schedule, opened in a second host
                    // alongside, must not show it yet.
                    Assert.Contains("John Smith | 8:00 AM | 12:30 PM | 4.5 | JS | [off]", screen);
                    Assert.Contains("publishCountTextView TextView \"1\"", screen);
                    using (var john = new AppHost(_server))
                        Assert.DoesNotContain("] 8:00 | 12:30 |", OpenMenuItem(john, "john", "John#2026", "SCHEDULE"));

                    // Publishing through the menu flips the shift to [on] and brings the count
                    // back to 0; after that the employee's schedule lists it.
                    Run(host, "tap menuButton", "wait", "tap publishRelativeLayout", "wait", "dialog Publish", "wait", "dialog OK", "wait");
                    screen = host.Ask("screen");
                    Assert.Contains("John Smith | 8:00 AM | 12:30 PM | 4.5 | JS | [on]", screen);
                    Assert.Contains("publishCountTextView TextView \"0\"", screen);
                }
                using (var host = new AppHost(_server))
                    Assert.Contains("] 8:00 | 12:30 | AM | PM | 4.5", OpenMenuItem(host, "john", "John#2026", "SCHEDULE"));
            }
            finally
            {
                // 12.5 is 12:30 in hours after midnight, matching the shift typed above.
                DeleteTodaysShifts(1004, 8, 12.5);
            }
        }

        /// <summary>Adds a shift from and to the typed times for the one employee the search finds, saved unpublished; closes the confirmation.</summary>
        private static void AddShift(AppHost host, string employee, string from, string to)
        {
            Run(host, "tap addImageView", "wait", "type EmployeeSearch " + employee, "wait");
            // The search must leave a one-row list, so checkBox1 is that employee;
            // SelectNoneAllButton clears any selection before it is checked.
            ScreenHolding(host, "EmployeeListView ListView  1 rows");
            Run(host, "tap SelectNoneAllButton", "wait", "check checkBox1", "wait", "tap ContinueButton", "wait",
                "tap startDatePickerIB", "wait", "type timePicker " + from, "tap okButton", "wait", "tap endDatePickerIB", "wait", "type timePicker " + to, "tap okButton", "wait",
                "tap saveIB", "wait", "tap saveandclose", "wait", "dialog OK", "wait", "tap okButton", "wait");
        }

        /// <summary>Deletes the employee's shifts today that run from one hour to the other.</summary>
        private static void DeleteTodaysShifts(int employeeID, double fromHour, double toHour)
        {
            var service = new TimeCardService();
            // Fetches today's schedule for the employee as the supervisor through the SOAP
            // service. It keeps only shifts whose times equal today plus the given hours exactly
            // and deletes every match, so leftovers of an earlier run go too. With no match,
            // nothing is sent.
            foreach (var shift in Presentation.Mobile.ScheduleFull.GetInstance(service.GetScheduleDetailsFull("sam@demo", "Super#2026", "Supervisor", DateTime.Today, DateTime.Today, employeeID)).ScheduleDetials
                .Where(s => s.TimeIn == DateTime.Today.AddHours(fromHour) && s.TimeOut == DateTime.Today.AddHours(toHour)))
            {
                shift.IsDelete = true;
                service.SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", employeeID, shift.Serialize());
            }
        }

        [Fact]
        public void QuickViewSwitchPublishesTheShift()
        {
            try
            {
                using (var host = new AppHost(_server))
                {
                    // An early shift for Alice is saved unpublished: the first card's first shift. Its quick view switch publishes it.
                    OpenSupervisorJob(host, "SCHEDULE");
                    AddShift(host, "Alice", "05:00", "06:00");
                    // 05:00 to 06:00 is 1 hour, saved unpublished, shown as [off].
                    Assert.Contains("Alice Admin | 5:00 AM | 6:00 AM | 1 | AA | [off]", host.Ask("screen"));
                    // Checking the quick view switch publishes at once; the success message box is
                    // still open when the test ends.
                    Run(host, "tap toggleMenu", "wait", "tap quickViewButton", "wait", "check quickViewPublishedSwitch", "wait");
                    Assert.Contains("custMsgBox_Message TextView \"Schedule published successfully!\"", host.Ask("screen"));
                }
            }
            finally
            {
                DeleteTodaysShifts(1001, 5, 6);
            }
        }

        [Fact]
        public void AcceptedCoverShowsAsWaitingForManagerApproval()
        {
            var shift = EmployeeRequestJobsTests.AddJohnsLateShift();
            try
            {
                // Each DoApiLogin switches whose identity the following ApiProxy calls use. The
                // employee asks for cover for the shift, another employee accepts it, and the
                // supervisor looks last.
                ApiLoginTask.DoApiLogin("john@demo", "John#2026", "Employee").GetAwaiter().GetResult();
                new ApiProxy().ScheduleCover_PutAsync(new[] { new TimeClockScheduleCoverRequest { TimeClockScheduleID = shift.TimeClockScheduleID, EmployeeID = 1003, Notes = "Family event" } }).GetAwaiter().GetResult();
                // Single throws unless exactly one cover request exists for the shift, so a
                // leftover from an earlier run fails the test here.
                var request = EmployeeRequestJobsTests.CoverRequests(shift).Single();
                // Emma accepts: AcceptScheduleRequestsActivity sends Approved.
                ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", "Employee").GetAwaiter().GetResult();
                Assert.True(new ApiProxy().ScheduleRequestsStatusChange_UpdateCoverRequestStatusAsync(request.TimeClockScheduleCoverRequestID, (int)Mobile.Shared.Enums.ScheduleRequestStatus.Approved, null).GetAwaiter().GetResult());

                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "john", "John#2026", "SCHEDULE");
                    EmployeeRequestJobsTests.ShowDay(host);
                    Run(host, "tap EmSchedule_ivRequests", "wait");
                    // After acceptance, the employee's requests list shows the shift from 10:00 PM
                    // to 11:30 PM, 1.5 hours, as waiting for manager approval, dated with the Day
                    // value of EmployeeRequestJobsTests.
                    Assert.Contains("] " + EmployeeRequestJobsTests.Day.ToString("ddd, MMMM dd, yyyy") + " | 10:00 PM | 11:30 PM | Waiting for manager approval | 1.5", host.Ask("screen"));
                }
                // The supervisor still has it to decide.
                ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
                // The division's cover requests, read as the supervisor with arguments null, false
                // and 1, must still include this request.
                Assert.Contains(new ApiProxy().SvScheduleRequests_GetCoverRequestsForDivisionAsync(null, false, 1).GetAwaiter().GetResult().Items, r => r.TimeClockScheduleCoverRequestID == request.TimeClockScheduleCoverRequestID);
            }
            finally
            {
                EmployeeRequestJobsTests.RemoveJohnsLateShift(shift);
            }
        }

        [Fact]
        public void ApproveTimeCardTaskOpensCompletesAndDeletesLikeAUserTask()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "lisa", "Lisa#2026", "login_button");
                // The time card task opens with its title disabled, on the same detail screen as a
                // user task.
                Run(host, "tap EmTasksIB", "wait", "item aldDefaultReportListView Approve time card", "wait");
                Assert.Contains("titleTaskET EditText \"Approve time card\" (disabled)", host.Ask("screen"));

                Run(host, "back", "wait", "check checkbox", "wait");
                var list = host.Ask("screen");
                // Checking the box must complete the task without any dialog, so the screen text
                // is expected to have no line starting with "dialog ".
                Assert.DoesNotContain("\ndialog ", list);
                // The completed row is matched with today's date formatted ddd MM/dd/yyyy in the
                // invariant culture.
                Assert.Contains("] [off] | Approve time card | " + DateTime.Today.ToString("ddd MM/dd/yyyy", CultureInfo.InvariantCulture) + " | Completed: |", list);

                // Swiping row 2 reveals the delete image. After the success message the list must
                // be empty and the host must have logged no app exception.
                Run(host, "swipe aldDefaultReportListView 2", "wait", "tap rightImageView2", "wait");
                Assert.Contains("custMsgBox_Message TextView \"Successfully deleted the task.\"", host.Ask("screen"));
                Run(host, "dialog OK", "wait");
                var empty = host.Ask("screen");
                Assert.DoesNotContain("Approve time card", empty);
                Assert.Contains("tasksEmptyTextView", empty);
                Assert.DoesNotContain("app exception", host.Errors);
            }
        }

        [Fact]
        public void EditedW4IsKept()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "john", "John#2026", "login_button");
                // The first withholding row is edited: other income 1500 is typed and the
                // signature view tapped before saving.
                Run(host, "tap btnToggle", "wait", "tap relativeLayout", "wait", "tap profileButton", "wait", "item LvEmployeeTaskItems Taxes Withholding", "wait",
                    "item taxesWithholdingListView 1", "wait", "type taxesOtherIncomeValue 1500", "tap signatureView", "tap saveButton", "wait");
                Assert.Contains("Your Taxes Withholding information has successfully been updated.", host.Ask("screen"));
                Run(host, "dialog OK", "wait");

                var screen = host.Ask("screen");
                // Saving must update the record in place: there is still one row, now showing the
                // other income as $1500.
                Assert.Contains("taxesWithholdingListView ListView  1 rows", screen);
                Assert.Contains("| Other income | $1500 |", screen);
            }
        }

        [Fact]
        public void SeededBenefitsAndLastYearsTaxFormShow()
        {
            using (var host = new AppHost(_server))
            {
                // John's seeded plans: medical $150 + $300 and vision $12 + $0 a month.
                var screen = OpenMenuItem(host, "john", "John#2026", "BENEFITS");
                Assert.Contains("ZalroTro_Fragment_Em_Benefits_BenefitsELV RadListView  2 rows\n    [1] Medical | Details\n    [2] Vision | Details", screen);
                // The monthly total adds the first amounts of both plans, 150 + 12 = 162, and the
                // contribution adds the second, 300 + 0 = 300.
                Assert.Contains("ZalroTro_Fragment_Em_Benefits_TotalCostValueTV TextView \"$162/month\"", screen);
                Assert.Contains("ZalroTro_Fragment_Em_Benefits_EmployeeContributionValueTV TextView \"$300\"", screen);

                Run(host, "tap ZalroTro_Generic_Layout_Header_HamburgerMenuButton", "wait", "item left_drawer TAX FORMS", "wait");
                // The backreference \1 requires the same four-digit year in the form name, its
                // description and the year column.
                Assert.Matches(@"yearEndFormslistView ListView  1 rows\n    \[1\] W2_(\d{4}) \| Wage summary \1 \| \1", host.Ask("screen"));
            }
        }
    }
}
