/*
 * Drives the app in the host process through its text commands to check the employee's side-menu
 * jobs: punching, the punch clock after leaving PUNCH, the time card, time-off balances and the
 * requests screen. Each test opens an AppHost against the server whose address is in
 * ZALROTRO_SERVER, calls OpenMenuItem to log in and pick a menu row, then asserts on the text that
 * "screen" returns. The clock test starts a second ServerFixture, which changes the variable, so
 * it has to put the shared address back before anything else reads it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee's jobs the way a user goes: log in, open the side menu and pick the job's row.
    /// </summary>
    [Collection("Server")]
    public class EmployeeJobsTests
    {
        /// <summary>
        /// Address of the shared server, read from the environment once per test instance.
        /// </summary>
        private readonly string _server;

        /// <summary>
        /// The fixture is only injected, not kept; the address is read from the environment after
        /// it exists.
        /// </summary>
        public EmployeeJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void PunchThroughPunchDetailFlipsTheStatus()
        {
            using (var host = new AppHost(_server))
            {
                var before = OpenMenuItem(host, "emma", "Emma#2026", "PUNCH");
                Assert.Contains("fragment EmPunchFragment", before);
                // The starting state is not fixed, so the test reads it: "Last Punched In" means
                // Emma is in, and the test punches out, otherwise in.
                var wasIn = before.Contains("lastPunched TextView \"Last Punched In\"");

                HostLoginTests.Ok(host.Ask(wasIn ? "tap punchOutButton" : "tap punchInButton"));
                HostLoginTests.Ok(host.Ask("wait"));
                var detail = host.Ask("screen");
                Assert.Contains("activity PunchDetail", detail);
                // The detail screen's header names the action that was picked, "Punch Out" when
                // she was in.
                Assert.Contains(wasIn ? "txtTopLable TextView \"Punch Out\"" : "txtTopLable TextView \"Punch In\"", detail);
                HostLoginTests.Ok(host.Ask("tap btnSubmit"));
                HostLoginTests.Ok(host.Ask("wait"));

                var after = host.Ask("screen");
                Assert.Contains("activity EmMainActivity", after);
                Assert.Contains("timeCardEditHeader TextView \"Success\"", after);
                // The label flips: a user who was in now shows "Last Punched Out".
                Assert.Contains(wasIn ? "lastPunched TextView \"Last Punched Out\"" : "lastPunched TextView \"Last Punched In\"", after);
            }
        }

        [Fact]
        public void PunchClockStopsOnceThePunchScreenIsLeft()
        {
            // A server of its own, stopped once PUNCH is left for TIME OFF; the shared one's address is put back for the other tests.
            var own = new ServerFixture();
            // Read right after the new fixture is built, which has pointed the variable at its own
            // server.
            var ownServer = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
            // Restored at once so the other tests in the "Server" collection keep the shared
            // server.
            Environment.SetEnvironmentVariable("ZALROTRO_SERVER", _server);
            using (var host = new AppHost(ownServer))
            {
                try
                {
                    Assert.Contains("fragment EmPunchFragment", OpenMenuItem(host, "emma", "Emma#2026", "PUNCH"));
                    Run(host, "tap menuButton", "wait", "item left_drawer TIME OFF", "wait");
                }
                finally
                {
                    // Stopped in finally so the extra server goes away even if navigation fails;
                    // it must stop only after PUNCH has been left.
                    own.Dispose();
                }
                // The punch screen's clock asks the server for the time every 2 s; one still running finds it gone.
                for (var i = 0; i < 3; i++)
                {
                    // Three waits of 2.5 s cover at least three of the clock's 2 s ticks.
                    System.Threading.Thread.Sleep(2500);
                    Run(host, "wait");
                }

                var screen = host.Ask("screen");
                Assert.Contains("fragment TimeOffFragment", screen);
                Assert.DoesNotContain("Connection Problem", screen);
            }
        }

        [Fact]
        public void TimeCardShowsThePeriodHours()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenMenuItem(host, "emma", "Emma#2026", "TIME CARD");

                Assert.Contains("fragment EmTimeCardFragment", screen);
                // Both ends of the period are shown as two-digit month and day with a four-digit
                // year.
                Assert.Matches(@"rangeDateTextView TextView ""\d\d/\d\d/\d{4} - \d\d/\d\d/\d{4}""", screen);
                Assert.Contains("listView ListView  14 rows", screen);
                // The total above the list is the sum of the period's days.
                var days = Regex.Matches(screen, @"\| Work (\d+):(\d\d)\n").Cast<Match>().ToList();
                // 14 day rows, the same count as the list header.
                Assert.Equal(14, days.Count);
                // Each "Work h:mm" becomes minutes, e.g. 8:00 and 7:30 give 480 + 450 = 930.
                var minutes = days.Sum(m => int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value));
                // 930 minutes is printed as 930 / 60 = 15 and 930 % 60 = 30, giving "15:30"; the
                // "00" format pads 5 to "05".
                Assert.Contains($"TotalHoursRegularTV TextView \"{minutes / 60}:{minutes % 60:00}\"", screen);
            }
        }

        [Fact]
        public void TimeOffListsTheBalances()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenMenuItem(host, "emma", "Emma#2026", "TIME OFF");

                Assert.Contains("fragment TimeOffFragment", screen);
                Assert.Contains("employeeAccrualsListView ListView  2 rows", screen);
                // Row columns are joined with " | ", so the balance is the second column.
                Assert.Contains("PAID TIME OFF | 80 |", screen);
                Assert.Contains("SICK LEAVE | 40 |", screen);
            }
        }

        [Fact]
        public void RequestsShowsTheGeneralRequestsScreen()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenMenuItem(host, "john", "John#2026", "REQUESTS");

                Assert.Contains("fragment GeneralRequestsFragment \"REQUESTS\"", screen);
                Assert.Contains("txt_main_header_text TextView \"Requests\"", screen);
                Assert.Contains("list_requests ListView", screen);
            }
        }
    }
}
