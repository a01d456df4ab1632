/*
 * Wraps the request endpoints of the API proxy for the mobile app. Fetch helpers pull employee or
 * supervisor request lists, and the IDs of requests deleted since a given time. Action methods
 * delete or update a request on the server, then mirror the result into the local store through
 * DataContext. Sync ties the fetch helpers together: it reads the stored last-update time of the
 * Request module, removes deleted IDs locally and refreshes the table with changed requests. Every
 * method catches exceptions, logs them with DataContext.SaveException under its own name, and
 * reports failure by null or false and, where one is given, the failure callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Request
{
    public class RequestTask
    {
        /// <summary>
        /// Returns the IDs the server reports as deleted since lastUpdated for the current
        /// employee. Null means the call threw and was logged, which callers must tell apart from
        /// an empty list.
        /// </summary>
        public static async Task<List<int>> GetDeleteRequestForEmplyeeByDate(DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().EmployeeRequest_GetDeleteRequestForEmplyeeByDateAsync(lastUpdated).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.GetDeleteRequestForEmplyeeByDate", e);
                return null;
            }
        }

        /// <summary>
        /// Employee-side list of requests changed since lastUpdated, with no division filter; null
        /// on any failure.
        /// </summary>
        public static async Task<List<EmployeeRequest>> GetEmployeeRequestList(DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().EmployeeRequest_GetEmployeeRequestListAsync(lastUpdated).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.GetEmployeeRequestList", e);
                return null;
            }
        }

        /// <summary>
        /// Supervisor-side list, scoped to GlobalContext.SelectedDivisionId. A null startDate,
        /// endDate or status is passed through unchanged, as Sync does when it narrows only by
        /// lastUpdated.
        /// </summary>
        public static async Task<List<EmployeeRequest>> GetSupervisorEmployeeRequestList(
            DateTime? startDate, DateTime? endDate, int? status, DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().SVARequest_GetSupervisorEmployeeRequestListAsync(startDate, endDate, status, lastUpdated, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.GetSupervisorEmployeeRequestList", e);
                return null;
            }
        }

        /// <summary>
        /// Supervisor counterpart of the deleted-ID fetch, scoped to the selected division. Sync
        /// uses a null result from it as the signal to abort.
        /// </summary>
        public static async Task<List<int>> GetSupervisortDeleteRequestForEmplyeeByDate(DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().SVARequest_GetSupervisortDeleteRequestForEmplyeeByDateAsync(lastUpdated, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.GetSupervisortDeleteRequestForEmplyeeByDate", e);
                return null;
            }
        }

        public static async Task<bool> Sync(Action didSucceed = null,
            Action didFail = null)
        {
            try
            {
                // Server time is read before either fetch and later handed to
                // RefreshRequestsTable, so the stamp comes from the server clock rather than the
                // device's.
                var t = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var serverTime = t.DateTime;

                var systemModule = DataContext.GetSystemModule(SystemModuleType.Request);
                // With no stored module record the window starts at 1 January 1990, so a first
                // sync asks for everything changed since then.
                DateTime? lastUpdate = new DateTime(1990, 1, 1);
                if (systemModule != null)
                    lastUpdate = systemModule.LastUpdate;

                // Nulls for dates and status leave only the lastUpdate window as the filter. A
                // null result here does not abort the sync; it only skips the refresh below.
                var requestsString = await GetSupervisorEmployeeRequestList(null, null, null,
                    lastUpdate).ConfigureAwait(false);

                var deletedRequestIDs = await GetSupervisortDeleteRequestForEmplyeeByDate(lastUpdate).ConfigureAwait(false);

                // A null result means that fetch failed; the sync then stops and reports failure,
                // so the last-update time is not moved.
                if (deletedRequestIDs == null)
                {
                    didFail?.Invoke();
                    return false;
                }

                // Deletions run before the refresh, so a request returned in the changed list is
                // written back after any removal of the same ID.
                DataContext.DeleteRequestRecords(deletedRequestIDs.ToArray());

                // A failed list fetch still reaches didSucceed and returns true, as long as the
                // deleted-ID fetch worked.
                if (requestsString != null)
                {
                    DataContext.RefreshRequestsTable(requestsString, serverTime);
                }

                didSucceed?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.Sync", e);
                didFail?.Invoke();
                return false;
            }

        }

        /// <summary>
        /// Deletes on the server first and touches the local record only when the server answers
        /// true; a false answer leaves the local copy and calls didFail. Supervisors send their
        /// selected division, others send null.
        /// </summary>
        public static async Task<bool> DeleteGeneralRequest(int requestID, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var deleted = await new ApiProxy().EmployeeRequest_DeleteGeneralRequestAsync(requestID, divisionID: GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                if (!deleted)
                {
                    didFail?.Invoke();
                    return false;
                }
                DataContext.DeleteRequestRecords(requestID);

                didSucceed?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.DeleteGeneralRequest", e);
                didFail?.Invoke();
                return false;
            }
        }

        public static async Task<EmployeeRequest> SupervisorUpdateEmployeeRequest(EmployeeRequest employeeRequest,
           Action didSucceed = null, Action didFailed = null)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);

                // The server's returned request, not the argument, is what gets stored and
                // returned, so any fields the server changed are kept locally.
                var res = await new ApiProxy().SVARequest_SupervisorUpdateEmployeeRequestAsync(employeeRequest, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                // The local row for this ID is removed first, then the converted server copy is
                // inserted, so the local row is replaced by the server's version.
                DataContext.DeleteRequestRecords(employeeRequest.EmployeeRequestId);
                DataContext.RefreshRequestsTable(new List<ZalroTro.Presentation.Mobile.EmployeeRequest>() { DataContext.SwagToMobileEmployeeRequest(res) }, serverTime.DateTime);

                didSucceed?.Invoke();
                return res;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.SupervisorUpdateEmployeeRequest", e);
                didFailed?.Invoke();
                return null;
            }
        }

        public static async Task<List<EmployeeRequest>> UpdateSupervisorRequestsApproved(
            IEnumerable<int> ids, bool approved)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);

                // Approves or rejects all given IDs in one call for the selected division, then
                // runs a full Sync so the local table picks up the changes.
                await new ApiProxy().SVARequest_UpdateSupervisorRequestsApprovedAsync(ids, approved, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                await Sync().ConfigureAwait(false);
                return null;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.UpdateSupervisorRequestsApproved", e);
                return null;
            }
        }

        public static async Task<EmployeeRequest> UpdateEmployeeRequest(EmployeeRequest request,
            Action didSucceed = null, Action didFailed = null)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);

                // Division is sent only for supervisors; the returned request then replaces the
                // local row the same way as in SupervisorUpdateEmployeeRequest.
                var res = await new ApiProxy().SVARequest_UpdateEmployeeRequestAsync(request, divisionID: GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false); ;

                DataContext.DeleteRequestRecords(request.EmployeeRequestId);
                DataContext.RefreshRequestsTable(new List<ZalroTro.Presentation.Mobile.EmployeeRequest>() { DataContext.SwagToMobileEmployeeRequest(res) }, serverTime.DateTime);

                didSucceed?.Invoke();
                return res;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("RequestTask.UpdateEmployeeRequest", e);
                didFailed?.Invoke();
                return null;
            }
        }
    }
}
