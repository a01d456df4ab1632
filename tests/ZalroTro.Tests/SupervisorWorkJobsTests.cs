using System;
using System.Text.RegularExpressions;
using Xunit;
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
        private readonly string _server;

        public SupervisorWorkJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void PunchInRecordsThePunchOfTheCheckedEmployee()
        {
            using (var host = new AppHost(_server))
            {
                Assert.Matches(@"\[1\] Alice Admin \|", OpenJob(host, "PUNCH"));
                Do(host, "check checkBox1", "wait", "tap btnIn", "wait");
                Assert.Contains("txtTopLable TextView \"In\"", host.Ask("screen"));

                Do(host, "type txtNote Forgot badge", "tap btnSubmit", "wait");

                Assert.Contains("Successful punch. Alice Admin: In punch recorded", host.Ask("screen"));
            }
        }

        [Fact]
        public void AddedShiftShowsInTheSchedule()
        {
            using (var host = new AppHost(_server))
            {
                var hoursBefore = Hours(OpenJob(host, "SCHEDULE"));
                Do(host, "tap addImageView", "wait", "type EmployeeSearch Alice", "wait", "tap SelectNoneAllButton", "wait",
                    "check checkBox1", "wait", "tap ContinueButton", "wait");
                Assert.Contains("employeeNameTV TextView \"Alice Admin\"", host.Ask("screen"));

                Do(host, "type notesValueET Inventory count", "tap saveIB", "wait", "dialog Publish", "wait");
                Assert.Contains("Schedule saved successfully!", host.Ask("screen"));
                Do(host, "dialog OK", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("fragment SvScheduleFragment", screen);
                Assert.Equal(hoursBefore + 16, Hours(screen));
                Assert.Matches(@"Alice Admin \| \d+:\d\d [AP]M \| \d+:\d\d [AP]M \| 16 \|", screen);
            }
        }

        [Fact]
        public void ShiftRequestsShowCoverTradeAndOpenShiftTabs()
        {
            using (var host = new AppHost(_server))
            {
                OpenJob(host, "SCHEDULE");
                Do(host, "tap requestsIconButton", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("activity SvScheduledRequestsActivity", screen);
                Assert.Contains("No Cover Requests", screen);

                Do(host, "tap opensShiftsButton", "wait");

                Assert.Contains("No Open Shift Requests", host.Ask("screen"));
            }
        }

        [Fact]
        public void RunPayrollGoesFromPayEntriesThroughPreviewToProcessed()
        {
            using (var host = new AppHost(_server))
            {
                OpenJob(host, "RUN PAYROLL");
                Do(host, "item saccruallistView 1", "wait", "tap RL4", "wait", "tap btnStart", "wait", "tap btnSave", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("activity RunPayroll_Step2", screen);
                Assert.Matches(@"Worker, Emma \| .*22\.50 / hr \| \d+ / hrs", screen);

                Do(host, "tap btnSave", "wait");
                screen = host.Ask("screen");
                Assert.Contains("activity RunPayroll_Step3", screen);
                Assert.Matches(@"Worker , Emma \| .*/Net \| .*/Gross", screen);

                Do(host, "tap btnBack", "wait", "tap btnSave", "wait", "dialog Continue", "wait");

                screen = host.Ask("screen");
                Assert.Contains("activity RunPayroll_Step4", screen);
                Assert.Matches(@"lblPayrollCash TextView "".*[1-9][\d,]*\.\d\d""", screen);
            }
        }

        [Fact]
        public void NoticesShowsTheTaxNoticesAndTheUpload()
        {
            using (var host = new AppHost(_server))
            {
                Assert.Contains("fragment SvPayrollNoticesFragment", OpenJob(host, "NOTICES"));
                Do(host, "tap uploadButton", "wait");

                Assert.Contains("activity SvPayrollNoticeStep1Activity", host.Ask("screen"));
            }
        }

        [Fact]
        public void MyTeamOpensAnEmployeesHrData()
        {
            using (var host = new AppHost(_server))
            {
                OpenJob(host, "MY TEAM");
                Do(host, "item employeelistView Worker", "wait");
                var screen = host.Ask("screen");
                Assert.Contains("tvEmployeeNameHeader TextView \"Worker, Emma\"", screen);
                Assert.Contains("tvEmployeeJobTitle TextView \"Assembler\"", screen);

                Do(host, "item LvEmployeeTaskItems Taxes", "wait");

                screen = host.Ask("screen");
                Assert.Contains("activity EmployeeTaxesWithholding", screen);
                Assert.Contains("Federal Withholding", screen);
            }
        }

        private static void Do(AppHost host, params string[] commands)
        {
            foreach (var command in commands) Ok(host.Ask(command));
        }

        private static int Hours(string screen) => int.Parse(Regex.Match(screen, @"hoursTextView TextView ""(\d+) hrs""").Groups[1].Value);

        /// <summary>
        /// Signs in as the supervisor, declines the push-notification offer when it comes, and picks the
        /// job in the side menu; returns the screen it shows.
        /// </summary>
        private static string OpenJob(AppHost host, string menuItem)
        {
            Login(host, "sam", "Super#2026", "btnSupervisor");
            Do(host, "tap btnToggle", "wait", "item list_drawer " + menuItem, "wait");
            var screen = host.Ask("screen");
            if (!screen.Contains("\"Push Notification\"")) return screen;
            Do(host, "dialog No", "wait");
            return host.Ask("screen");
        }
    }
}
