/*
 * Drives the app through AppHost as a supervisor for six more jobs. Each test opens a fresh host
 * on the server address read in the constructor, sends command strings through Do (tap, item,
 * type, dialog, file, back) and checks the screen text returned by Ask for labels, activity names
 * and list rows. The payroll tests share the server's pay periods, so each picks a row the others
 * leave alone. The notice tests first write small PDF files to the temp folder and then upload
 * them.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// More of the supervisor's jobs (payroll skip, cancel and restart, editing a pay entry, uploading a tax
    /// notice, an employee's benefits and pay history, the daily details' cost-centre filter), each the way a
    /// user goes: sign in as sam, pick the job in the side menu and walk its screens.
    /// </summary>
    [Collection("Server")]
    public class SupervisorMoreJobsTests
    {
        /// <summary>
        /// Server address that every AppHost in this class connects to; it is null when the
        /// environment variable is unset.
        /// </summary>
        private readonly string _server;

        /// <summary>
        /// xUnit injects the shared fixture of the Server collection, so these tests never run in
        /// parallel with the collection's other classes; the address itself comes from the
        /// environment.
        /// </summary>
        public SupervisorMoreJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void SkippedPayrollComesBackWhenCancelledAndRestarts()
        {
            using (var host = new AppHost(_server))
            {
                // Skip and restart act on the earliest open pay period (the first row), cancel on the latest processed payroll.
                var first = "] " + Regex.Match(OpenSupervisorJob(host, "RUN PAYROLL"), @"\[1\] (\S+) \|").Groups[1].Value + " |";
                // Skipping takes that period off the list, so its match string must vanish from
                // the screen.
                Do(host, "tap skipImageButton", "dialog Yes");
                Assert.DoesNotContain(first, host.Ask("screen"));

                // Another test may have processed a later period; cancel reopens that one first.
                for (var i = 0; i < 2 && !host.Ask("screen").Contains(first); i++)
                    Do(host, "tap cancelImageButton", "dialog Yes");
                var screen = host.Ask("screen");
                // After at most two cancels the reopened period must be back as row 1, offered
                // with the Resume Payroll action.
                Assert.Contains("[1" + first, screen);
                Assert.Contains("payrollActionTV TextView \"Resume Payroll\"", screen);

                // Restart acts on the reopened period. A following line starting with "dialog"
                // would mean the app showed a dialog, and the period must still be first.
                Do(host, "tap restartImageButton", "dialog Yes");

                screen = host.Ask("screen");
                Assert.DoesNotContain("\ndialog ", screen);
                Assert.Contains("[1" + first, screen);
            }
        }

        [Fact]
        public void EditedPayEntryAmountShowsInThePreview()
        {
            using (var host = new AppHost(_server))
            {
                // The second row: the other payroll tests take the first and the last.
                OpenSupervisorJob(host, "RUN PAYROLL");
                // Opens the second pay period, steps past its start screens to the pay entries and
                // opens the first entry by name, whose salary line reads 3,000.00.
                Do(host, "item saccruallistView 2", "tap RL4", "tap btnStart", "tap btnSave", "item payEntryList Admin, Alice");
                Assert.Matches(@"\[2\] Salary \| .* \| 3,000\.00", host.Ask("screen"));

                // Typing 3250, saving and closing the detail returns to the entries. The final
                // save reaches the preview, where the gross must read 3,250.00 after any single
                // leading character.
                Do(host, "type txtDetailAmount 3250", "tap payEntryDetailHeaderSave", "tap payEntryDetailHeaderCancel", "tap btnSave");

                var screen = host.Ask("screen");
                Assert.Contains("activity RunPayroll_Step3", screen);
                Assert.Matches(@"Admin , Alice \| .*/Net \| .3,250\.00/Gross", screen);
            }
        }

        [Fact]
        public void PayEntryPreviousAndNextMoveByName()
        {
            using (var host = new AppHost(_server))
            {
                // Entries go by last name: Admin, Smith, Worker.
                OpenSupervisorJob(host, "RUN PAYROLL");
                // Takes the same route as the edit test into the first entry. Next must then show
                // the following name, and Previous must return to the first.
                Do(host, "item saccruallistView 2", "tap RL4", "tap btnStart", "tap btnSave", "item payEntryList Admin, Alice");
                Do(host, "tap payEntryDetailHeaderNext");
                Assert.Contains("payEntryDetailEmployeeName TextView \"John Smith\"", host.Ask("screen"));
                Do(host, "tap payEntryDetailHeaderPrevious");
                Assert.Contains("payEntryDetailEmployeeName TextView \"Alice Admin\"", host.Ask("screen"));
            }
        }

        [Fact]
        public void NoticeFileWithADotInItsNameIsTakenByItsLastExtension()
        {
            // The name has two dots. The upload must judge it by the final .pdf, so no file-type
            // warning may show and Continue must be enabled.
            var pdf = Path.Combine(Path.GetTempPath(), "q2.notice.pdf");
            // The content is only a minimal PDF header and end marker, which is enough to pick as
            // a file.
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "NOTICES");
                Do(host, "tap uploadButton", "tap uploadFileRL", "file " + pdf);
                var screen = host.Ask("screen");
                Assert.DoesNotContain("Please select a pdf or image to upload", screen);
                // An enabled Continue shows without the "(disabled)" suffix, so the two checks
                // together pin its state.
                Assert.Contains("continueButton Button \"\"", screen);
                Assert.DoesNotContain("continueButton Button \"\" (disabled)", screen);
            }
        }

        [Fact]
        public void UploadedTaxNoticeShowsInTheListAndItsDetails()
        {
            var pdf = Path.Combine(Path.GetTempPath(), "notice.pdf");
            File.WriteAllText(pdf, "%PDF-1.4\n%%EOF\n");
            using (var host = new AppHost(_server))
            {
                // Last year's notice, then this year's (the year list starts at the server's year). Continue waits for a file.
                OpenSupervisorJob(host, "NOTICES");
                // Row 2 of the year list is last year and row 1 is this year. Two notices are
                // therefore filed, oldest first, each through the same form: file, type Penalty,
                // quarter Q2, year, agency SIT, tax code NY, contact email and note.
                foreach (var row in new[] { "2", "1" })
                {
                    Do(host, "tap uploadButton");
                    // Before a file is picked, Continue is disabled.
                    Assert.Contains("continueButton Button \"\" (disabled)", host.Ask("screen"));
                    Do(host, "tap uploadFileRL", "file " + pdf, "tap noticeTypeValueLL", "item listView Penalty", "tap quarterValueLL", "item listView Q2",
                        "tap yearValueLL", "item listView " + row, "tap continueButton", "tap agencyTypeValueET", "item listView SIT",
                        "tap taxCodeValueET", "item listView NY", "tap continueAndSubmitButton", "type contactEmailValueET payroll@demo.test",
                        "type noteValueET Late filing penalty", "tap continueAndSubmitButton");
                    // Each submission must confirm with Notice Submitted, and OK closes that
                    // dialog before the next round.
                    Assert.Contains("\"Notice Submitted\"", host.Ask("screen"));
                    Do(host, "dialog OK");
                }

                // Only the first (oldest) year starts open; this year's opens from its group row.
                var year = DateTime.Today.Year - 1;
                // Notice rows read "] <year>/ | Q2 | Penalty |". Last year's group is already
                // open, so its row shows directly.
                Assert.Contains("] " + year + "/ | Q2 | Penalty |", host.Ask("screen"));
                // This year's group header is a row "[n] <year>" ending the line; the index n
                // captured here is tapped to expand it.
                Do(host, "item payrollNoticeELV " + Regex.Match(host.Ask("screen"), @"\[(\d+)\] " + (year + 1) + "\n").Groups[1].Value);
                foreach (var y in new[] { year + 1, year })
                {
                    // Each notice's details must show year and quarter, Penalty in the tax-rate
                    // field and the filed note; back returns to the list for the next year.
                    Do(host, "item payrollNoticeELV " + y + "/ | Q2 | Penalty");
                    var screen = host.Ask("screen");
                    Assert.Contains("yearQuarterTV TextView \"" + y + " / Q2\"", screen);
                    Assert.Contains("taxRateChangeTV TextView \"Penalty\"", screen);
                    Assert.Contains("noteTV TextView \"Late filing penalty\"", screen);
                    Do(host, "back");
                }

                // The filter's second row is this year: last year's notices go.
                Do(host, "tap txtGroupBy", "item groupByListView 2");
                var list = host.Ask("screen");
                Assert.Contains("txtGroupBy Button \"" + (year + 1) + "\"", list);
                Assert.Contains("] " + (year + 1) + "/ | Q2 | Penalty |", list);
                Assert.DoesNotContain(year + "/ |", list);
            }
        }

        [Fact]
        public void SupervisorSeesAnEmployeesBenefitsAndPayHistory()
        {
            using (var host = new AppHost(_server))
            {
                OpenSupervisorJob(host, "MY TEAM");
                // Opens the employee whose row matches Worker and then the Benefits task. The test
                // expects that employee to have none, so the empty state shows with no dialog.
                Do(host, "item employeelistView Worker", "item LvEmployeeTaskItems Benefits");
                var screen = host.Ask("screen");
                Assert.Contains("activity SvBenefitsActivity", screen);
                Assert.DoesNotContain("\ndialog ", screen);
                Assert.Contains("benefitemptystate1 TextView \"No Benefits\"", screen);

                // Back returns to the employee's tasks for Pay History. Its first row must show a
                // month name with a two-digit day and four-digit year, a gross with cents and
                // hours as h:mm.
                Do(host, "back", "item LvEmployeeTaskItems Pay History");

                screen = host.Ask("screen");
                Assert.Contains("activity SvPayHistoryActivity", screen);
                Assert.Matches(@"\[1\] \w+ \d\d, \d{4} \| .*\d\.\d\d Gross \| \d+:\d\d Hrs", screen);
            }
        }

        [Fact]
        public void DailyDetailsFilterByDepartmentShowsItsEmployeesOnly()
        {
            using (var host = new AppHost(_server))
            {
                // Unfiltered, the list includes the admin employee.
                Assert.Contains("Alice Admin |", OpenSupervisorJob(host, "DAILY DETAILS"));
                Do(host, "tap btnFilterby", "item ccView1 Department");
                Assert.Contains("filterByEntityTv TextView \"Filter by Department\"", host.Ask("screen"));

                // Clears the current department, picks PRD, goes back and applies. Only that
                // department's two employees must remain, and the admin must be gone.
                Do(host, "tap clearEntityButton", "item lookupListView PRD - Production", "tap backBtn", "tap filterOkBtn");

                var screen = host.Ask("screen");
                Assert.Contains("Emma Worker |", screen);
                Assert.Contains("John Smith |", screen);
                Assert.DoesNotContain("Alice Admin", screen);
            }
        }
    }
}
