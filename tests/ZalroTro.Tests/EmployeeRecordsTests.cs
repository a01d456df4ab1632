/*
 * Checks the employee record screens (expenses, pay history, own profile and schedule) by reading
 * the screen text after a login and a side-menu pick. Two tests first write data through
 * TimeCardService with an account's credentials: an expense for the lisa account, and a shift
 * added under the supervisor login. The shift test sends the same shift again with IsDelete set in
 * a finally block, so the row goes even when an assertion fails.
 */
using System;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Presentation.Mobile;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee's records the way a user reads them: log in, open the side menu and pick the row.
    /// </summary>
    [Collection("Server")]
    public class EmployeeRecordsTests
    {
        private readonly string _server;

        public EmployeeRecordsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void ExpensesListsTheEmployeesExpense()
        {
            // Lisa works in the Warehouse division, outside supervisor Sam's team, so his approval lists stay as seeded.
            var expense = new EmployeeExpense { Date = DateTime.Today, ExpenseTypeId = 92, Amount = 12.5m };
            // The expense is saved before the host starts, so the expenses screen that loads
            // afterwards has to list it.
            new TimeCardService().UpdateEmployeeExpense("lisa@demo", "Lisa#2026", "Employee", expense.Serialize());

            using (var host = new AppHost(_server))
            {
                var screen = HostLoginTests.OpenMenuItem(host, "lisa", "Lisa#2026", "EXPENSES");

                Assert.Contains("fragment EmExpensesFragment", screen);
                // Two rows are expected: the first reads Pending with 1 Receipts, and the second
                // is the new expense.
                Assert.Contains("rlyExpensesPending RadListView  2 rows", screen);
                Assert.Contains("[1] Pending | 1 Receipts", screen);
                // The amount 12.5m must show with two decimals as 12.50, and \D? allows one
                // non-digit, such as a currency sign, in front of it; the row must end right
                // after.
                Assert.Matches(@"\[2\] .+ \| Meals \| \D?12\.50\n", screen);
            }
        }

        [Fact]
        public void PayHistoryListsTheProcessedChecks()
        {
            using (var host = new AppHost(_server))
            {
                var screen = HostLoginTests.OpenMenuItem(host, "emma", "Emma#2026", "PAY HISTORY");

                Assert.Contains("fragment EmPayHistoryFragment", screen);
                // [1-9]\d* accepts any row count from 1 up and rejects 0, so at least one
                // processed check is needed without fixing how many.
                Assert.Matches(@"sliphistorylistView ListView  [1-9]\d* rows", screen);
                // The first row must show a word, a one- or two-digit day and a four-digit year,
                // then a gross figure and hours in H:MM form.
                Assert.Matches(@"\[1\] \w+ \d{1,2}, \d{4} \| .+ Gross \| \d+:\d\d Hrs", screen);
            }
        }

        [Fact]
        public void OwnProfileShowsNameAndAddress()
        {
            using (var host = new AppHost(_server))
            {
                // The profile is reached from MY TEAM by picking the employee's own directory row,
                // "Worker , Emma", rather than through a profile menu.
                HostLoginTests.OpenMenuItem(host, "emma", "Emma#2026", "MY TEAM");
                HostLoginTests.Ok(host.Ask("item employeelistView Worker , Emma"));
                HostLoginTests.Ok(host.Ask("wait"));

                var screen = host.Ask("screen");
                Assert.Contains("fragment EmployeeDirectoryDetail", screen);
                // The error text is ruled out before the name is checked, so a failed detail load
                // is reported as that and not as a missing name.
                Assert.DoesNotContain("Something went wrong", screen);
                Assert.Contains("tvEmployeeNameHeader TextView \"Worker, Emma\"", screen);
                // Only the start of the address is matched, up to the space after the street, and
                // the town is checked on its own anywhere on the screen.
                Assert.Contains("tvEmployeeAddress TextView \"3 Elm St ", screen);
                Assert.Contains("Springfield", screen);
            }
        }

        [Fact]
        public void ScheduleShowsTodaysShift()
        {
            // The supervisor puts John on a morning shift today, which no seeded shift of his overlaps; it goes again afterwards.
            var service = new TimeCardService();
            // The shift runs 9:00 to 11:00 today under a fixed schedule ID and is sent with IsAdd
            // set; the finally block sends the same object again with IsDelete set.
            var shift = new ScheduleDetail { TimeClockScheduleID = 990001, EmployeeID = 1004, Date = DateTime.Today, TimeIn = DateTime.Today.AddHours(9), TimeOut = DateTime.Today.AddHours(11), IsAdd = true };
            service.SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1004, shift.Serialize());
            try
            {
                using (var host = new AppHost(_server))
                {
                    var screen = HostLoginTests.OpenMenuItem(host, "john", "John#2026", "SCHEDULE");

                    Assert.Contains("fragment EmScheduleFragment", screen);
                    Assert.DoesNotContain("Something went wrong", screen);
                    Assert.Matches(@"EmSchedule_rvSchedule RecyclerView  [1-9]\d* rows", screen);
                    // The shift's row shows its TimeIn and TimeOut, 9 and 11 hours after midnight,
                    // as 9:00 | 11:00.
                    Assert.Contains("] 9:00 | 11:00 |", screen);

                    // John has no shift on a Sunday: the empty text shows there, and goes again on Today and on picking today.
                    var sunday = DateTime.Today.AddDays(7 - (int)DateTime.Today.DayOfWeek);
                    // Seven minus the weekday number always lands on a later Sunday, never today:
                    // a Sunday (0) adds 7 and a Wednesday (3) adds 4.
                    HostLoginTests.Run(host, "tap EmSchedule_ivCalendar", "wait", "type datepicker " + sunday.ToString("yyyy-MM-dd"), "tap btn_ok", "wait");
                    Assert.Contains("txtEmptySchedulesTopLine TextView \"No schedule\"", host.Ask("screen"));
                    HostLoginTests.Run(host, "tap EmSchedule_btnToday", "wait");
                    Assert.Contains("] 9:00 | 11:00 |", host.Ask("screen"));
                    // Going back to Sunday and then choosing today in the picker tests the second
                    // way back to today, apart from the Today button.
                    HostLoginTests.Run(host, "tap EmSchedule_ivCalendar", "wait", "type datepicker " + sunday.ToString("yyyy-MM-dd"), "tap btn_ok", "wait");
                    HostLoginTests.Run(host, "tap EmSchedule_ivCalendar", "wait", "type datepicker " + DateTime.Today.ToString("yyyy-MM-dd"), "tap btn_ok", "wait");
                    screen = host.Ask("screen");
                    Assert.Contains("] 9:00 | 11:00 |", screen);
                    Assert.DoesNotContain("No schedule", screen);
                }
            }
            finally
            {
                // The delete reuses the schedule ID the shift was added with, so it removes
                // exactly that shift, whether or not the test passed.
                shift.IsDelete = true;
                service.SupervisorUpdateSchedule("sam@demo", "Super#2026", "Supervisor", 1004, shift.Serialize());
            }
        }
    }
}
