/*
 * Drives the running app end to end against the server named in ZALROTRO_SERVER, through an
 * AppHost that takes text commands and answers "screen" with a text dump of the widgets. Each UI
 * test signs in or opens a menu item with the shared helpers, runs tap, item, type, back and wait
 * steps, and asserts on lines in the dump. The absence test first creates its data through the API
 * proxy and the time card service, and deletes it in a finally block. The log test uses only a
 * local database and resets a private lazy connection by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SQLite;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using EmployeeAbsence = ZalroTro.Presentation.Mobile.EmployeeAbsence;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using static ZalroTro.Tests.HostLoginTests;

namespace ZalroTro.Tests
{
    /// <summary>
    /// Jobs that ended in a crash, a lost value or a wrong result: the directory's search-by field, a life event
    /// with no date, a time off with no type, an approved absence, the log database after long use, and the
    /// supervisor's preferences.
    /// </summary>
    [Collection("Server")]
    public class AppSlipJobsTests
    {
        private readonly string _server;

        /// <summary>
        /// Taking the fixture makes xUnit create the Server collection's shared fixture before
        /// these tests. The address itself is read from the environment.
        /// </summary>
        public AppSlipJobsTests(ServerFixture server)
        {
            _server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        }

        [Fact]
        public void DirectorySearchesByThePickedField()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "sam", "Super#2026", "btnSupervisor");
                // Searching by First name with the letter S leaves one row. The button text then
                // reads First.
                Run(host, "tap btnToggle", "wait", "item list_drawer MY TEAM", "wait", "tap btnSearchBy", "wait", "item searchByListView First", "wait", "type txtSearch S", "wait");

                var screen = ScreenHolding(host, "employeelistView ListView  1 rows");
                Assert.Contains("btnSearchBy Button \"First\"", screen);
                Assert.Contains("employeelistView ListView  1 rows\n    [1] Super , Sam |", screen);

                // By Job the text matches the job's code: Sam, Emma and John do J100 (Alice no job), no one in Sam's division J200.
                Run(host, "tap btnSearchBy", "wait", "item searchByListView Job", "wait", "type txtSearch J100", "wait");
                // The pattern also fixes the row order: by last name, one row per employee, each
                // written as "Last , First |".
                Assert.Matches(@"employeelistView ListView  3 rows\n    \[1\] Smith , John \|.*\n    \[2\] Super , Sam \|.*\n    \[3\] Worker , Emma \|",
                    ScreenHolding(host, "employeelistView ListView  3 rows"));
                Run(host, "type txtSearch J200", "wait");
                Assert.Contains("employeelistView ListView  0 rows", ScreenHolding(host, "employeelistView ListView  0 rows"));
            }
        }

        [Fact]
        public void LifeEventWithoutADateIsReported()
        {
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", "Lisa#2026", "BENEFITS");
                // Submit is tapped on a new life event whose date was never filled in.
                Run(host, "tap ZalroTro_Fragment_Em_Benefits_LifeEventsButton", "wait", "tap ZalroTro_Generic_Layout_Header_AddIB", "wait",
                    "tap submit_new_life_event_request_button_ib", "wait");

                Assert.Contains("Date of QLE is required.", host.Ask("screen"));
            }
        }

        [Fact]
        public void TimeOffWithoutATypeIsStoppedByTheAppsMessage()
        {
            using (var host = new AppHost(_server))
            {
                OpenMenuItem(host, "lisa", "Lisa#2026", "TIME OFF");
                // Continue is tapped before any absence type is picked. The app must show its own
                // message box and stay on TimeOffAddActivity.
                Run(host, "tap btnAdd", "wait", "tap continue_buttonTA", "wait");

                var screen = host.Ask("screen");
                Assert.Contains("custMsgBox_Message TextView \"Please select a Type of Absence to continue\"", screen);
                Assert.Contains("activity TimeOffAddActivity", screen);
            }
        }

        [Fact]
        public void ApprovedAbsenceShowsNoEditOrDeleteButtons()
        {
            var day = DateTime.Today.AddDays(50);
            ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", "Employee").GetAwaiter().GetResult();
            // An employee login files the absence through the API. The time card service then
            // lists that employee's absences to find its id by the unique Reason.
            new ApiProxy().EmployeePTOAccrual_PostAsync(new[] { new AbsenceRequestEntity { EmployeeID = 1003, AbsencePolicyID = 51, Date = day, Hours = 8, Note = "Wedding" } }).GetAwaiter().GetResult();
            var service = new TimeCardService();
            var absence = Helper.DeSerializeGenericList<EmployeeAbsence>(service.GetEmployeeAbsenceList("emma@demo", "Emma#2026", "Employee", null, null)).Single(a => a.Reason == "Wedding");
            try
            {
                ApiLoginTask.DoApiLogin("sam@demo", "Super#2026", "Supervisor").GetAwaiter().GetResult();
                // A supervisor login writes the same absence back with AbsenceRequestStatus 0, the
                // code the absence form uses for Approved.
                new ApiProxy().EmployeeAbsence_PutAsync(new EmployeeAbsencePutModel { EmployeeAbsence = new TimeClockEmployeeAbsence { TimeClockEmployeeAbsenceID = absence.EmployeeAbsenceId, EmployeeID = 1003, TimeClockAbsencePolicyID = 51, Date = day, Hours = 8, Reason = "Wedding", AbsenceRequestStatus = 0 } }, 1003).GetAwaiter().GetResult();
                using (var host = new AppHost(_server))
                {
                    OpenMenuItem(host, "emma", "Emma#2026", "TIME OFF");
                    // The absence is picked from the overdue list by its long date text, which
                    // must match the text the list shows.
                    Run(host, "tap btnViewOverDue", "wait", "item AbsenceListBody_Main_ListView " + day.ToLongDateString(), "wait");

                    var screen = host.Ask("screen");
                    Assert.Contains("activity TimeOffDetailLockedActivity", screen);
                    Assert.DoesNotContain("frmClocksEditButton", screen);
                    Assert.DoesNotContain("deleteButton", screen);
                }
            }
            finally
            {
                // This runs even when an assertion fails, so the created absence does not stay on
                // the server for later runs.
                service.DeleteAbsenceRequest("sam@demo", "Super#2026", "Supervisor", absence.EmployeeAbsenceId);
            }
        }

        [Fact]
        public void LogRecordAfterLongUseReachesTheLogDatabase()
        {
            var folder = Path.Combine(Path.GetTempPath(), "zalrotro-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("APPCENTER_LOG", Path.Combine(folder, "appcenter.log"));
            DataContext.FolderPath = folder;
            DataContext.InitilizeDatabase();
            // The log connection opens once a process, in the folder current at its first use, which an earlier
            // test may have deleted since: it starts afresh in this test's folder, as in a new process.
            var field = typeof(DataContext).GetField("logCon", BindingFlags.NonPublic | BindingFlags.Static);
            var setup = typeof(DataContext).GetMethod("SetupLogDb", BindingFlags.NonPublic | BindingFlags.Static);
            // The replacement Lazy builds its connection by invoking the private SetupLogDb. Its
            // first use therefore opens the log database in the folder just set.
            field.SetValue(null, new Lazy<SQLiteConnection>(() => (SQLiteConnection)setup.Invoke(null, null)));
            // More than 500 records are saved, so the table has to drop older rows. The final
            // count must land between 499 and 500.
            for (var i = 0; i < 501; i++) DataContext.AddDebugRecord("test", "use " + i, "", true);
            DataContext.SaveLogsToDbPeriodically();

            // A unique key separates this record from every earlier one, so finding it exactly
            // once proves the newest record survived the trimming.
            var key = "crash " + Guid.NewGuid().ToString("N");
            DataContext.AddDebugRecord("test", key, "", true);
            DataContext.SaveLogsToDbPeriodically();

            var log = ((Lazy<SQLiteConnection>)field.GetValue(null)).Value;
            Assert.Equal(1, log.Table<MyDebugInfo>().Count(r => r.Key == key));
            Assert.InRange(log.Table<MyDebugInfo>().Count(), 499, 500);
        }

        [Fact]
        public void SupervisorPreferencesKeepTheHourFormat()
        {
            using (var host = new AppHost(_server))
            {
                SignIn(host, "sam", "Super#2026", "btnSupervisor");
                Run(host, "tap btnToggle", "wait", "tap relativeLayout", "wait", "tap preferencesButton", "wait");
                var before = host.Ask("screen");
                Assert.Contains("fragment SvSettingsFragment \"Preferences\" in content_frame", before);
                // A new supervisor starts on the 12-hour clock and on Minutes.
                Assert.Contains("radio24 RadioButton \"24 Hour\" [off]", before);
                Assert.Contains("radio12 RadioButton \"12 Hour\" [on]", before);
                Assert.Contains("radioMinutes RadioButton \"Minutes\" [on]", before);

                // After 24 Hour is chosen, leaving through the menu and opening Preferences again
                // shows the choice still set.
                Run(host, "tap radio24", "wait", "tap menu_button", "wait", "tap preferencesButton", "wait");
                var kept = host.Ask("screen");
                Assert.Contains("radio24 RadioButton \"24 Hour\" [on]", kept);
                Assert.Contains("radio12 RadioButton \"12 Hour\" [off]", kept);

                // A page picked in the drawer replaces Preferences; Back goes back one page at a time.
                Run(host, "tap menu_button", "wait", "item list_drawer SCHEDULE", "wait");
                var after = host.Ask("screen");
                Assert.Contains("fragment SvScheduleFragment \"SCHEDULE\" in content_frame", after);
                Assert.DoesNotContain("SvSettingsFragment", after);
                Run(host, "back", "wait");
                after = host.Ask("screen");
                Assert.Contains("fragment SvSettingsFragment \"Preferences\" in content_frame", after);
                Assert.DoesNotContain("SvHomeFragment", after);
                // Preferences was opened twice, so two more Backs are needed to get past both
                // copies and reach Home.
                Run(host, "back", "wait", "back", "wait");
                after = host.Ask("screen");
                Assert.Contains("fragment SvHomeFragment \"HOME\" in content_frame", after);
                Assert.DoesNotContain("SvSettingsFragment", after);
            }
        }
    }
}
