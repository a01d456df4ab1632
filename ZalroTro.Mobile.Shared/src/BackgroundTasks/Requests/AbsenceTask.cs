/*
 * Wraps the absence-related internal API calls in static async methods that background work can
 * call without handling errors. Each method catches any exception, logs it through
 * DataContext.SaveException under an "AbsenceTask.<method>" key, and returns null, false or an
 * empty result instead of throwing. Approving, deleting and syncing also update the local store:
 * they remove absence rows by id and refresh the absence table with the server time. Sync combines
 * two of the fetchers and uses the Absence system module's LastUpdate as its incremental cutoff.
 * Optional didSucceed/didFail callbacks tell callers how the call ended.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using Swag = ZalroTro.Mobile.Shared.SwagProxy;
using System.Collections.Generic;
using ZalroTro.Presentation.Mobile;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using System;
using Microsoft.AppCenter.Crashes;
using System.Linq;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Requests
{
    public class AbsenceTask
    {

        /// <summary>
        /// Returns the ids of absences the server reports as deleted since lastUpdated, or null if
        /// the call fails.
        /// </summary>
        public static async Task<List<int>> GetDeleteAbsenceForEmplyeeByDate(DateTime? lastUpdated)
        {
            try
            {
                var deletedAbsenceIds = await new ApiProxy().Absence_GetDeleteAbsenceForEmplyeeByDateAsync(lastUpdated).ConfigureAwait(false);
                return deletedAbsenceIds;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.GetDeleteAbsenceForEmplyeeByDate", ex);
                // Null means the call failed, which is not the same as an empty list, so callers
                // must null-check before using the result.
                return null;
            }
        }

        /// <summary>
        /// Passes the accrual ids and the cutoff straight to the API, with no division scoping.
        /// </summary>
        public static async Task<List<Swag.EmployeeAbsence>> GetEmployeeAbsenceList(IEnumerable<int> accrualids, DateTime? lastUpdated)
        {
            try
            {
                var employeeAbsences = await new ApiProxy().Absence_GetEmployeeAbsenceListAsync(accrualids, lastUpdated).ConfigureAwait(false);
                return employeeAbsences;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.GetEmployeeAbsenceList", ex);
                return null;
            }
        }

        public static async Task<List<Swag.ScheduleAbsenceObject>> GetTeamAbsenceList(DateTime? startDate, DateTime? endDate)
        {
            // A missing start defaults to 1 Jan 1990, which in effect asks for all history.
            if (startDate == null)
            {
                startDate = new DateTime(1990, 1, 1);
            }
            if (endDate == null)
            {
                // DateTime.Today is already at midnight, so adding 23h59m gives 23:59 local time
                // today as the default end.
                endDate = DateTime.Today.Date.AddHours(23).AddMinutes(59);
            }
            try
            {
                // The arguments go to the generated proxy by position, so endDate comes first and
                // startDate sixth; reordering them would silently swap the range. Results are
                // scoped to the selected division.
                var scheduleAbsenceObject = await new ApiProxy().Absence_GetScheduleAbsencesAsync(endDate, Swag.ScheduleSearchFieldType.Overall, null, 0, Swag.SchedulePageType.Main, startDate, null, Swag.ScheduleSearchFieldType.Overall, null, true, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return scheduleAbsenceObject;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.GetTeamAbsenceList", ex);
                return null;
            }
        }

        /// <summary>
        /// Every filter is nullable; Sync passes only lastUpdated and leaves the range and status
        /// open.
        /// </summary>
        public static async Task<List<Swag.EmployeeAbsence>> GetSupervisorEmployeeAbsenceList(DateTime? startDate, DateTime? endDate, int? status, DateTime? lastUpdated)
        {
            try
            {
                var employeeAbsences = await new ApiProxy().Absence_GetSupervisorEmployeeAbsenceListAsync(startDate, endDate, status, lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return employeeAbsences;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.GetSupervisorEmployeeAbsenceList", ex);
                return null;
            }
        }

        public static async Task<List<Swag.EmployeeAbsence>> UpdateSupervisorAbsenceApproved(IEnumerable<int> ids, bool approved)
        {
            try
            {
                // The server time is read before the update call and later becomes the timestamp
                // stored with the refreshed rows.
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                // The division id is sent only when IsSupervisor is exactly true; false or null
                // sends null.
                var employeeAbsences = await new ApiProxy().Absence_UpdateSupervisorAbsenceApprovedAsync(ids, approved, (GlobalContext.IsSupervisor == true ? (int?)GlobalContext.SelectedDivisionId : null)).ConfigureAwait(false);
                // Local rows for the approved ids are removed first, then the returned absences
                // are converted and inserted, so the server's version replaces the old copies.
                DataContext.DeleteAbsenceRecords(ids.ToArray());
                DataContext.RefreshAbsenceTable(DataContext.SwagToMobileEmployeeAbsenceList(employeeAbsences), serverTime.DateTime, true);
                return employeeAbsences;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.UpdateSupervisorAbsenceApproved", ex);
                return null;
            }
        }

        /// <summary>
        /// This is the supervisor counterpart of the deleted-id fetch, scoped to the division when
        /// the user is a supervisor.
        /// </summary>
        public static async Task<List<int>> GetSupervisortDeleteAbsenceForEmplyeeByDate(DateTime? lastUpdated)
        {
            try
            {
                var deletedAbsenceRequests = await new ApiProxy().Absence_GetSupervisortDeleteAbsenceForEmplyeeByDateAsync(lastUpdated, (GlobalContext.IsSupervisor == true ? (int?)GlobalContext.SelectedDivisionId : null)).ConfigureAwait(false);
                return deletedAbsenceRequests;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.GetSupervisortDeleteAbsenceForEmplyeeByDate", ex);
                return null;
            }
        }

        /// <summary>
        /// Deletes through the EmployeeAbsence endpoint. The local row is removed only after the
        /// server call returns, so a thrown error leaves it in place and runs didFail.
        /// </summary>
        public static async Task<bool> Delete(int absenceRequestId, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                await new ApiProxy().EmployeeAbsence_DeleteAsync(absenceRequestId, (GlobalContext.IsSupervisor == true ? (int?)GlobalContext.SelectedDivisionId : null)).ConfigureAwait(false);
                DataContext.DeleteAbsenceRecords(new int[] { absenceRequestId });
                // Because of ConfigureAwait(false), the callbacks may run on a thread-pool thread
                // rather than the caller's UI context.
                didSucceed?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.Delete", ex);
                didFail?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Same flow as Delete, but it calls the Absence_DeleteAbsenceRequest endpoint.
        /// </summary>
        public static async Task<bool> DeleteAbsenceRequest(int absenceRequestId, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                await new ApiProxy().Absence_DeleteAbsenceRequestAsync(absenceRequestId, (GlobalContext.IsSupervisor == true ? (int?)GlobalContext.SelectedDivisionId : null)).ConfigureAwait(false);
                DataContext.DeleteAbsenceRecords(new int[] { absenceRequestId });
                didSucceed?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.DeleteAbsenceRequest", ex);
                didFail?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Pulls absences changed since the last sync, applies server-side deletions, then
        /// refreshes the local table. It returns true only if every step completes without
        /// throwing.
        /// </summary>
        public static async Task<bool> Sync(Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var absenceModule = DataContext.GetSystemModule(SystemModuleType.Absence);
                // Falls back to 1990 when no Absence module record exists. If the record exists
                // but its LastUpdate is null, null is passed on as the cutoff.
                DateTime? lastUpdate = new DateTime(1990, 1, 1);
                if (absenceModule != null)
                {
                    lastUpdate = absenceModule.LastUpdate;
                }
                // These fetchers swallow their own errors and return null. A null deleted-id list
                // makes ToArray below throw, which the catch here logs, and Sync then returns
                // false.
                var employeeAbsences = await GetSupervisorEmployeeAbsenceList(null, null, null, lastUpdate).ConfigureAwait(false);
                var absenceObject = DataContext.SwagToMobileEmployeeAbsenceList(employeeAbsences);
                var deletedAbsenceRequests = await GetSupervisortDeleteAbsenceForEmplyeeByDate(lastUpdate).ConfigureAwait(false);
                // Deletions are applied before the refresh.
                DataContext.DeleteAbsenceRecords(deletedAbsenceRequests.ToArray());
                // The refresh is stamped with the server time read at the start, before either
                // fetch ran.
                DataContext.RefreshAbsenceTable(absenceObject, serverTime.DateTime, true);

                didSucceed?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.Sync", ex);
                didFail?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Returns the server's result, or null if the put throws; employeeID is passed through
        /// even when null.
        /// </summary>
        public static async Task<Swag.TimeClockEmployeeAbsence> EmployeeAbsencePut(Swag.EmployeeAbsencePutModel employeeAbsencePutModel, int? employeeID, Action didSucceed = null, Action didFail = null)
        {
            Swag.TimeClockEmployeeAbsence result = null;
            try
            {
                var json = employeeAbsencePutModel.ToJson();
                result = await new ApiProxy().EmployeeAbsence_PutAsync(employeeAbsencePutModel, employeeID).ConfigureAwait(false);
                didSucceed?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.EmployeeAbsencePut", ex);
                didFail?.Invoke();
            }

            return result;
        }

        /// <summary>
        /// Returns null when the fetch throws; the failure is logged but not reported to the caller
        /// in any other way.
        /// </summary>
        public static async Task<Swag.TimeClockEmployeeAbsence> EmployeeAbsenceGet(int absenceID)
        {
            Swag.TimeClockEmployeeAbsence result = null;
            try
            {
                result = await new ApiProxy().EmployeeAbsence_GetAsync(absenceID).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.EmployeeAbsenceGet", ex);
            }

            return result;
        }
        /// <summary>
        /// Fetches the balance for one employee and policy, scoped to the division for supervisors;
        /// returns null on failure.
        /// </summary>
        public static async Task<Swag.AccrualBalance> GetEmployeePTOAccrualBalance(int employeeID, int absencePolicyId)
        {
            Swag.AccrualBalance results = null;
            try
            {
                // There is no ConfigureAwait(false) here, so the continuation resumes on the
                // captured context.
                results = await new ApiProxy().EmployeePTOAccrual_GetBalanceForEmployeeAsync(employeeID, absencePolicyId, (GlobalContext.IsSupervisor == true ? (int?)GlobalContext.SelectedDivisionId : null));
            }
            catch(Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.GetEmployeePTOAccrualBalance", ex);
            }

            return results;
        }

        /// <summary>
        /// The result is false when the post throws. It is also false when the API itself returns
        /// false, but in that case didSucceed still runs, because only an exception triggers
        /// didFail.
        /// </summary>
        public static async Task<bool> EmployeePTOAccrualPost(List<Swag.AbsenceRequestEntity> absences, Action didSucceed = null, Action didFail = null)
        {
            var results = false;
            try
            {
                results = await new ApiProxy().EmployeePTOAccrual_PostAsync(absences);
                didSucceed?.Invoke();
            }
            catch(Exception ex)
            {
                DataContext.SaveException<Exception>("AbsenceTask.EmployeePTOAccrualPost", ex);
                didFail?.Invoke();
            }

            return results;
        }
    }
}
