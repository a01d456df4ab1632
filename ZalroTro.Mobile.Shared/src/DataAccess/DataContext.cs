using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.Tools;
using SQLite;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
 

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    { 
        /// <summary>
        /// Volatile so that a path assigned on one thread is seen by others before DatabasePath is
        /// read; it defaults to the user profile folder.
        /// </summary>
        public static volatile string FolderPath;
        public const int LAST_DATABASE_VERSION = 1;
        /// <summary>
        /// Taken in the static constructor, so it records when the class was first touched, which
        /// can be later than process start.
        /// </summary>
        private static readonly DateTimeOffset AppStartTime;
        /// <summary>
        /// Debug records wait here until the periodic task writes them. ConcurrentQueue lets any
        /// thread enqueue while the flush dequeues, with no extra locking.
        /// </summary>
        private static readonly ConcurrentQueue<MyDebugInfo> backlog;
        /// <summary>
        /// Kept in a static readonly field so the periodic flush task stays referenced for the life
        /// of the process.
        /// </summary>
        private static readonly IntervalTask itBacklog;
        /// <summary>
        /// Lazy&lt;T&gt; built from a factory uses ExecutionAndPublication by default, so
        /// SetupLogDb runs at most once even if several threads first read Value together.
        /// </summary>
        private static readonly Lazy<SQLiteConnection> logCon;
        private static int count;

        /// <summary>
        /// Runs once before first use. SQLite batteries are initialised last, so the log connection
        /// is created lazily and not opened here.
        /// </summary>
        static DataContext()
        {
            // Any outside access to FolderPath runs this constructor first, so a value assigned by
            // a caller always replaces this default rather than being overwritten by it.
            FolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            AppStartTime = DateTimeOffset.Now;
            backlog = new ConcurrentQueue<MyDebugInfo>();
            // Flushes queued debug records to the database every two seconds.
            itBacklog = new IntervalTask(SaveLogsToDbPeriodicallyAsync, TimeSpan.FromSeconds(2), default(TimeSpan), default(CancellationToken));
            logCon = new Lazy<SQLiteConnection>(SetupLogDb);
            SQLitePCL.Batteries.Init();
        }

        /// <summary>
        /// Throws instead of combining with an empty folder, so a blank FolderPath fails loudly
        /// rather than placing the database in the working directory.
        /// </summary>
        private static string DatabasePath
        {
            get
            { 
                // A whitespace-only FolderPath such as "  " also throws. With FolderPath "/home/u"
                // the result is "/home/u/ZalroTro". DatabaseStabilityTest checks that exact path
                // with File.Exists, so it is treated as a file.
                if (!String.IsNullOrWhiteSpace(FolderPath))
                    return Path.Combine(FolderPath, "ZalroTro");
                else
                    throw new ArgumentNullException("FolderPath");           
            }
        }

        /// <summary>
        /// Id comes from AutoIncrement on insert. Read is never set here, so every new alert starts
        /// unread. TimeStamp is local time from DateTime.Now, not UTC.
        /// </summary>
        public static void AddAlertRecord(string title, string description, int alertType, string userName)
        {
            using ( var conn = new DataContext().GetDataContextConnection())
            {
                var alertRecord = new AlertRecord();
                alertRecord.Title = title;
                alertRecord.Message = description;
                alertRecord.UserName = userName;
                alertRecord.TimeStamp = DateTime.Now;
                alertRecord.AlertType = alertType;
                conn.Insert(alertRecord);
            }
        }
        /// <summary>
        /// Returns true when a record is inserted or its device ID changed; an unchanged device ID
        /// returns false even if enabled differs, and that flag is then left as stored.
        /// </summary>
        public static bool AddPushNotificationRecord(string userName, string deviceID, bool enabled)
        {
            bool result = false;
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // User names compare case-insensitively; a null userName throws.
                var record = conn.Table<PushNotificationRecord>().FirstOrDefault(a => a.UserName.ToLower() == userName.ToLower());
                // No row exists for this user name, so a fresh row is built with the current time
                // and the given flag and device ID.
                if(record == null)
                {
                    record = new PushNotificationRecord()
                    {
                        UserName = userName,
                        LastUpdate = DateTime.Now,
                        Enabled = enabled,
                        DeviceID = deviceID,
                    };
                    result = true;
                    if (conn.Insert(record) > 0)
                        result = true;
                }
                else
                {
                    // The comparison is ordinal and case-sensitive. A stored "abc" against a new
                    // "ABC" counts as a change and rewrites LastUpdate, Enabled and DeviceID. Two
                    // nulls compare equal and leave the row untouched.
                    if (record.DeviceID != deviceID)
                    {
                        result = true;
                        record.LastUpdate = DateTime.Now;
                        record.Enabled = enabled;
                        record.DeviceID = deviceID;
                        conn.Update(record);
                    }
                }

            }
            return result;
        }
        /// <summary>
        /// Detail rows are cleared before their headers.
        /// </summary>
        public static void ClearCheckHeaderRedords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<CheckDetail>();
                conn.DeleteAll<Check>();
            }
        }
        /// <summary>
        /// Clears cached user data; system, push, alert and lookup records survive unless clearAll
        /// is true, as when a corrupted database is reset.
        /// </summary>
        public static void ClearDatabaseRecords(bool clearAll = false)
        {
            // DeleteAll empties rows but keeps each table, so CreateDatabase does not need to run
            // again afterwards. FeatureFlagObject, DatabaseStabilityCheckModel and MyDebugInfo are
            // in neither list, so their rows survive even with clearAll. That includes the
            // stability record, which is why a wipe does not cause the stability scan to run
            // again.
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<SystemModule>();
                conn.DeleteAll<EmployeeAccrual>();
                conn.DeleteAll<EmployeeAbsence>();
                conn.DeleteAll<EmployeeRequest>();
                conn.DeleteAll<Report>();
                conn.DeleteAll<EmployeeDirectory>();
                conn.DeleteAll<SwagProxy.InternalEmployee>();
                conn.DeleteAll<Check>();
                conn.DeleteAll<CheckDetail>();
                conn.DeleteAll<PayCalendar>();
                conn.DeleteAll<PayCalendarDetail>();
                conn.DeleteAll<PayEntryHeader>();
                conn.DeleteAll<PayEntryDetail>();
                conn.DeleteAll<EmployeeExpense>();
                conn.DeleteAll<EmployeeContactModel>();
                conn.DeleteAll<EmployeeTax>();
                conn.DeleteAll<EmployeeDirectDeposit>();
                conn.DeleteAll<EmergencyContactRelationship>();
                conn.DeleteAll<YearEndPayrollForm>();
                conn.DeleteAll<EmployeeDependentModel>();
                conn.DeleteAll<JobLocationTrackingModel>();
                conn.DeleteAll<PunchStatusRecord>();
                conn.DeleteAll<AppProgressRecord>();
                conn.DeleteAll<Employee>();
                conn.DeleteAll<SwagProxy.EmployeeAdvancePay>();
                conn.DeleteAll<SwagProxy.EmployeeAdvancePayTransaction>();
                // These tables hold the system record, push registration, alerts and lookups. They
                // are removed only on a full reset, such as the one DatabaseStabilityTest triggers
                // after a FormatException.
                if (clearAll)
                {
                    conn.DeleteAll<Models.SystemRecord>();
                    conn.DeleteAll<PushNotificationRecord>();
                    conn.DeleteAll<AlertRecord>();
                    conn.DeleteAll<LookupEntity>();
                }
            }
        }
        /// <summary>
        /// Removes every lookup row. The table is kept, so later inserts need no recreate.
        /// </summary>
        public static void ClearLookupEntity()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<LookupEntity>();
            }
        }
        public static void ClearSystemRecord()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<Models.SystemRecord>();
            }
        }
        public static void ClearInternalEmployeeRecords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<SwagProxy.InternalEmployee>();
            }
        }
        /// <summary>
        /// Has the same effect as DeleteFeatureFlagObj: all cached feature flag rows go, and the
        /// table remains.
        /// </summary>
        public static void ClearFeatureFlagObject()
        {
            using(var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<SwagProxy.FeatureFlagObject>();
            }
        }
        public static void ClearPayEntryRedords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<PayEntryHeader>();
                conn.DeleteAll<PayEntryDetail>();
            }
        }
        /// <summary>
        /// Clears both advance pay tables in one connection. Unlike the id-based deletes below, it
        /// takes no filter.
        /// </summary>
        public static void ClearPayOnDemandRecords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<SwagProxy.EmployeeAdvancePay>();
                conn.DeleteAll<SwagProxy.EmployeeAdvancePayTransaction>();
            }
        }

        /// <summary>
        /// Tables with AutoIncPK get generated integer keys; the rest rely on keys declared on
        /// their models. Creating an existing table leaves its rows in place.
        /// </summary>
        public static void CreateDatabase()
        {
            // Each CreateTable call also adds missing columns to an existing table, so rerunning
            // this against an older file keeps its rows.
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.CreateTable<Models.SystemRecord>(CreateFlags.AllImplicit | CreateFlags.AutoIncPK);
                conn.CreateTable<Models.SystemModule>(CreateFlags.AllImplicit | CreateFlags.AutoIncPK);
                conn.CreateTable<PushNotificationRecord>(CreateFlags.AllImplicit | CreateFlags.AutoIncPK);
                conn.CreateTable<AlertRecord>(CreateFlags.AllImplicit | CreateFlags.AutoIncPK);
                conn.CreateTable<EmployeeAccrual>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeAbsence>(CreateFlags.AllImplicit);
                // Created with no flags, so only attributes declared on LookupEntity decide its
                // keys and indexes.
                conn.CreateTable<LookupEntity>();
                conn.CreateTable<Report>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeDirectory>(CreateFlags.AllImplicit);
                conn.CreateTable<SwagProxy.InternalEmployee>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeRequest>(CreateFlags.AllImplicit);
                conn.CreateTable<CheckDetail>(CreateFlags.AllImplicit);
                conn.CreateTable<Check>(CreateFlags.AllImplicit);
                conn.CreateTable<PayCalendar>(CreateFlags.AllImplicit);
                conn.CreateTable<PayCalendarDetail>(CreateFlags.AllImplicit);
                conn.CreateTable<PayEntryDetail>(CreateFlags.AllImplicit);
                conn.CreateTable<PayEntryHeader>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeExpense>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeContactModel>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeTax>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeDirectDeposit>(CreateFlags.AllImplicit);
                conn.CreateTable<EmergencyContactRelationship>(CreateFlags.AllImplicit);
                conn.CreateTable<YearEndPayrollForm>(CreateFlags.AllImplicit);
                conn.CreateTable<EmployeeDependentModel>(CreateFlags.AllImplicit);
                conn.CreateTable<JobLocationTrackingModel>(CreateFlags.AllImplicit);
                // Creating this table here means DatabaseStabilityTest finds it with GetTableInfo
                // and reads its row instead of creating it.
                conn.CreateTable<DatabaseStabilityCheckModel>(CreateFlags.AllImplicit);
                conn.CreateTable<PunchStatusRecord>(CreateFlags.AllImplicit);
                conn.CreateTable<AppProgressRecord>(CreateFlags.AllImplicit);
                // The debug record type that backlog queues also gets a table in this database.
                conn.CreateTable<MyDebugInfo>(CreateFlags.AllImplicit);
                conn.CreateTable<Employee>(CreateFlags.AllImplicit);
                conn.CreateTable<SwagProxy.EmployeeAdvancePay>(CreateFlags.AllImplicit);
                conn.CreateTable<SwagProxy.EmployeeAdvancePayTransaction>(CreateFlags.AllImplicit);
                conn.CreateTable<SwagProxy.FeatureFlagObject>(CreateFlags.AllImplicit);
            }
        }

        /// <summary>
        /// Runs the upgrade when user_version is behind, then, for a file with no stability record
        /// yet, reads every table once; a FormatException means stored rows cannot be parsed and
        /// all records are wiped. A stability record is then inserted so the scan runs only once.
        /// </summary>
        public static void DatabaseStabilityTest()
        {
            // The stability record is read before any upgrade or wipe runs. A null record is the
            // signal that the full table scan has not yet happened for this file.
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DatabaseStabilityCheckModel databaseStabilityRecord = null;
                // GetTableInfo returns no columns when the table is absent, so the record is read
                // only when the table exists.
                if (conn.GetTableInfo("DatabaseStabilityCheckModel").Any())
                {
                    databaseStabilityRecord = conn.Table<DatabaseStabilityCheckModel>().Select(a => a).FirstOrDefault();
                }
                else
                {
                    conn.CreateTable<DatabaseStabilityCheckModel>(CreateFlags.AllImplicit);
                }

                // GetDatabaseVersion and the upgrade each open their own connection while conn is
                // still open. On a new file the version is 0, so the five altered tables are
                // dropped and recreated empty and the file is stamped 1.
                if (GetDatabaseVersion() < LAST_DATABASE_VERSION)
                {
                    DeleteDropAndRecreateAlteredTables();
                }

                // DatabasePath throws ArgumentNullException here if FolderPath is blank. The scan
                // runs only when the file is found at that path and no stability row was read
                // above, including when the table was just created.
                if (File.Exists(DatabasePath) && databaseStabilityRecord == null)
                {
                    try
                    {
                        // Reading every row forces each stored value through model mapping, so a
                        // value that no longer parses shows up as a FormatException.
                        ListAllRecordsFromAllTables(conn);
                    }
                    catch (FormatException)
                    {
                        // Passing true also removes system, push, alert and lookup rows. Cached
                        // data is then rebuilt from scratch rather than partly kept.
                        ClearDatabaseRecords(true);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is printed and not rethrown. Execution still reaches
                        // the insert below, so the scan is not retried on the next start.
                        Console.WriteLine(ex);
                    }

                    // The row is inserted whether the scan passed, wiped the data or failed.
                    // ClearDatabaseRecords never deletes this table, so the row survives the wipe.
                    InsertDatabaseStabilityRecord(); ;
                }
            }
        }

        /// <summary>
        /// Tables whose model shape changed are emptied, dropped and recreated, losing their cached
        /// rows, then the version is stamped so this runs once per upgrade.
        /// </summary>
        private static void DeleteDropAndRecreateAlteredTables()
        {
            // This connection is separate from the one DatabaseStabilityTest holds open while
            // calling this method.
            using (var conn = new DataContext().GetDataContextConnection())
            {
                //Remove data
                conn.DeleteAll<SwagProxy.InternalEmployee>();
                // Rows are deleted before each drop. FeatureFlagObject is dropped without a delete
                // first, and dropping removes its rows as well.
                conn.DeleteAll<JobLocationTrackingModel>();
                conn.DeleteAll<SwagProxy.EmployeeAdvancePay>();
                conn.DeleteAll<SwagProxy.EmployeeAdvancePayTransaction>();

                //Drop tables
                conn.DropTable<SwagProxy.InternalEmployee>();
                conn.DropTable<JobLocationTrackingModel>();
                conn.DropTable<SwagProxy.EmployeeAdvancePay>();
                conn.DropTable<SwagProxy.EmployeeAdvancePayTransaction>();
                conn.DropTable<SwagProxy.FeatureFlagObject>();

                //Re-create tables
                conn.CreateTable<SwagProxy.InternalEmployee>();
                // These recreates use default flags, so only attributes declared on each model
                // decide its keys and indexes.
                conn.CreateTable<JobLocationTrackingModel>();
                conn.CreateTable<SwagProxy.EmployeeAdvancePay>();
                conn.CreateTable<SwagProxy.EmployeeAdvancePayTransaction>();
                // Only this table is recreated with implicit flags, matching CreateDatabase; the
                // others use default mapping here.
                conn.CreateTable<SwagProxy.FeatureFlagObject>(CreateFlags.AllImplicit);

                //confirm it has upgraded past 0
                SetDatabaseToVersion(LAST_DATABASE_VERSION);
            }
        }
        private static int GetDatabaseVersion()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // Reads the integer SQLite keeps in the file header. A file that was never stamped
                // reports 0.
                return conn.ExecuteScalar<int>("PRAGMA user_version");
            }
        }
        private static void SetDatabaseToVersion(int version)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.Execute(string.Format("PRAGMA user_version = {0}", version));
            }
        }
        public static void DeleteFeatureFlagObj()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<Mobile.Shared.SwagProxy.FeatureFlagObject>();
            }
        }
        /// <summary>
        /// Failures are written to the console and swallowed, so callers cannot tell whether rows
        /// were removed.
        /// </summary>
        public static void DeleteAbsenceRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                try
                {
                    // Matches ids against the EmployeeAbsenceId column of the EmployeeAbsence
                    // table.
                    DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeAbsenceId", "EmployeeAbsence");
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
        }
        /// <summary>
        /// An empty id list produces "in (  )", which SQLite rejects, so callers should pass at
        /// least one id.
        /// </summary>
        public static void DeleteAlertRecords(System.Collections.Generic.IEnumerable<int> ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // ids {3, 7} join to "3, 7", giving "delete from AlertRecord where Id in ( 3, 7
                // )". The sequence is enumerated once here.
                string idString = string.Join(", ", ids);
                string query = "delete from AlertRecord where Id in ( " + idString + " )";
                conn.Execute(query);
            }
        }
        public static void DeleteAllCheckRecords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<Check>();
            }
        }
        public static void DeleteAllEmployeeCompensationRecords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<EmployeeDirectDeposit>();
            }
        }
        public static void DeleteAllEmployeeDependentsRecords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<EmployeeDependentModel>();
            }
        }
        public static void DeleteAllEmployeeTaxRecords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<EmployeeTax>();
            }
        }
        /// <summary>
        /// Detail rows go first so no detail is left pointing at a removed check header.
        /// </summary>
        public static void DeleteChecksRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // The same ids are matched against CheckHeaderID in both tables, so the detail
                // lines of each listed header are removed together with the header.
                DeleteHelper.DeleteTheseByKey(conn, ids, "CheckHeaderID", "CheckDetail");
                DeleteHelper.DeleteTheseByKey(conn, ids, "CheckHeaderID", "Check");
            }
        }
        public static void DeleteEmployeeAdvancePayRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // Matches ids against the EmployeeAdvancePayID column. Transactions under those
                // rows are left in place; DeleteEmployeeAdvancePayTransactionRecords removes them
                // by their own ids.
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeAdvancePayID", "EmployeeAdvancePay");
            }
        }
        public static void DeleteEmployeeAdvancePayTransactionRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeAdvancePayTransactionID", "EmployeeAdvancePayTransaction");
            }
        }
        public static void DeleteEmployeeContactRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeContactID", "EmployeeContactModel");
            }
        }
        public static void DeleteEmployeeDependentsRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeDependedID", "EmployeeDependentModel");
            }
        }
        /// <summary>
        /// A null list becomes an empty id array rather than an error.
        /// </summary>
        public static void DeleteEmployeeDirectDepositRecords(System.Collections.Generic.List<EmployeeDirectDeposit> directDeposits)
        {
            // The ids are collected here and passed to the int[] overload below, which does the
            // delete.
            System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
            if (directDeposits != null)
            {
                foreach (var i in directDeposits)
                {
                    // A null element in the list throws a NullReferenceException when its ID is
                    // read.
                    ids.Add(i.EmployeeDirectDepositID);
                }
            }
            DeleteEmployeeDirectDepositRecords(ids.ToArray());
        }
        public static void DeleteEmployeeDirectDepositRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeDirectDepositID", "EmployeeDirectDeposit");
            }
        }
        public static void DeleteEmployeeDirectoryRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // Rows are removed from the Employee table by EmployeeID. The EmployeeDirectory
                // table is not touched.
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeID", "Employee");
            }
        }
        public static void DeleteEmployeeTaxRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeTaxID", "EmployeeTax");
            }
        }
        /// <summary>
        /// params allows calls such as DeleteExpenseRecords(5). A call with no arguments passes an
        /// empty array to the helper.
        /// </summary>
        public static void DeleteExpenseRecords(params int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeExpenseId", "EmployeeExpense");
            }
        }
        /// <summary>
        /// Logs the first stored tracking row and the caller's extra data before deleting all rows,
        /// to leave a trace of what was discarded.
        /// </summary>
        public static void DeleteJobLocationTrackingModel(object extra)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // FirstOrDefault returns null on an empty table. The null is still logged, and the
                // delete still runs.
                var tracking = conn.Table<JobLocationTrackingModel>().FirstOrDefault();
                AddDebugRecord("DataContext", "JobLocationTrackingModel", new { message = "deleting", tracking, extra }, false);
                conn.DeleteAll<JobLocationTrackingModel>();
            }
        }
        /// <summary>
        /// Details are removed before headers sharing the same PayEntryID.
        /// </summary>
        public static void DeletePayEntryRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "PayEntryID", "PayEntryDetail");
                DeleteHelper.DeleteTheseByKey(conn, ids, "PayEntryID", "PayEntryHeader");
            }
        }
        /// <summary>
        /// Keeps only ids that match a CodeID in PayCalendarDetail; an id matching several rows is
        /// added once per match, so duplicates may reach the delete. A null ids array deletes
        /// nothing.
        /// </summary>
        public static void DeletePayrollDetailRecords(int[] ids, int detailType)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
              // The whole PayCalendarDetail table is read into the loop, not filtered in SQL. With
              // ids {4, 9} and rows whose CodeID is 4, 4 and 7, idsToRemove becomes {4, 4}. Id 9
              // matches no row and is dropped.
              var payCalendarDetail = conn.Table<PayCalendarDetail>();
              System.Collections.Generic.List<int> idsToRemove = new System.Collections.Generic.List<int>();
              foreach (var p in payCalendarDetail)
              {
                if (ids != null)
                {
                  foreach (var id in ids)
                  {
                    if (id == p.CodeID)
                    {
                      idsToRemove.Add(id);
                    }
                  }
                }
              }
                // The surviving ids are deleted only together with detailType, so a matching
                // CodeID of a different type stays.
                DeleteHelper.DeleteTheseByCodeIdAndType(conn, idsToRemove, detailType, "PayCalendarDetail");
            }
        }
        public static void DeletePayrollRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // Matches ids against the PayrollID column of PayCalendar. PayCalendarDetail rows
                // are removed separately through DeletePayrollDetailRecords.
                DeleteHelper.DeleteTheseByKey(conn, ids, "PayrollID", "PayCalendar");
            }
        }
        public static void DeletePunchStatusRecord()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<PunchStatusRecord>();
            }
        }
        public static void DeleteAllAppProgressRecords()
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                conn.DeleteAll<AppProgressRecord>();
            }
        }
        public static void DeleteAppProgressRecord(string screen)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // The one screen name is wrapped in a single-element array so the shared key
                // helper can take a string key as well as ints.
                DeleteHelper.DeleteTheseByKey(conn, new[] { screen }, "Screen", "AppProgressRecord");
            }
        }
        public static void DeleteAppProgressRecord(AppProgressRecord apr)
        {
            // Deletes by the Screen key alone; a null apr throws before any connection opens.
            DeleteAppProgressRecord(apr.Screen);
        }
        public static void DeleteReportsRecords(int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "ReportID", "Report");
            }
        }
        public static void DeleteRequestRecords(params int[] ids)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                DeleteHelper.DeleteTheseByKey(conn, ids, "EmployeeRequestId", "EmployeeRequest");
            }
        }

        /// <summary>
        /// Null in gives null out, while each null element maps to a null entry, keeping positions
        /// aligned.
        /// </summary>
        public static System.Collections.Generic.List<SwagProxy.EmployeeDirectDeposit> MobileToSwagJobEmployeeDirectDepositList(System.Collections.Generic.List<EmployeeDirectDeposit> presMobDeposits)
        {
            if (presMobDeposits == null) return null;

            var jobDeposits = new System.Collections.Generic.List<SwagProxy.EmployeeDirectDeposit>();

            foreach (var dep in presMobDeposits)
            {
                // Each element goes through the single-item mapper below, so the output list has
                // the same length and order as the input.
                jobDeposits.Add(MobileToSwagJobEmployeeDirectDeposit(dep));
            }

            return jobDeposits;
        }
        public static SwagProxy.EmployeeDirectDeposit MobileToSwagJobEmployeeDirectDeposit(EmployeeDirectDeposit presMobDeposit)
        {
            // The eleven listed properties are copied one to one. Any other members of the
            // SwagProxy type keep their default values.
            if (presMobDeposit == null) return null;
            var jobDeposit = new SwagProxy.EmployeeDirectDeposit()
            {
                NickName = presMobDeposit.NickName,
                EmployeeID = presMobDeposit.EmployeeID,
                EmployeeDirectDepositID = presMobDeposit.EmployeeDirectDepositID,
                BankName = presMobDeposit.BankName,
                RoutingNumber = presMobDeposit.RoutingNumber,
                AccountNumber = presMobDeposit.AccountNumber,
                AccountType = presMobDeposit.AccountType,
                CalculationType = presMobDeposit.CalculationType,
                Amount = presMobDeposit.Amount,
                Sequence = presMobDeposit.Sequence,
                ModifiedOn = presMobDeposit.ModifiedOn,
            };
            return jobDeposit;
        }
    }
}
