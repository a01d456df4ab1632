/*
 * Exercises the static DataContext cache directly. Each test points the static FolderPath at a new
 * temp folder and calls InitilizeDatabase, writes through the cache methods, then reads back
 * through them or through a raw SQLite connection from GetDataContextConnection. The helpers undo
 * the UTC shift on stored times, count module rows, and build requests whose employee id
 * alternates by id. Two tests go through LiveStatusTask: one is answered from a fresh cached punch
 * record, and one points at an unreachable server through the ApiProxy setting, which is always
 * restored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using Xunit;

namespace ZalroTro.Tests
{
    // ZalroTro.Mobile.Shared: the local SQLite cache the screens read: sync bookkeeping, punch status, alerts and
    // pending counts. Each test gets its own database folder; DataContext.FolderPath is static, so
    // every test class that opens the database belongs to this one collection.
    [Collection("DataContext")]
    public class DataContextTests : IDisposable
    {
        readonly string folder;

        public DataContextTests()
        {
            folder = Path.Combine(Path.GetTempPath(), "zalrotro-db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("APPCENTER_LOG", Path.Combine(folder, "appcenter.log"));
            DataContext.FolderPath = folder;
            DataContext.InitilizeDatabase();
        }

        public void Dispose()
        {
            // A database file still held open makes Delete throw IOException. The temp folder is
            // then left behind rather than failing the test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        // GetSystemModule hands back the stored time shifted by the device's UTC offset.
        static DateTime Shifted(DateTime stored) => stored.AddHours((DateTime.Now - DateTime.UtcNow).TotalHours);

        /// <summary>
        /// Up to one second either way is allowed, because Shifted reads the clock twice and the
        /// offset can drift between the reads.
        /// </summary>
        static void AssertClose(DateTime expected, DateTime? actual)
        {
            Assert.True(actual.HasValue);
            Assert.InRange((actual.Value - expected).TotalSeconds, -1, 1);
        }

        /// <summary>
        /// Counts the raw rows for one module type, which shows whether an update overwrote a row
        /// or added one.
        /// </summary>
        static int ModuleRows(SystemModuleType type)
        {
            using (var conn = new DataContext().GetDataContextConnection())
                return conn.Table<SystemModule>().Where(m => m.ModuleType == (int)type).Count();
        }

        /// <summary>
        /// The employee id is 10 for even ids and 11 for odd ones, so requests 1 and 3 belong to 11
        /// and request 2 to 10. Date is the day part of the change time.
        /// </summary>
        static EmployeeRequest Request(int id, int status, DateTime modified, string reason = "r") =>
            new EmployeeRequest { EmployeeRequestId = id, EmployeeId = 10 + id % 2, Status = status, Date = modified.Date, LastModifiedDate = modified, Reason = reason };

        [Fact]
        public void CreateDatabaseMakesTheFileAndKeepsRowsWhenRunAgain()
        {
            DataContext.AddAlertRecord("t", "m", 1, "ann");
            // Running CreateDatabase after rows exist must not wipe them, so the alert added first
            // is still counted.
            DataContext.CreateDatabase();

            Assert.True(File.Exists(Path.Combine(folder, "ZalroTro")));
            Assert.Equal(1, DataContext.GetUnreadAlertCount("ann"));
        }

        [Fact]
        public void SyncTimeIsStoredToTheMinuteInOneRowPerModule()
        {
            var first = DataContext.GetSystemModule(SystemModuleType.PayCalendar);
            // A module never written before reports a fixed default start time, shifted like any
            // stored time.
            AssertClose(Shifted(new DateTime(1990, 1, 1)), first.LastUpdate);

            // Seconds and milliseconds are dropped, so 14:37:52.800 is stored as 14:37:00.
            DataContext.UpdateSystemModuleDataUpdated(SystemModuleType.PayCalendar, new DateTime(2024, 3, 5, 14, 37, 52, 800));
            DataContext.UpdateSystemModuleEntered(SystemModuleType.PayCalendar);

            var module = DataContext.GetSystemModule(SystemModuleType.PayCalendar);
            AssertClose(Shifted(new DateTime(2024, 3, 5, 14, 37, 0)), module.LastUpdate);
            Assert.NotNull(module.TimeEntered);
            // Both updates work on the same row, so the module still has a single row.
            Assert.Equal(1, ModuleRows(SystemModuleType.PayCalendar));
        }

        [Fact]
        public void SyncedListReplacesRowsByKeyAndDeletedIdsGo()
        {
            var day = new DateTime(2024, 6, 1, 8, 0, 0);
            DataContext.RefreshRequestsTable(new List<EmployeeRequest> { Request(1, 0, day), Request(2, 0, day), Request(3, 0, day) }, day);

            DataContext.DeleteRequestRecords(new[] { 2 });
            // Id 2 is removed by key. The refresh then replaces row 3 in place with the changed
            // reason and adds row 4.
            DataContext.RefreshRequestsTable(new List<EmployeeRequest> { Request(3, 2, day.AddHours(2), "changed"), Request(4, 0, day.AddHours(1)) }, day.AddHours(3));

            using (var conn = new DataContext().GetDataContextConnection())
            {
                var rows = conn.Table<EmployeeRequest>().ToList().OrderBy(r => r.EmployeeRequestId).ToList();
                Assert.Equal(new[] { 1, 3, 4 }, rows.Select(r => r.EmployeeRequestId));
                Assert.Equal("changed", rows[1].Reason);
            }
            // Once the table holds rows, the next sync starts from the newest row's change time,
            // not from the time stamped at refresh.
            AssertClose(Shifted(day.AddHours(2)), DataContext.GetSystemModule(SystemModuleType.Request).LastUpdate);
        }

        [Fact]
        public void PunchStatusKeepsOnlyTheLatestRecordAndAFreshOneAnswersWithoutTheServer()
        {
            DataContext.InsertPunchStatusRecord(new PunchStatusRecord { PunchStatusEnum = (int)PunchStatusEnum.ClockedOut, Source = "a", TimeEntered = DateTime.UtcNow.AddMinutes(-5) });
            // Inserting keeps only the latest record, so the newer record from source b replaces
            // a.
            DataContext.InsertPunchStatusRecord(new PunchStatusRecord { PunchStatusEnum = (int)PunchStatusEnum.ClockedIn, Source = "b", TimeEntered = DateTime.UtcNow });

            var record = DataContext.GetPunchStatusRecord();
            Assert.Equal("b", record.Source);
            // A record entered just now lets IsCurrentlyPunchedIn answer ClockedIn for employee 7
            // when its second argument is false. This test sets no server.
            Assert.Equal(PunchStatusEnum.ClockedIn, LiveStatusTask.IsCurrentlyPunchedIn(7, false).Result);

            DataContext.DeletePunchStatusRecord();
            Assert.Null(DataContext.GetPunchStatusRecord());
        }

        [Fact]
        public void PunchStatusIsNeitherKnownNorCachedWhenTheServerCannotBeReached()
        {
            // The server setting is process-wide, so it is saved here and put back in finally for
            // the tests that follow.
            var before = Environment.GetEnvironmentVariable(ApiProxy.ServerSetting);
            try
            {
                Environment.SetEnvironmentVariable(ApiProxy.ServerSetting, "http://127.0.0.1:1/ZalroTro/");
                // When the server cannot be reached, the answer is None and no punch record is
                // written.
                Assert.Equal(PunchStatusEnum.None, LiveStatusTask.IsCurrentlyPunchedIn(7, true).Result);
                Assert.Null(DataContext.GetPunchStatusRecord());
            }
            finally
            {
                Environment.SetEnvironmentVariable(ApiProxy.ServerSetting, before);
            }
        }

        [Fact]
        public void AlertsAreCountedPerUserIgnoringCaseAndCanBeDeleted()
        {
            // With no alerts, the highest id is null rather than zero.
            Assert.Null(DataContext.GetMaxAlertRecord());
            DataContext.AddAlertRecord("first", "m1", 1, "Ann");
            DataContext.AddAlertRecord("other", "m2", 1, "bob");
            DataContext.AddAlertRecord("second", "m3", 2, "ann");

            // User names match without regard to case, so Ann and ann count together and bob does
            // not.
            Assert.Equal(2, DataContext.GetUnreadAlertCount("ANN"));
            var alerts = DataContext.GetAllAlerts("ann");
            // Alerts come newest first, and GetMaxAlertRecord returns the highest id, which is the
            // first entry of that list.
            Assert.Equal(new[] { "second", "first" }, alerts.Select(a => a.Title));
            Assert.Equal(alerts[0].Id, DataContext.GetMaxAlertRecord());

            DataContext.DeleteAlertRecords(alerts.Select(a => a.Id));
            Assert.Equal(0, DataContext.GetUnreadAlertCount("ann"));
            Assert.Equal(1, DataContext.GetUnreadAlertCount("bob"));
        }

        [Fact]
        public void PendingCountsTakeOnlyPendingRowsOfTheGivenEmployees()
        {
            var day = new DateTime(2024, 6, 1);
            // Requests 1 and 2 are pending (status 0), for employees 11 and 10; request 3 has
            // status 2.
            DataContext.RefreshRequestsTable(new List<EmployeeRequest> { Request(1, 0, day), Request(2, 0, day), Request(3, 2, day) }, day);
            DataContext.RefreshAbsenceTable(new List<EmployeeAbsence>
            {
                new EmployeeAbsence { EmployeeAbsenceId = 1, EmployeeId = 11, Status = 0, Date = day },
                new EmployeeAbsence { EmployeeAbsenceId = 2, EmployeeId = 11, Status = 1, Date = day },
            }, day);
            DataContext.RefreshExpensesTable(new List<EmployeeExpense>
            {
                new EmployeeExpense { EmployeeExpenseId = 1, EmployeeId = 11, Status = (int)Enums.ExpenseRequestStatus.Requested, Date = day },
                new EmployeeExpense { EmployeeExpenseId = 2, EmployeeId = 11, Status = (int)Enums.ExpenseRequestStatus.Approved, Date = day },
            }, day);

            // Expense rows count as pending only with the Requested status; the Approved row is
            // left out.
            Assert.Equal(2, DataContext.GetPendingRequestsCount());
            Assert.Equal(1, DataContext.GetPendingAbsenceCount());
            Assert.Equal(1, DataContext.GetPendingExpensesCount());
            Assert.Equal(1, DataContext.GetRequestCountByStatus(0, new[] { 11 }));
            // Only request 1 is pending for employee 11. An empty id list matches nothing rather
            // than everything.
            Assert.Equal(0, DataContext.GetRequestCountByStatus(0, new int[0]));
        }

        [Fact]
        public void ScreenVisitsAreCountedAndARecordCanBeDeleted()
        {
            DataContext.UpdateAppProgressRecord("Home");
            DataContext.UpdateAppProgressRecord("Home");
            DataContext.UpdateAppProgressRecord("Punch");

            // Each visit to a screen name adds one to its count, and deleting one name leaves the
            // others.
            Assert.Equal(2, DataContext.GetAppProgressRecord("Home").CountOpened);
            DataContext.DeleteAppProgressRecord("Home");
            Assert.Null(DataContext.GetAppProgressRecord("Home"));
            Assert.NotNull(DataContext.GetAppProgressRecord("Punch"));
        }

        [Fact]
        public void EmergencyContactsAreCachedWhenTheReplyHasNoRelationshipList()
        {
            // The reply fills only the contact list and leaves the relationship list unset, yet
            // the refresh must still store the contact.
            var reply = new Mobile.Shared.SwagProxy.EmployeeEmergencyContactGetResponse
            {
                EmergencyContacts = new List<Mobile.Shared.SwagProxy.EmployeeContact> { new Mobile.Shared.SwagProxy.EmployeeContact { EmployeeID = 1004, EmployeeContactID = 7, FirstName = "Ruth" } }
            };
            DataContext.SVRefreshEmployeeContactTable(reply, DateTime.Now);

            using (var conn = new DataContext().GetDataContextConnection())
                Assert.Equal("Ruth", conn.Table<EmployeeContactModel>().Single().FirstName);
        }
    }
}
