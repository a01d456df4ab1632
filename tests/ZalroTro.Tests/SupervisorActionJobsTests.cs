/*
 * End-to-end tests drive the app through AppHost as a supervisor and check the resulting screen
 * dumps, read as text from Ask("screen"). The server address comes from the ZALROTRO_SERVER
 * environment variable, which the server fixture sets when it is built. Navigation and tapping go
 * through OpenMenuItem, OpenSupervisorJob and Do, imported from HostLoginTests. Tests that depend
 * on data compare before and after values, or pick items no other test uses, so that tests sharing
 * the server don't disturb each other.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The supervisor's jobs that change something, each the way a user goes: sign in as sam, open the side
    /// menu, pick the job and act on an employee's request, time card or report.
    /// </summary>
    [Collection("Server")]
    public class SupervisorActionJobsTests
    {
        /// <summary>
        /// The shared address is kept so the test that starts its own server can put it back.
        /// </summary>
        private readonly string _server;

        public SupervisorActionJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void ApprovingAnEmployeesRequestMovesItToApproved()
        {
            // John files a request first, so at least one request is pending for the supervisor.
            using (var john = new AppHost(_server))
            {
                OpenMenuItem(john, "john", "John#2026", "REQUESTS");
                Do(john, "tap btn_add_absence", "tap btnPolicyType", "item listdailyCCs Schedule change",
                    "tap txtStartDate", "tap btn_clear", "type txtNote Swap Friday", "tap btnDone");
            }

            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "APPROVE REQUESTS");
                Do(host, "tap btnRequests");
                // The counts are read before acting, so the assertions stay relative to whatever
                // other tests left behind.
                var pending = Count("Pending", host.Ask("screen"));
                var approved = Count("Approved", host.Ask("screen"));
                Assert.True(pending > 0);

                // The steps enter edit mode, tick the first request and approve it.
                Do(host, "tap btnEdit", "check checkBox1", "tap btnApprove");

                var screen = host.Ask("screen");
                // The Edit button showing again means the list has left edit mode.
                Assert.Contains("btnEdit Button \"Edit\"", screen);
                Assert.Equal(pending - 1, Count("Pending", screen));
                Assert.Equal(approved + 1, Count("Approved", screen));
            }
        }

        /// <summary>The number of requests in a status group of the approve list ("[n] Pending | 2 Days"), 0 without the group.</summary>
        private static int Count(string status, string screen)
        {
            // The status text is inserted into the pattern as it stands. For "[3] Pending | 2
            // Days" the captured value is 2.
            var group = Regex.Match(screen, @"\[\d+\] " + status + @" \| (\d+) Days");
            return group.Success ? int.Parse(group.Groups[1].Value) : 0;
        }

        [Fact]
        public void ApprovingATimeCardKeepsItApproved()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "REVIEW TIMESHEETS");
                Do(host, "item employeelistView John Smith");
                var screen = host.Ask("screen");
                Assert.Contains("activity SupervisorTimeSheet", screen);
                Assert.Contains("approveTV TextView \"Approve Time Card\"", screen);

                // Going back and reopening the employee makes the screen reload its state instead
                // of showing the same screen again.
                Do(host, "tap btnApproved", "back", "item employeelistView John Smith");

                screen = host.Ask("screen");
                Assert.Contains("txtHeader TextView \"John Smith\"", screen);
                Assert.Contains("approveTV TextView \"Time Card Is Approved\"", screen);
            }
        }

        [Fact]
        public void TimeCardApprovalTheServerNeverGotStaysUnapproved()
        {
            // A server of its own, stopped before the tap; the shared one's address is put back for the other tests.
            var own = new ServerFixture();
            // Building the fixture replaced the variable with its own server's address, so the
            // address is read back here and then restored.
            var ownServer = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
            Environment.SetEnvironmentVariable("ZALROTRO_SERVER", _server);
            using (var host = new AppHost(ownServer))
            {
                // The employee's time card is loaded from the own server while it is still
                // running.
                try
                {
                    OpenSupervisorJob(host, "REVIEW TIMESHEETS");
                    Do(host, "item employeelistView John Smith");
                }
                finally
                {
                    // The server is stopped in finally, so it goes down even if the navigation
                    // fails.
                    own.Dispose();
                }
                // This approval is sent after the server has stopped.
                Do(host, "tap btnApproved");

                var screen = host.Ask("screen");
                Assert.Contains("custMsgBox_Message TextView \"Server Communication Error!\"", screen);
                // The label must stay unchanged, so a failed approval is not shown as done.
                Assert.Contains("approveTV TextView \"Approve Time Card\"", screen);
            }
        }

        [Fact]
        public void AddingAPunchToADayChangesItsHours()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "DAILY DETAILS");
                // The loop steps back at most 7 days until a day shows Emma Worker as Out. If no
                // such day is found, the test goes on and fails at the later assertions.
                for (var day = 0; day < 7 && !Regex.IsMatch(host.Ask("screen"), @"Emma Worker \| Out"); day++)
                    Do(host, "tap btnPrevious");
                Do(host, "item elvEmployees Emma Worker");
                var before = host.Ask("screen");
                Assert.Contains("activity TimeSheetDay", before);
                Assert.Matches(@"^\d+:\d\d$", Hours(before));

                // The punch is added with its default values, which give a Time In of 12:00 AM.
                Do(host, "tap btnAdd", "tap btnaddsubmit", "tap btnSubmit");

                var after = host.Ask("screen");
                Assert.Contains("Time In | 12:00 AM", after);
                Assert.NotEqual(Hours(before), Hours(after));
            }
        }

        /// <summary>The day's total hours as the day screen shows them.</summary>
        private static string Hours(string screen) => Regex.Match(screen, @"txtHours TextView ""(\d+:\d\d)""").Groups[1].Value;

        [Fact]
        public void ExportingAReportOpensTheServersCsv()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "REPORTS");
                Do(host, "item reportsRecyclerView TimeCard", "item listView Hours by employee", "item employeelistView Alice Admin", "tap btnSubmit");

                var screen = host.Ask("screen");
                // The screen dump records the VIEW intent with the CSV file path, which is then
                // read from disk.
                var opened = Regex.Match(screen, @"opens android\.intent\.action\.VIEW file://(\S+\.CSV) text/csv");
                // The screen dump is passed as the failure message.
                Assert.True(opened.Success, screen);
                var csv = File.ReadAllText(opened.Groups[1].Value);
                Assert.StartsWith("Employee,Worked,Overtime,Absence", csv);
                Assert.Contains("Alice Admin,", csv);
                // No dialog on screen means the export showed no error.
                Assert.DoesNotContain("dialog", screen);
            }
        }

        [Fact]
        public void RapidRunProcessesThePayrollInOneClick()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "RUN PAYROLL");
                // The last pay period, which has no hours yet, so the other payroll and pay-stub tests keep theirs.
                var last = Regex.Matches(host.Ask("screen"), @"\[(\d+)\] (\d\d/\d\d/\d{4}) \|").Cast<Match>().Last();
                var checkDate = last.Groups[2].Value;
                // These steps select the period, choose the RL5 option and start the run.
                Do(host, "item saccruallistView " + last.Groups[1].Value, "tap RL5", "tap btnStart");
                // The cash total must be a non-zero amount with cents, such as "1,234.50".
                Assert.Matches(@"CashTV TextView "".*[1-9][\d,]*\.\d\d""", host.Ask("screen"));

                Do(host, "tap FinishButton");

                var screen = host.Ask("screen");
                Assert.Contains("fragment SvPayCalendarFragment", screen);
                // Once the run is finished, the processed period no longer appears in the calendar
                // list.
                Assert.DoesNotContain("] " + checkDate + " |", screen);
            }
        }
    }
}
