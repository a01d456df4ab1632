/*
 * Static read and write helpers on DataContext over the app's local SQLite store, plus conversions
 * between enum ids and localized display strings. Each database helper opens its own connection
 * through GetDataContextConnection inside a using block. It finishes its result with ToList,
 * Count, Sum or FirstOrDefault before that connection is disposed, so no lazy query outlives it.
 * The three Insert methods delete every row of their table before inserting, and the matching
 * getters return the first row or null. Display lookups that find nothing return the NotFound
 * text, and unknown enum ids become an empty string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Linq;
using SQLite;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.Enums;
using static ZalroTro.Mobile.Shared.Tools.LocalExceptionLog;
using static ZalroTro.Mobile.Shared.Tools.LocalDebugLog;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Models;
using EmployeeAbsence = ZalroTro.Presentation.Mobile.EmployeeAbsence;
using EmployeeDirectory = ZalroTro.Presentation.Mobile.EmployeeDirectory;
using EmployeeRequest = ZalroTro.Presentation.Mobile.EmployeeRequest;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;
using PayCalendar = ZalroTro.Presentation.Mobile.PayCalendar;
using PayEntryDetail = ZalroTro.Presentation.Mobile.PayEntryDetail;
using PayEntryHeader = ZalroTro.Presentation.Mobile.PayEntryHeader;
using UserType = ZalroTro.Presentation.Mobile.Enums.UserType;

namespace ZalroTro.Mobile.Shared.DataAccess
{
	public partial class DataContext
    {
        /// <summary>
        /// Maps a stored status id to its localized label. Casting an int to an enum never fails,
        /// so an id outside the three known values reaches the default branch and yields an empty
        /// string instead of throwing.
        /// </summary>
        public static string GetSchedulePreferredAvailabilityStatus(int id)
        {
            switch ((SchedulePreferredAvailabilityStatus)id)
            {
                case SchedulePreferredAvailabilityStatus.Preferred:
                    return CommonStrings.Preferred;
                case SchedulePreferredAvailabilityStatus.Available:
                    return CommonStrings.Available;
                case SchedulePreferredAvailabilityStatus.Unavailable:
                    return CommonStrings.Unavailable;
                default:
                    return "";
            }
        }

        /// <summary>
        /// Compares against the current localized strings, so it only matches labels produced under
        /// the same UI culture. Anything that is neither the Unavailable nor the Preferred text,
        /// including an empty string or null, falls through to Available.
        /// </summary>
        public static SchedulePreferredAvailabilityStatus GetSchedulePreferredAvailabilityStatus(string id)
        {
            if (id == CommonStrings.Unavailable)
            {
                return SchedulePreferredAvailabilityStatus.Unavailable;
            }
            else if (id == CommonStrings.Preferred)
            {
                return SchedulePreferredAvailabilityStatus.Preferred;
            }
            else
            {
                return SchedulePreferredAvailabilityStatus.Available;
            }
        }

        /// <summary>
        /// Same pattern as the status mapping: any id other than the three user types gives an
        /// empty string.
        /// </summary>
        public static string GetUserType(int id)
        {
            switch ((UserType)id)
            {
                case UserType.Employee:
                    return CommonStrings.Employee;
                case UserType.Supervisor:
                    return CommonStrings.Supervisor;
                case UserType.Administrator:
                    return CommonStrings.Administrator;
                default:
                    return "";
            }
        }
        /// <summary>
        /// Unmatched text becomes Employee, so a round trip of an unknown id such as 99 gives an
        /// empty string from GetUserType(int) and then Employee here.
        /// </summary>
        public static UserType GetUserType(string id)
        {
            if (id == CommonStrings.Administrator)
            {
                return UserType.Administrator;
            }
            else if (id == CommonStrings.Supervisor)
            {
                return UserType.Supervisor;
            }
            else
            {
                return UserType.Employee;
            }
        }

        /// <summary>
        /// Reads every dependent row and converts each one with EmployeeDependentModelToObject. An
        /// empty table returns an empty list, not null.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.EmployeeDependent> GetEmployeeDependentsList()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var dependentsList = dbConnection.Table<ZalroTro.Mobile.Shared.Models.EmployeeDependentModel>().Select(a => a).ToList();
                List<ZalroTro.Presentation.Mobile.EmployeeDependent> employeedependentsList = new List<ZalroTro.Presentation.Mobile.EmployeeDependent>();
                foreach (var value in dependentsList)
                {
                    employeedependentsList.Add(EmployeeDependentModelToObject(value));
                }
                return employeedependentsList;
            }
        }

        /// <summary>
        /// Loads all rows and returns the first, or null when the table is empty.
        /// InsertFeatureFlagObject clears the table before each insert.
        /// </summary>
        public static FeatureFlagObject GetFeatureFlagObject()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var FeatureFlagObjectList = dbConnection.Table<FeatureFlagObject>().Select(a => a).ToList();
                return FeatureFlagObjectList.FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns null when no directory entry has the given EmployeeID.
        /// </summary>
        public static EmployeeDirectory GetEmployeeFromDirectory(int employeeID)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                return dbConnection.Table<EmployeeDirectory>().Where(a => a.EmployeeID == employeeID).FirstOrDefault();
            }
        }
        /// <summary>
        /// The sort by last name is part of the query, and ToList runs before the connection is
        /// disposed.
        /// </summary>
        public static List<EmployeeDirectory> GetEmployeeDirectoryList()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var EmployeeDirectoryList = dbConnection.Table<EmployeeDirectory>().OrderBy(a => a.LastName);

                return EmployeeDirectoryList.ToList();
            }
        }


        /// <summary>
        /// Filters on EmployeeExpenseId equal to id rather than on an employee column, and
        /// materializes the rows inside the using block.
        /// </summary>
        public static List<ZalroTro.Presentation.Mobile.EmployeeExpense> GetExpenseList(int id)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var EmployeeExpenseList = dbConnection.Table<ZalroTro.Presentation.Mobile.EmployeeExpense>().Where(a => a.EmployeeExpenseId == id);
                return EmployeeExpenseList.ToList();
            }
        }

        /// <summary>
        /// Runs the same query as GetExpenseList and converts its rows with
        /// MobileToSwagEmployeeExpenseList.
        /// </summary>
        public static List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeExpense> GetSwagExpenseList(int id)
        {
            return MobileToSwagEmployeeExpenseList(GetExpenseList(id));
        }

        /// <summary>
        /// Counts rows of the SwagProxy expense type, not the type GetExpenseList reads, whose
        /// EmployeeId is in the array and whose Status equals status. sqlite-net turns the array
        /// Contains into an IN clause and runs Count as SQL.
        /// </summary>
        public static int GetExpenseCountByStatus(int status, int[] employeeids)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var EmployeeExpensesList = dbConnection.Table<ZalroTro.Mobile.Shared.SwagProxy.EmployeeExpense>().Where(a => employeeids.Contains(a.EmployeeId) && a.Status == status);
                return EmployeeExpensesList.Count();
            }
        }

        /// <summary>
        /// Looks the id up only among expense-policy lookups and filters in SQL. A missing entry
        /// returns the NotFound text.
        /// </summary>
        public static string GetExpenseDisplay(int expensePolicyId)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var record = dbConnection.Table<LookupEntity>().Where(l => l.LookupType == (int)LookupType.LookupExpensesPolicy && l.Id == expensePolicyId).FirstOrDefault();
                return record != null ? record.Description : CommonStrings.NotFound;
            }
        }

        /// <summary>
        /// Returns the single stored tracking row, or null. InsertJobLocationTrackingModel keeps
        /// the table cleared before inserting.
        /// </summary>
        public static JobLocationTrackingModel GetJobLocationTrackingModel()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var record = dbConnection.Table<JobLocationTrackingModel>().FirstOrDefault();

                return record;
            }
        }

        /// <summary>
        /// Returns every lookup of the given type, or an empty list when there are none.
        /// </summary>
        public static List<LookupEntity> GetLookupByType(LookupType type)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var lookupList = dbConnection.Table<LookupEntity>().Where(a => a.LookupType == (int)type);
                return lookupList.ToList();
            }
        }

        /// <summary>
        /// Builds the list from the LanguageStrings resources, not the database. GetResourceSet
        /// with createIfNotExists and tryParents both true loads the set when needed and falls back
        /// through parent cultures, so fr-CA can still yield the fr entries.
        /// </summary>
        public static List<LookupEntity> GetLanguageList()
        {
            var list = new List<LookupEntity>();
            System.Resources.ResourceSet resourceSet = LanguageStrings.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
            foreach (DictionaryEntry entry in resourceSet)
            {
                // Each resource key and value is turned into text and passed to the two-string
                // LookupEntity constructor.
                list.Add(new LookupEntity(entry.Key.ToString(), entry.Value.ToString()));
            }

            return list;
        }

        /// <summary>
        /// Loads the whole lookup type and searches it in memory, unlike GetExpenseDisplay, which
        /// filters in SQL. A value with no matching Id gives the NotFound text.
        /// </summary>
        public static string GetLookupEntityDisplay(LookupType lookupType, int value)
        {
            var lookupList = DataContext.GetLookupByType(lookupType);
            var Result = lookupList.FirstOrDefault(a => a.Id == value);
            if (Result == null)
            {
                return CommonStrings.NotFound;
            }
            return Result.Description;
        }

        public static int? GetMaxAlertRecord()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var id = dbConnection.ExecuteScalar<int>("select max(id) from AlertRecord");
                // A maximum of 0 is returned as null, and any other id is returned as is.
                return id == 0 ? (int?)null : id;
            }
        }

        public static DateTime GetMaxModifiedOnForInternalEmployees()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var query = dbConnection.Table<InternalEmployee>();
                // Any() is checked first because Enumerable.Max over an empty sequence of a
                // non-nullable DateTime throws. Max runs in memory over every row, and an empty
                // table yields DateTime.MinValue.
                return query.Any() ? query.Max(ee => ee.ModifiedOn) : DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns null when no calendar has the payroll id.
        /// </summary>
        public static PayCalendar GetPayCalendar(int payrollID)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                return dbConnection.Table<PayCalendar>().Where(a => a.PayrollID == payrollID).FirstOrDefault();
            }
        }

        /// <summary>
        /// Builds payroll choices from pay calendars that are not void, ordered by check date. Each
        /// entry takes PayrollID as Id and RunNumber as Description. Code is the check date as
        /// weekday, abbreviated month, day and year in the current culture, or null when the check
        /// date is missing.
        /// </summary>
        public static List<LookupEntity> GetPayrollLE()
        {
            var list = new List<LookupEntity>();
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // ToList completes the query, so the loop below runs over rows already in memory
                // while the connection is still open.
                var payCalendarList = dbConnection.Table<PayCalendar>().Where(a => a.PayrollStatus != (int)PayrollStatus.Void).OrderBy(a => a.CheckDate).ToList();
                foreach (var record in payCalendarList)
                    list.Add(new LookupEntity { Id = record.PayrollID, Code = record.CheckDate == null ? null : ((DateTime)record.CheckDate).Date.ToString("ddd, MMM d, yyyy"), Description = record.RunNumber.ToString() });
            }
            return list;
        }

        /// <summary>
        /// Returns null when no header has the pay entry id.
        /// </summary>
        public static PayEntryHeader GetPayEntryByPayEntry(int payEntryID)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                return dbConnection.Table<ZalroTro.Presentation.Mobile.PayEntryHeader>().Where(e => e.PayEntryID == payEntryID).FirstOrDefault();
            }
        }

        public static int GetPendingAbsenceCount()
        {
            using(var dbConnection = new DataContext().GetDataContextConnection())
            {
                // Both sides are cast to int so the stored number is compared directly with the
                // Pending value.
                var absenceList = dbConnection.Table<EmployeeAbsence>().Where(a => (int)a.Status == (int)AbsenceRequestStatus.Pending);
                return absenceList.Count();
            }
        }


        /// <summary>
        /// Counts every pending expense across all employees, with no employee filter.
        /// </summary>
        public static int GetPendingExpensesCount()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var expenseList = dbConnection.Table<ZalroTro.Mobile.Shared.SwagProxy.EmployeeExpense>().Where(a => (ExpenseRequestStatus)a.Status == ExpenseRequestStatus.Pending);
                return expenseList.Count();
            }
        }

        /// <summary>
        /// Counts every pending employee request, with no employee filter.
        /// </summary>
        public static int GetPendingRequestsCount()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var absenceList = dbConnection.Table<EmployeeRequest>().Where(a => (EmployeeRequestStatus)a.Status == EmployeeRequestStatus.Pending);
                return absenceList.Count();
            }
        }

        /// <summary>
        /// Returns the first stored punch status, or null. InsertPunchStatusRecord keeps the table
        /// cleared before inserting.
        /// </summary>
        public static PunchStatusRecord GetPunchStatusRecord()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var psrRecord = dbConnection.Table<PunchStatusRecord>().Select(a => a).ToList();
                return psrRecord.FirstOrDefault();
            }
        }

        /// <summary>
        /// Picks the record with the latest LastOpened, which UpdateAppProgressRecord sets on every
        /// visit. Returns null when no screen has been recorded.
        /// </summary>
        public static AppProgressRecord GetLastAppProgressRecord()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var record = dbConnection.Table<AppProgressRecord>().OrderByDescending(a => a.LastOpened).FirstOrDefault();
                return record;
            }
        }

        /// <summary>
        /// Finds the progress record for one screen name, or null.
        /// </summary>
        public static AppProgressRecord GetAppProgressRecord(string screen)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var record = dbConnection.Table<AppProgressRecord>().Where(a => a.Screen == screen).FirstOrDefault();
                return record;
            }
        }

        /// <summary>
        /// Reads the whole database file inside DbLock.LockAndRun. Any exception, such as a missing
        /// or unreadable file, is swallowed and returns null instead of propagating.
        /// </summary>
        public static byte[] GetRawDatabase()
        {
            try
            {
                return DbLock.LockAndRun(() =>
                    File.ReadAllBytes(DatabasePath));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Same filter shape as GetExpenseCountByStatus, applied to employee requests. The Status
        /// is cast to int to compare with the given number.
        /// </summary>
        public static int GetRequestCountByStatus(int status, int[] employeeids)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var EmployeeRequestsList = dbConnection.Table<EmployeeRequest>().Where(a => employeeids.Contains(a.EmployeeId) && (int)a.Status == status);
                return EmployeeRequestsList.Count();
            }
        }

        public static string GetRequestDisplay(int absenceRequestID)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // The id is looked up among the request-type lookups. A missing entry gives the
                // NotFound text.
                var record = dbConnection.Table<LookupEntity>().Where(l => l.LookupType == (int)LookupType.RequestTypes && l.Id == absenceRequestID).FirstOrDefault();
                return record != null ? record.Description : CommonStrings.NotFound;
            }
        }
        /// <summary>
        /// Same dependent rows as GetEmployeeDependentsList, converted with
        /// MobileToSwagEmployeeDependentModel instead.
        /// </summary>
        public static List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeDependent> GetSwagProxyEmployeeDependentsList()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var dependentsList = dbConnection.Table<ZalroTro.Mobile.Shared.Models.EmployeeDependentModel>().Select(a => a).ToList();
                List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeDependent> swagProxyEmployeedependentsList = new List<ZalroTro.Mobile.Shared.SwagProxy.EmployeeDependent>();
                foreach (var value in dependentsList)
                {
                    swagProxyEmployeedependentsList.Add(MobileToSwagEmployeeDependentModel(value));
                }
                return swagProxyEmployeedependentsList;
            }
        }

        /// <summary>
        /// Returns the module row for the type, creating it on first use, with LastUpdate floored
        /// to a fixed minimum date and then shifted by the local offset from UTC.
        /// </summary>
        public static SystemModule GetSystemModule(SystemModuleType type)
        {
            using(var dbConnection = new DataContext().GetDataContextConnection())
            {
                SystemModule result = dbConnection.Table<ZalroTro.Mobile.Shared.Models.SystemModule>().Where(a => a.ModuleType == (int)type).FirstOrDefault();
                if(result == null)
                {
                    // A first call inserts a row that holds only ModuleType. Its LastUpdate stays
                    // null in the database, and the floor and shift below change only the returned
                    // object.
                    result = new SystemModule();
                    result.ModuleType = (int)type;
                    dbConnection.Insert(result);
                }

                else if (ModifiedOnHelper.GetLastModDate(dbConnection, type, out var lastModDate))
                    result.LastUpdate = lastModDate;
                    
                // For an existing row, ModifiedOnHelper may replace LastUpdate with a date it
                // finds. tzDiff is local time minus UTC, for example +2 hours in a zone two hours
                // ahead of UTC.
                var tzDiff = DateTime.Now - DateTime.UtcNow;
                // A null date, or one before the floor, is set to the floor before the shift, so
                // the returned LastUpdate is never null.
                if (result.LastUpdate == null || result.LastUpdate.Value < new DateTime(1990, 1, 1))
                {
                    result.LastUpdate = new DateTime(1990, 1, 1);
                }
                // Adds the offset in hours: with tzDiff at +2, a stored 10:00 becomes 12:00, and
                // zones behind UTC move it earlier. The shifted value is never written back to the
                // table.
                result.LastUpdate = result.LastUpdate?.AddHours(tzDiff.TotalHours);
                return result;
            }
        }

        /// <summary>
        /// Loads all system rows and returns the first, or null when none exist.
        /// </summary>
        public static SystemRecord GetSystemRecord()
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                var systemRecordList = dbConnection.Table<SystemRecord>().Select(a => a).ToList();
                return systemRecordList.FirstOrDefault();
            }
        }

        public static decimal GetTotalAmountByPayEntry(int payEntryID)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // Only Earnings details of the pay entry are included. Sum runs in memory over the
                // filtered rows, and no matching rows gives 0.
                return dbConnection.Table<PayEntryDetail>().Where(e => e.PayEntryID == payEntryID && e.PayEntryDetailRecordType == (int)PayEntryDetailRecordType.Earnings).Sum(a => a.Amount);
            }
        }

        public static decimal GetTotalHoursByPayEntry(int payEntryID)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // Hours is summed as a nullable value, so details without hours add nothing.
                var result = dbConnection.Table<PayEntryDetail>().Where(e => e.PayEntryID == payEntryID && e.PayEntryDetailRecordType == (int)PayEntryDetailRecordType.Earnings).Sum(a => a.Hours);
                // A null total is returned as 0.
                return result == null ? 0 : (decimal)result;
            }
        }

        public static int GetUnreadAlertCount(string userName)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // Lowering both sides makes the user name match ignore case. Only alerts whose
                // Read is false are counted.
                var alertRecordList = dbConnection.Table<AlertRecord>().Where(a => a.Read == false && a.UserName.ToLower() == userName.ToLower());
                return alertRecordList.Count();
            }
        }

        public static List<AlertRecord> GetUnreadAlerts(string userName)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // Same filter as GetUnreadAlertCount, but returns the matching records.
                var alertRecordList = dbConnection.Table<AlertRecord>().Where(a => a.Read == false && a.UserName.ToLower() == userName.ToLower());
                return alertRecordList.ToList();
            }
        }

        public static bool HasPushRecordForUser(string userName)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // The name is lowered in .NET and the column in SQL, so the match ignores case. A
                // null userName throws here, before any query runs.
                userName = userName.ToLowerInvariant();
                var query = dbConnection.Table<PushNotificationRecord>().Where(p => p.UserName.ToLower() == userName);
                return query.Any();
            }
        }

        public static void InitilizeDatabase()
        {
            // Only forwards to CreateDatabase.
            CreateDatabase();
        }

        public static void InsertFeatureFlagObject(FeatureFlagObject featureFlagObject)
        {
            try
            {
                using (var dbConnection = new DataContext().GetDataContextConnection())
                {
                    // The delete and insert are separate calls. If the insert throws, the table is
                    // left empty and GetFeatureFlagObject returns null.
                    dbConnection.DeleteAll<FeatureFlagObject>();
                    dbConnection.Insert(featureFlagObject);
                    AddDebugRecord("DataContext", "FeatureFlagObject", new { action = "insert", featureFlagObject });
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the caller never sees an exception from
                // this method.
                SaveException("DataContext.InsertFeatureFlagObject", ex);
            }
        }

        public static void InsertJobLocationTrackingModel(ZalroTro.Mobile.Shared.Models.JobLocationTrackingModel jobLocationTrackingModel)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // The old row is read before DeleteAll only so the debug record can show what was
                // replaced. Unlike InsertFeatureFlagObject, exceptions here reach the caller.
                var previousJobLocationTrackingModel = dbConnection.Table<ZalroTro.Mobile.Shared.Models.JobLocationTrackingModel>().FirstOrDefault();
                dbConnection.DeleteAll<ZalroTro.Mobile.Shared.Models.JobLocationTrackingModel>();
                dbConnection.Insert(jobLocationTrackingModel);
                AddDebugRecord("DataContext", "JobLocationTrackingModel",
                                new { action = "insert", deleted = previousJobLocationTrackingModel, inserted = jobLocationTrackingModel });
            }
        }

        public static void InsertPunchStatusRecord(PunchStatusRecord psr)
        {

            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                // The debug record is written before the delete and insert, so it exists even if
                // those calls throw. Exceptions are not caught here.
                AddDebugRecord("DataContext", "InsertPunchStatusRecord", new { psr });
                dbConnection.DeleteAll<PunchStatusRecord>();
                dbConnection.Insert(psr);
            }
        }

        /// <summary>
        /// Upserts the visit record for a screen. A first visit inserts CountOpened 1, and each
        /// later visit raises the count and resets LastOpened, so a third visit leaves CountOpened
        /// at 3.
        /// </summary>
        public static void UpdateAppProgressRecord(string screen)
        {
            using (var dbConnection = new DataContext().GetDataContextConnection())
            {
                AddDebugRecord("DataContext", "UpdateAppProgressRecord", new { screen });
                var record = dbConnection.Table<AppProgressRecord>().Where(a => a.Screen == screen).FirstOrDefault();
                if (record == null)
                {
                    record = new AppProgressRecord();
                    record.Screen = screen;
                    record.LastOpened = DateTime.Now;
                    record.CountOpened = 1;
                    dbConnection.Insert(record);
                }
                else
                {
                    record.LastOpened = DateTime.Now;
                    record.CountOpened++;
                    dbConnection.Update(record);
                }
            }
        }

        public static void UpdateAppProgressRecord(AppProgressRecord apr)
        {
            // Only apr.Screen is used: the other fields of apr are ignored, and the stored row is
            // read and updated instead.
            UpdateAppProgressRecord(apr.Screen);
        }
    }
}
