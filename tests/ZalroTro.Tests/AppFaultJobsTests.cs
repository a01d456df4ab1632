using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Presentation.Mobile;
using Xunit;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// Jobs that ended in a crash, a lost value or a wrong result when run through the host: an employee's
    /// dependents and deposits seen by the supervisor, a deposit's account type changed and a deposit deleted
    /// by swipe, a report for all employees but one, and the schedule of another week.
    /// </summary>
    [Collection("Server")]
    public class AppFaultJobsTests
    {
        private readonly string _server;

        public AppFaultJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void SupervisorSeesAnEmployeesDependents()
        {
            var dependent = new EmployeeDependent { EmployeeID = 1004, FirstName = "Ruth", MiddleInitial = 'A', LastName = "Smith" };
            new TimeCardService().UpdateEmployeeDependent("sam@demo", "Super#2026", "Supervisor", dependent.Serialize());

            using (var host = new AppHost(_server))
            {
                OpenJohn(host, "Dependents");

                var screen = host.Ask("screen");
                Assert.Contains("activity DependentsActivity", screen);
                Assert.Contains("Name: Ruth Smith", screen);
            }
        }

        [Fact]
        public void SupervisorSwitchesAnEmployeesSavingsDepositToChecking()
        {
            var service = new TimeCardService();
            var id = AddJohnsDeposit(service, "77770042");
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenJohn(host, "Compensation/Pay");
                    var screen = host.Ask("screen");
                    Assert.Contains("[1] Savings | ****0042 |", screen);
                    Assert.Contains("[2] Main account | ****1004 |", screen);

                    // The first row's edit button: the host's item command cannot reach a button in a later row of this list.
                    Run(host, "tap edit_item", "wait", "tap editButton", "wait", "check rbChecking", "tap saveButton", "wait");
                }

                Assert.Equal((int)Enums.AcountType.Checking, JohnsDeposits(service).Single(d => d.EmployeeDirectDepositID == id).AccountType);
            }
            finally
            {
                service.DeleteEmployeeDirectDeposit("sam@demo", "Super#2026", "Supervisor", id);
            }
        }

        [Fact]
        public void DepositDeletedBySwipe()
        {
            var service = new TimeCardService();
            var id = AddJohnsDeposit(service, "77770043");
            using (var host = new AppHost(_server))
            {
                OpenJohn(host, "Compensation/Pay");
                Run(host, "swipe directDepositListView ****0043", "dialog 1", "wait", "dialog Yes", "wait");

                Assert.DoesNotContain("****0043", host.Ask("screen"));
            }
            Assert.DoesNotContain(JohnsDeposits(service), d => d.EmployeeDirectDepositID == id);
        }

        [Fact]
        public void ReportOfAllButOneEmployeeLeavesThatOneOut()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "REPORTS");
                Run(host, "item reportsRecyclerView TimeCard", "wait", "item listView Hours by employee", "wait",
                    "tap chkSelected", "wait", "item employeelistView Alice Admin", "wait");
                Assert.Contains("itemsSelectedTV TextView \"3 of 4 selected\"", host.Ask("screen"));
                Run(host, "tap btnSubmit", "wait");

                var screen = host.Ask("screen");
                var opened = Regex.Match(screen, @"opens android\.intent\.action\.VIEW file://(\S+\.CSV) text/csv");
                Assert.True(opened.Success, screen);
                var csv = File.ReadAllText(opened.Groups[1].Value);
                Assert.Contains("John Smith,", csv);
                Assert.Contains("Emma Worker,", csv);
                Assert.DoesNotContain("Alice Admin,", csv);
            }
        }

        [Fact]
        public void ScheduleWeekTheServerCannotGiveClosesLoadingAndSaysSo()
        {
            // A server of its own, stopped once the schedule is shown; the shared one's address is put back for the other tests.
            var own = new ServerFixture();
            var ownServer = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
            Environment.SetEnvironmentVariable("ZALROTRO_SERVER", _server);
            using (var host = new AppHost(ownServer))
            {
                try
                {
                    Assert.Contains("fragment EmScheduleFragment", OpenMenuItem(host, "john", "John#2026", "SCHEDULE"));
                }
                finally
                {
                    own.Dispose();
                }
                Run(host, "tap EmSchedule_btnToday", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("Connection Problem", screen);
                Assert.DoesNotContain("Loading...", screen);
            }
        }

        [Fact]
        public void ScheduleShowsAShiftTwoWeeksAhead()
        {
            // The supervisor puts John on a morning shift two weeks from today; it goes again afterwards.
            var service = new TimeCardService();
            var day = DateTime.Today.AddDays(14);
            var shift = new ScheduleDetail { TimeClockScheduleID = 990201, EmployeeID = 1004, Date = day, TimeIn = day.AddHours(9), TimeOut = day.AddHours(11), IsAdd = true };
            service.SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1004, shift.Serialize());
            try
            {
                using (var host = new AppHost(_server))
                {
                    Assert.DoesNotContain("] 9:00 | 11:00 |", OpenMenuItem(host, "john", "John#2026", "SCHEDULE"));

                    // The week gallery shows this week at its 53rd row.
                    Run(host, "item gWeek 55", "wait");

                    Assert.Contains("] 9:00 | 11:00 |", host.Ask("screen"));
                    Assert.StartsWith("error: no visible view", host.Ask("tap scheduleInButton"));
                }
            }
            finally
            {
                shift.IsDelete = true;
                service.SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1004, shift.Serialize());
            }
        }

        /// <summary>The supervisor adds a Savings deposit of 25.00 for John, first in his list; returns its id.</summary>
        private static int AddJohnsDeposit(TimeCardService service, string accountNumber)
        {
            var deposit = new EmployeeDirectDeposit { EmployeeID = 1004, NickName = "Savings", BankName = "Second Demo Bank", RoutingNumber = "011000015", AccountNumber = accountNumber, AccountType = (int)Enums.AcountType.Savings, Amount = 25 };
            return EmployeeDirectDeposit.GetInstance(service.UpdateEmployeeDirectDeposits("sam@demo", "Super#2026", "Supervisor", deposit.Serialize())).EmployeeDirectDepositID;
        }

        private static System.Collections.Generic.List<EmployeeDirectDeposit> JohnsDeposits(TimeCardService service) =>
            Helper.DeSerializeGenericList<EmployeeDirectDeposit>(service.GetEmployeeDirectDepositList("john@demo", "John#2026", "Employee", null));

        /// <summary>Signs in as the supervisor and opens John's record from MY TEAM.</summary>
        private static void OpenJohn(AppHost host, string record)
        {
            OpenSupervisorJob(host, "MY TEAM");
            Run(host, "item employeelistView Smith", "wait", "item LvEmployeeTaskItems " + record, "wait");
        }
    }
}
