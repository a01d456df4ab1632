using System;
using Xunit;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The supervisor's jobs, each the way a user goes: sign in as sam, open the side menu and pick the job.
    /// </summary>
    [Collection("Server")]
    public class SupervisorJobsTests
    {
        private readonly string _server;

        public SupervisorJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void DailyDetailsShowsWhoIsInOrOutToday()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenJob(host, "DAILY DETAILS");

                Assert.Contains("fragment SvDailyFragment", screen);
                Assert.Matches(@"Emma Worker \| (In|Out|No Punch)", screen);
                Assert.Matches(@"John Smith \| (In|Out|No Punch)", screen);
            }
        }

        [Fact]
        public void ReviewTimesheetsListsTheTeamTimeCards()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenJob(host, "REVIEW TIMESHEETS");

                Assert.Contains("fragment SvReviewFragment", screen);
                Assert.Matches(@"Emma Worker \|.*Hours: \d+:\d\d", screen);
                Assert.Matches(@"John Smith \|.*Hours: \d+:\d\d", screen);
            }
        }

        [Fact]
        public void ApproveRequestsListsAnEmployeesPendingRequest()
        {
            using (var emma = new AppHost(_server))
            {
                SignIn(emma, "emma", "Emma#2026", "login_button");
                foreach (var command in new[] { "tap btnToggle", "wait", "item left_drawer REQUESTS", "wait", "tap btn_add_absence", "wait",
                    "tap btnPolicyType", "wait", "item listdailyCCs Equipment", "wait", "tap txtStartDate", "wait", "tap btn_clear", "wait",
                    "type txtNote New safety gloves", "tap btnDone", "wait" })
                    Ok(emma.Ask(command));
            }

            using (var host = new AppHost(_server))
            {
                Assert.Contains("fragment SvApproveFragment", OpenJob(host, "APPROVE REQUESTS"));
                Ok(host.Ask("tap btnRequests"));
                Ok(host.Ask("wait"));

                var screen = host.Ask("screen");
                Assert.Contains("[1] Pending |", screen);
                Assert.Matches(@"\[\d+\] Emma Worker \|.*Equipment", screen);
            }
        }

        [Fact]
        public void RunPayrollShowsThePayCalendar()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenJob(host, "RUN PAYROLL");

                Assert.Contains("fragment SvPayCalendarFragment", screen);
                Assert.Matches(@"\[1\] \d\d/\d\d/\d{4} \| \d\d/\d\d/\d{4} \d\d/\d\d/\d{4} \| \w+", screen);
                Assert.Contains("| Scheduled", screen);
            }
        }

        [Fact]
        public void ReportsListsTheCompanyReports()
        {
            using (var host = new AppHost(_server))
            {
                Assert.Contains("fragment ReportListFragment", OpenJob(host, "REPORTS"));
                Ok(host.Ask("item reportsRecyclerView TimeCard"));
                Ok(host.Ask("wait"));

                Assert.Contains("Hours by employee | HRS", host.Ask("screen"));
            }
        }

        [Fact]
        public void NewEmployeeOpensTheOnboardingPage()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenJob(host, "NEW EMPLOYEE");

                Assert.Contains("fragment NewEmployeeFragment \"NEW EMPLOYEE\"", screen);
                Assert.Contains("ReturnURL=%2FZalroTro%2FMVC%2FOnboarding%2FNewEmployee", screen);
            }
        }

        /// <summary>Signs in and declines the push-notification offer the app may make on a new device.</summary>
        private static void SignIn(AppHost host, string user, string password, string button)
        {
            Login(host, user, password, button);
            if (host.Ask("screen").Contains("\"Push Notification\""))
                Ok(host.Ask("dialog No"));
        }

        /// <summary>Signs in as the supervisor and picks the job in the side menu; returns the screen it shows.</summary>
        private static string OpenJob(AppHost host, string menuItem)
        {
            SignIn(host, "sam", "Super#2026", "btnSupervisor");
            Ok(host.Ask("tap btnToggle"));
            Ok(host.Ask("wait"));
            Ok(host.Ask("item list_drawer " + menuItem));
            Ok(host.Ask("wait"));
            return host.Ask("screen");
        }
    }
}
