/*
 * End-to-end tests of an employee's actions on screens opened from the side menu: approving a time
 * card with a signature, opening a pay check, adding an expense and opening a time-card day. Each
 * test drives an `AppHost` through commands whose replies pass through `HostLoginTests.Ok`, then
 * asserts on the screen dump. Tests that change server data undo it in a `finally` block through
 * `TimeCardService`, so the seeded account is as before for later runs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Presentation.Mobile;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The employee's jobs that act from a screen the side menu opens: approve, open a check or a day, add an expense.
    /// </summary>
    [Collection("Server")]
    public class EmployeeActionJobsTests
    {
        private readonly string _server;

        public EmployeeActionJobsTests(ServerFixture server)
        {
            // The server address comes from the `ZALROTRO_SERVER` environment variable, not from
            // the injected fixture.
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void TimeCardApprovedWithASignatureShowsApproved()
        {
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "emma", "Emma#2026", "TIME CARD");
                    HostLoginTests.Ok(host.Ask("tap ApprovedButton"));
                    HostLoginTests.Ok(host.Ask("wait"));
                    // Approving opens the signature activity first; the card is approved only
                    // after the signature is drawn and submitted.
                    Assert.Contains("activity EmployeeTimeCardSignature", host.Ask("screen"));
                    HostLoginTests.Ok(host.Ask("tap signature"));
                    HostLoginTests.Ok(host.Ask("tap imgSubmit"));
                    HostLoginTests.Ok(host.Ask("wait"));
                    // Once approved, the approve button's text turns to "Decline".
                    Assert.Contains("ApprovedButton Button \"Decline\"", host.Ask("screen"));

                    // Opened again, the card comes from the server and shows the approved mark.
                    HostLoginTests.Ok(host.Ask("tap BtnLeftSlideMenu"));
                    HostLoginTests.Ok(host.Ask("wait"));
                    HostLoginTests.Ok(host.Ask("item left_drawer TIME CARD"));
                    HostLoginTests.Ok(host.Ask("wait"));
                    var screen = host.Ask("screen");
                    Assert.Contains("approvedRY RelativeLayout", screen);
                    Assert.Contains("ApprovedButton Button \"Decline\"", screen);
                }
            }
            finally
            {
                // Sets the approval back to false for card index 0, so the next run starts from an
                // unapproved card.
                new TimeCardService().UpdateTimeCardApproved("emma@demo", "Emma#2026", "Employee", 0, false);
            }
        }

        [Fact]
        public void PayStubShowsTheChecksEarningsAndDeductions()
        {
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "emma", "Emma#2026", "PAY HISTORY");
                // Opens the first check in the pay history list.
                HostLoginTests.Ok(host.Ask("item sliphistorylistView 1"));
                HostLoginTests.Ok(host.Ask("wait"));

                var screen = host.Ask("screen");
                Assert.Contains("activity PayHistoryDetail", screen);
                // `\D?` allows an optional currency sign before amounts with comma groups and two
                // decimals. The Regular line also needs hours in h:mm form.
                Assert.Matches(@"\] Earning \| \D?[\d,]+\.\d\d\n", screen);
                Assert.Matches(@"\] Regular \| \d+:\d\d \| \D?[\d,]+\.\d\d\n", screen);
                Assert.Matches(@"\] Deduction \| \D?[\d,]+\.\d\d\n", screen);
                // The medical plan deduction is expected to be exactly 45.00 on this check.
                Assert.Matches(@"\] Medical plan \| \D?45\.00\n", screen);
            }
        }

        [Fact]
        public void ExpenseAddedIsListedAsPending()
        {
            try
            {
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "emma", "Emma#2026", "EXPENSES");
                    // Adds a meal expense of 23.40 at a named merchant. The merchant name is what
                    // the cleanup below uses to find the record.
                    foreach (var command in new[] { "tap btnAddNewExpenses", "wait", "tap txtExpenseType", "wait", "item listdailyCCs MEAL - Meals", "wait",
                        "type txtAmount 23.40", "type txtMerchant Corner Diner", "tap btnSave", "wait" })
                        HostLoginTests.Ok(host.Ask(command));

                    var screen = host.Ask("screen");
                    Assert.Contains("fragment EmExpensesFragment", screen);
                    // The pending group is row 1, and the new expense is row 2 under it.
                    Assert.Contains("[1] Pending | 1 Receipts", screen);
                    Assert.Matches(@"\[2\] .+ \| Meals \| \D?23\.40\n", screen);
                }
            }
            finally
            {
                var service = new TimeCardService();
                // Deletes every expense of the account with the test's merchant name, whether the
                // test reached its save or not.
                var list = Helper.DeSerializeGenericList<EmployeeExpense>(service.GetEmployeeExpenseListWithoutAttachments("emma@demo", "Emma#2026", "Employee", null));
                foreach (var expense in list.Where(e => e.MerchantName == "Corner Diner"))
                    service.DeleteEmployeeExpense("emma@demo", "Emma#2026", "Employee", expense.EmployeeExpenseId);
            }
        }

        [Fact]
        public void TimeCardDayShowsItsPunches()
        {
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "emma", "Emma#2026", "TIME CARD");
                // The period before the current one is past, so it has worked days whatever day today is.
                HostLoginTests.Ok(host.Ask("tap PreviousButton"));
                HostLoginTests.Ok(host.Ask("wait"));
                // Takes the first row whose work count starts with 1 to 9. In a row like "[3]
                // Tuesday | 07/14/… | Work 8", group 1 is the row index 3 and group 2 is the date.
                var worked = Regex.Match(host.Ask("screen"), @"\[(\d+)\] \w+ \| (\d\d/\d\d/\d{4}) \| Work [1-9]");
                Assert.True(worked.Success, "no worked day on the time card");
                HostLoginTests.Ok(host.Ask("item listView " + worked.Groups[1].Value));
                HostLoginTests.Ok(host.Ask("wait"));

                var screen = host.Ask("screen");
                Assert.Contains("activity TimeSheetDay", screen);
                // Re-formats the row's date in the long form the day screen shows, so the right
                // day is known to have opened.
                Assert.Contains(DateTime.ParseExact(worked.Groups[2].Value, "MM/dd/yyyy", CultureInfo.InvariantCulture).ToString("dddd, MMMM dd, yyyy"), screen);
                // A worked day must list a Time In row followed by a Time Out row, each with an AM
                // or PM time.
                Assert.Matches(@"\[1\] Time In \| \d+:\d\d [AP]M\n", screen);
                Assert.Matches(@"\[2\] Time Out \| \d+:\d\d [AP]M\n", screen);
            }
        }
    }
}
