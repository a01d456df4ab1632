/*
 * Opens each supervisor job from the side menu of a fresh app host and checks the screen it shows,
 * mostly without changing server data. The helpers OpenSupervisorJob, OpenMenuItem, Do and Ok come
 * from HostLoginTests through the static import, and OpenSupervisorJob returns the job's first
 * screen text. That text has one line per element, which the assertions match with substrings and
 * regular expressions. One test has an employee file a request first so that the approve list has
 * an entry to show.
 */
using System;
using System.Linq;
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
            // Every host in this class connects to the address taken from ZALROTRO_SERVER.
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void DailyDetailsShowsWhoIsInOrOutToday()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenSupervisorJob(host, "DAILY DETAILS");

                Assert.Contains("fragment SvDailyFragment", screen);
                // Each row must show one of the three statuses, so the test does not depend on who
                // has punched today.
                Assert.Matches(@"Emma Worker \| (In|Out|No Punch)", screen);
                Assert.Matches(@"John Smith \| (In|Out|No Punch)", screen);

                // Grouped by job, the J100 group holds its employees; back from an employee's day, then search by job.
                Do(host, "tap groupByBtn", "item lvSearchBy Job", "item elvEmployees J100 Assembly line A");
                // The group header carries three counts, and its members follow on the next lines
                // in this order.
                Assert.Matches(@"J100 Assembly line A( \| \d+){3}\n.*Sam Super.*\n.*Emma Worker.*\n.*John Smith", host.Ask("screen"));
                // Opening an employee's day and coming back, then choosing search by Job, checks
                // that the list survives the round trip.
                Do(host, "item elvEmployees Emma Worker", "back", "tap btnSearchBy", "item lvSearchBy Job");
                Assert.Contains("btnSearchBy Button \"Job\"", host.Ask("screen"));
                // Errors collects exceptions the app raised during the steps above.
                Assert.DoesNotContain("app exception", host.Errors);
            }
        }

        [Fact]
        public void DailyDetailsCountsStayForEveryoneWhenGroupedAndFiltered()
        {
            using (var host = new AppHost(_server))
            {
                // The status counts are taken before any filter is applied.
                var counts = StatusCounts(OpenSupervisorJob(host, "DAILY DETAILS"));

                // A status picked, the list grouped by job and the filter confirmed: the counts still cover every employee.
                Do(host, "tap btnInStatus", "tap groupByBtn", "item lvSearchBy Job", "tap btnFilterby", "tap filterOkBtn");

                // The counts are compared as one joined string, so a change in any one of the
                // three fails the test.
                Assert.Equal(counts, StatusCounts(host.Ask("screen")));
            }
        }

        /// <summary>
        /// Joins the In, Out and No Punch button counts with commas, e.g. "3,1,0"; a missing button
        /// adds an empty part.
        /// </summary>
        private static string StatusCounts(string screen) => string.Join(",", new[] { "btnInStatus", "btnOutStatus", "btnNoPunchStatus" }
            .Select(id => System.Text.RegularExpressions.Regex.Match(screen, id + @" Button ""(\d+) """).Groups[1].Value));

        [Fact]
        public void ReviewTimesheetsListsTheTeamTimeCards()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenSupervisorJob(host, "REVIEW TIMESHEETS");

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
                OpenMenuItem(emma, "emma", "Emma#2026", "REQUESTS");
                // Every step is followed by wait and checked with Ok, so a failed command stops
                // the test where it happened rather than at the later screen check.
                foreach (var command in new[] { "tap btn_add_absence", "wait",
                    "tap btnPolicyType", "wait", "item listdailyCCs Equipment", "wait", "tap txtStartDate", "wait", "tap btn_clear", "wait",
                    "type txtNote New safety gloves", "tap btnDone", "wait" })
                    Ok(emma.Ask(command));
            }

            using (var host = new AppHost(_server))
            {
                Assert.Contains("fragment SvApproveFragment", OpenSupervisorJob(host, "APPROVE REQUESTS"));
                Ok(host.Ask("tap btnRequests"));
                Ok(host.Ask("wait"));

                var screen = host.Ask("screen");
                // The bracketed number is the row's list position, so the Pending group must be
                // the first row.
                Assert.Contains("[1] Pending |", screen);
                Assert.Matches(@"\[\d+\] Emma Worker \|.*Equipment", screen);
            }
        }

        [Fact]
        public void RunPayrollShowsThePayCalendar()
        {
            using (var host = new AppHost(_server))
            {
                var screen = OpenSupervisorJob(host, "RUN PAYROLL");

                Assert.Contains("fragment SvPayCalendarFragment", screen);
                // The first row holds a check date, then the period start and end, then a status
                // word.
                Assert.Matches(@"\[1\] \d\d/\d\d/\d{4} \| \d\d/\d\d/\d{4} \d\d/\d\d/\d{4} \| \w+", screen);
                Assert.Contains("| Scheduled", screen);
            }
        }

        [Fact]
        public void ReportsListsTheCompanyReports()
        {
            using (var host = new AppHost(_server))
            {
                Assert.Contains("fragment ReportListFragment", OpenSupervisorJob(host, "REPORTS"));
                // Opening the TimeCard category lists its reports, each with a code after the bar.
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
                var screen = OpenSupervisorJob(host, "NEW EMPLOYEE");

                Assert.Contains("fragment NewEmployeeFragment \"NEW EMPLOYEE\"", screen);
                // The page address carries the onboarding return path in URL-encoded form.
                Assert.Contains("ReturnURL=%2FZalroTro%2FMVC%2FOnboarding%2FNewEmployee", screen);
            }
        }
    }
}
