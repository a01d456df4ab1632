/*
 * Wraps the payroll, pay-entry, year-end form and supervisor punch endpoints of ApiProxy, scoping
 * most calls to GlobalContext.SelectedDivisionId. Each method makes a new ApiProxy, awaits the
 * endpoint, sometimes mirrors the result into local tables through DataContext, and fires any
 * success callback only after those writes. Any exception is logged with DataContext.SaveException
 * and fires the failure callback where one exists. It then becomes null, an empty string or false,
 * depending on the return type. The two sync methods read a system module's last update time, pull
 * changes and deletions since then, and stamp the local tables with the server's clock.
 */
namespace ZalroTro.Mobile.Shared.BackgroundTasks.Payroll
{
    using ZalroTro.Mobile.Shared.DataAccess;
    using ZalroTro.Mobile.Shared.InternalApiProxy;
    using ZalroTro.Mobile.Shared.Models;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class PayrollTask
    {
        /// <summary>
        /// Converts the server payroll into the mobile presentation model through
        /// DataContext.SwagToMobilePayroll; nothing is stored locally here.
        /// </summary>
        public static async Task<Presentation.Mobile.Payroll> LoadPayrollReoloadTimeCard(int payrollID, int employeeID, Action failed = null)
        {
            try
            {
                var api = new ApiProxy();
                var obj = await api.SVAPayroll_GetPayrollAsync(payrollID, employeeID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return DataContext.SwagToMobilePayroll(obj);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.LoadPayrollReoloadTimeCard", ex);
                failed?.Invoke();
                return null;
            }
        }

        public static async Task<List<LookupEntity2>> GetPayrollLookup()
        {
            try
            {
                var api = new ApiProxy();
                var obj = await api.SupervisorAdminPayroll_GetPayrollLookupAsync(GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return obj;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPayrollLookup", ex);
                return null;
            }
        }

        /// <summary>
        /// Makes the same request as GetPayrollLookup and logs under the same
        /// "PayrollTask.GetPayrollLookup" tag.
        /// </summary>
        public static async Task<List<LookupEntity2>> GetPayrollLookup2()
        {
            try
            {
                var api = new ApiProxy();
                var list = await api.SupervisorAdminPayroll_GetPayrollLookupAsync(GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return list;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPayrollLookup", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the server's string reply unchanged. Local pay entries are not touched here,
        /// unlike DeletePayEntry, which prunes its local copy.
        /// </summary>
        public static async Task<string> AddNewPayEntriesForEmployees(int payrollID, List<int> employees)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.EmployeePayroll_AddNewPayEntriesForEmployeesAsync(payrollID, employees, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.AddNewPayEntriesForEmployees", ex);
                return null;
            }
        }

        public static async Task<string> DeletePayEntry(int payrollID, int payEntryID)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.EmployeePayroll_DeletePayEntryAsync(payrollID, payEntryID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // The local row is removed only after the server call returns without throwing; if
                // that call fails, the local copy stays.
                DataContext.DeletePayEntryRecords(new int[] { payEntryID });
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.DeletePayEntry", ex);
                return null;
            }
        }

        /// <summary>
        /// This method and the two after it return IDs removed on the server since lastUpdated. A
        /// null lastUpdated is passed to the server as it stands.
        /// </summary>
        public static async Task<List<int>> GetDeletePayrollDeductionsByDate(DateTime? lastUpdated = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.EmployeePayroll_GetDeletePayrollDeductionsByDateAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetDeletePayrollDeductionsByDate", ex);
                return null;
            }
        }

        public static async Task<List<int>> GetDeletePayrollEarningsByDate(DateTime? lastUpdated = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.EmployeePayroll_GetDeletePayrollEarningsByDateAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetDeletePayrollEarningsByDate", ex);
                return null;
            }
        }

        public static async Task<List<int>> GetDeletePayrollsByDate(DateTime? lastUpdated = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.EmployeePayroll_GetDeletePayrollsByDateAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetDeletePayrollsByDate", ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike most calls in this class, this request is not scoped to the selected division.
        /// </summary>
        public static async Task<List<YearEndPayrollForm>> GetEmployeeAnnualPayrollFormsList(DateTime? lastUpdated = null)
        {
            try
            {
                var api = new ApiProxy();
                var list = await api.EmployeePayroll_GetEmployeeAnnualPayrollFormsListAsync(lastUpdated).ConfigureAwait(false);
                return list;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetEmployeeAnnualPayrollFormsList", ex);
                return null;
            }
        }

        public static async Task<bool> SyncAnnualPayrollForms(Action didSucceed = null, Action didFail = null)
        {
            try
            {
                // The server's clock, not the device's, is read before the fetch and later handed
                // to RefreshYearEndFormsTable as the refresh time.
                var serverTime = (await ServerTask.GetServerDateTime().ConfigureAwait(false)).DateTime;
                var module = DataContext.GetSystemModule(SystemModuleType.YearEndForms);
                // Starts at 1 January 1990 only when no module row exists. A module whose
                // LastUpdate is null sets lastUpdated to null, which is then sent to the server as
                // it stands.
                DateTime? lastUpdated = new DateTime(1990, 1, 1);
                if (module != null)
                {
                    lastUpdated = module.LastUpdate;
                }
                // GetEmployeeAnnualPayrollFormsList catches its own errors and returns null. A
                // failed fetch therefore reaches RefreshYearEndFormsTable as null instead of
                // entering the catch below.
                var list = await GetEmployeeAnnualPayrollFormsList(lastUpdated).ConfigureAwait(false);
                DataContext.RefreshYearEndFormsTable(list, serverTime);

                didSucceed?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.SyncAnnualPayrollForms", ex);
                didFail?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Besides returning the list, this writes it into the local pay calendar table, stamped
        /// with server time read before the fetch.
        /// </summary>
        public static async Task<List<PayCalendar>> GetPayrollList(DateTime? lastUpdated = null)
        {
            try
            {
                var serverTime = (await ServerTask.GetServerDateTime().ConfigureAwait(false)).DateTime;

                var api = new ApiProxy();
                var list = await api.SVAPayroll_GetPayrollListAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                DataContext.RefreshPayCalendarsTable(list, serverTime);
                return list;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPayrollList", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns earnings and deduction details without storing them; GetPayrollCalendarSync does
        /// the storing.
        /// </summary>
        public static async Task<List<PayCalendarDetail>> GetPayrollEarningsAndDeductionList(DateTime? lastUpdated = null)
        {
            try
            {
                var api = new ApiProxy();
                var list = await api.SVAPayroll_GetPayrolEarningsAndDeductionlListAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return list;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPayrollEarningsAndDeductionList", ex);
                return null;
            }
        }

        public static async Task<PayrollPreview> GetPreviewPayroll(int payrollID, Action<PayrollPreview> didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var payroll = await api.SVAPayroll_GetPreviewPayrollAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // Clearing first means checks from an earlier preview do not survive. The new
                // checks are stamped with device time, and if RefreshCheckTable throws, the local
                // table is left empty and the catch reports failure.
                DataContext.ClearCheckHeaderRedords();
                DataContext.RefreshCheckTable(payroll.CalculateChecks, DateTime.Now);
                didSucceed?.Invoke(payroll);
                return payroll;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPreviewPayroll", ex);
                didFail?.Invoke();
                return null;
            }
        }

        /// <summary>
        /// Hands the server's result string to didSucceed as well as returning it; nothing is
        /// stored locally.
        /// </summary>
        public static async Task<string> ProcessPayroll(int payrollID, Action<string> didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.SVAPayroll_ProcessPayrollAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                didSucceed?.Invoke(result);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.ProcessPayroll", ex);
                didFail?.Invoke();
                return null;
            }
        }

        /// <summary>
        /// No callbacks here: success or failure shows only in the return value, with null meaning
        /// the call threw.
        /// </summary>
        public static async Task<string> RegeneratePayrollEntries(int payrollID)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.SVAPayroll_RegeneratePayrollEntriesAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.RegeneratePayrollEntries", ex);
                return null;
            }
        }

        /// <summary>
        /// Restart and skip share this shape. The success callback gets no argument, so the result
        /// string comes back only as the return value.
        /// </summary>
        public static async Task<string> RestartPayrollProcess(int payrollID, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.SVAPayroll_RestartPayrollProcessAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                didSucceed?.Invoke();
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.RestartPayrollProcess", ex);
                didFail?.Invoke();
                return null;
            }
        }

        public static async Task<string> SkipPayrollProcess(int payrollID, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.SVAPayroll_SkipPayrollProcessAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                didSucceed?.Invoke();
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.SkipPayrollProcess", ex);
                didFail?.Invoke();
                return null;
            }
        }

        public static async Task<PayCalendar> UpdatePayrollCalendar(PayCalendar payrollObject, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var newPObject = await api.SVAPayroll_UpdatePayrollCalendarAsync(payrollObject, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // Stores the object the server returned, converted to the mobile model, so the
                // local copy reflects what the server saved rather than what was sent.
                DataContext.RefreshPayroll(DataContext.SwagToMobilePayCalendar(newPObject));
                didSucceed?.Invoke();
                return newPObject;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.UpdatePayrollCalendar", ex);
                didFail?.Invoke();
                return null;
            }
        }

        public static async Task<List<PayEntryHeader>> GetPayEntriesForPayroll(int payrollID, DateTime? lastUpdated, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var list = await api.PayEntryHeader_GetPayEntriesForPayrollAsync(payrollID, lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // Every local pay entry is cleared before this payroll's entries are written, so
                // the table holds one reply's entries at a time. If lastUpdated narrows the reply
                // to recent changes, only those rows remain.
                DataContext.ClearPayEntryRedords();
                DataContext.RefreshPayEntryTable(DataContext.SwagToMobilePayEntryHeaderList(list), DateTime.Now);
                didSucceed?.Invoke();
                return list;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPayEntriesForPayroll", ex);
                didFail?.Invoke();
                return null;
            }
        }

        /// <summary>
        /// Returns the server's string-and-bytes tuple unchanged; this call is not scoped to the
        /// selected division.
        /// </summary>
        public static async Task<TupleOfStringAndByteOf> GetPayrollForm(int employeeID, int payrollFormID, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.EmployeePayroll_GetPayrollFormAsync(employeeID, payrollFormID).ConfigureAwait(false);
                didSucceed?.Invoke();
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPayrollForm", ex);
                didFail?.Invoke();
                return null;
            }
        }

        public static async Task<bool> GetPayrollCalendarSync(Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTime = (await ServerTask.GetServerDateTime().ConfigureAwait(false)).DateTime;
                var module = DataContext.GetSystemModule(SystemModuleType.PayCalendar);
                // Same rule as the year-end sync. The 1990 default applies only when no module row
                // exists, and a null LastUpdate is sent to the server as null.
                DateTime? lastUpdate = new DateTime(1990, 1, 1);
                if (module != null)
                {
                    lastUpdate = module.LastUpdate;
                }

                // This call lacks ConfigureAwait(false), so the continuation may resume on the
                // captured context. GetPayrollList also writes the calendar table itself, so the
                // RefreshPayCalendarsTable call below repeats that write.
                var payrollObject = await GetPayrollList(lastUpdate);
                // All five fetches run one after another with the same cutoff, before any local
                // deletion or write happens.
                var payrollDetailObject = await GetPayrollEarningsAndDeductionList(lastUpdate).ConfigureAwait(false);

                // Each helper returns null on its own failure. A null list makes the matching
                // ToArray below throw, which sends control to the catch and returns false.
                var deletedPayrollRecrds = await GetDeletePayrollsByDate(lastUpdate).ConfigureAwait(false);
                var deletedEarningRecrds = await GetDeletePayrollEarningsByDate(lastUpdate).ConfigureAwait(false);
                var deletedDeductionRecrds = await GetDeletePayrollDeductionsByDate(lastUpdate).ConfigureAwait(false);
                // Deductions and earnings are deleted with their PayCalendarDetailsTypes value, so
                // each ID list applies only to its own kind; deleted payrolls are removed after
                // their details.
                DataContext.DeletePayrollDetailRecords(deletedDeductionRecrds.ToArray(), (int)PayCalendarDetailsTypes.Deduction);
                DataContext.DeletePayrollDetailRecords(deletedEarningRecrds.ToArray(), (int)PayCalendarDetailsTypes.Earning);
                DataContext.DeletePayrollRecords(deletedPayrollRecrds.ToArray());

                DataContext.RefreshPayCalendarsTable(payrollObject, serverTime);
                // Calendar and detail rows are written only after all deletions and are stamped
                // with the server time read at the start.
                DataContext.RefreshPayCalendarsDetailTable(payrollDetailObject, serverTime);
                didSucceed?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.GetPayrollCalendarSync", ex);
                didFail?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Passes every argument through unchanged, with the selected division appended.
        /// </summary>
        public static async Task<string> SupervisorPunchWithNoteNew(
              string clockSerialNumber,
            List<int> employeeid,
            string punchTime,
            int punchType,
            string costCenter1,
            string costCenter2,
            string costCenter3,
            string costCenter4,
            string costCenter5,
            string job,
            string task,
            string quantiy,
            int entryType,
            string details,
            string note)
        {
            try
            {
                var api = new ApiProxy();
                return await api
                    .SVANewPunch_SupervisorPunchWithNoteNewAsync(
                        clockSerialNumber,
                        employeeid,
                        punchTime,
                        punchType,
                        costCenter1,
                        costCenter2,
                        costCenter3,
                        costCenter4,
                        costCenter5,
                        job,
                        task,
                        quantiy,
                        entryType,
                        details,
                        note,
                        GlobalContext.SelectedDivisionId)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.SupervisorPunchWithNoteNew", ex);
                // Failure yields an empty string, so callers cannot tell it apart from an empty
                // server reply.
                return "";
            }
        }

        public static async Task<string> UpdatePayEntry(string payEntryHeader, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var returnStr = await api.SVAPayroll_UpdatePayEntryAsync(
                   payEntryHeader,
                    GlobalContext.SelectedDivisionId)
                    .ConfigureAwait(false);
                // The server's reply is parsed back into a PayEntryHeader and saved locally. A
                // reply that does not parse throws into the catch, which returns an empty string
                // even though the server call itself returned.
                var entry = Presentation.Mobile.PayEntryHeader.GetInstance(returnStr);
                DataContext.RefreshPayEntry(entry);
                didSucceed?.Invoke();
                return returnStr;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.UpdatePayEntry", ex);
                didFail?.Invoke();
                return "";
            }
        }

        public static async Task<string> CancelPayroll(int payrollID, Action<string> didSucceed = null, Action didFail = null)
        {
            try
            {
                var api = new ApiProxy();
                var result = await api.SVAPayroll_CancelPayrollAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                didSucceed?.Invoke(result);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("PayrollTask.CancelPayroll", ex);
                didFail?.Invoke();
                // Failure returns an empty string here, while ProcessPayroll returns null, so
                // callers must test for the matching value.
                return "";
            }
        }
    }
}
