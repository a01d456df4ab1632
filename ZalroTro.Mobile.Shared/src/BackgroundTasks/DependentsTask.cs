/*
 * Syncs and edits the employee's dependents, keeping the local dependents table in step with the
 * server. SyncEmployeeDependents fetches changes since the EmployeeDependents module's LastUpdate,
 * removes deleted records (or the whole table for supervisors) and writes the returned dependents
 * with the server time. Delete and update calls go to the server first and change the local table
 * only after the server call returns. Each method logs failures and returns null or false instead
 * of throwing, running didFail where it takes one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using System.Linq;
using ZalroTro.Mobile.Shared.Models;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class DependentsTask
    {
        /// <summary>
        /// Returns the server's dependents and deleted IDs together; didSucceed runs only when the
        /// call returns without throwing.
        /// </summary>
        public static async Task<EmployeeDependentGetResponse> GetEmployeeDependent(int employeeID, DateTime lastUpdated, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var employeeDependent = await new ApiProxy().EmployeeDependent_GetAsync(employeeID, lastUpdated).ConfigureAwait(false);
                didSucceed?.Invoke();
                return employeeDependent;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(DependentsTask) + "." + nameof(GetEmployeeDependent), e);
                didFail?.Invoke();
                return null;
            }
        }

        /// <summary>
        /// Null means the call failed and was logged, not that nothing was deleted.
        /// </summary>
        public static async Task<List<int>> GetDeleteEmployeeDependentsForEmplyeeByDate(DateTime? lastUpdated = null)
        {
            try
            {
                return await new ApiProxy().EmployeeDependent_GetDeleteEmployeeDependentsForEmplyeeByDateAsync(lastUpdated).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                DataContext.SaveException<System.Exception>(nameof(DependentsTask) + "." + nameof(GetDeleteEmployeeDependentsForEmplyeeByDate), e);
                return null;
            }


        }

        public static async Task<bool> SyncEmployeeDependents(int employeeId, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverDateTimeStamp = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var serverTime = serverDateTimeStamp.DateTime;

                SystemModule module = DataContext.GetSystemModule(SystemModuleType.EmployeeDependents);

                // Falls back to 1 January 1990 when there is no module record or its LastUpdate is
                // empty.
                DateTime lastUpdate = new DateTime(1990, 1, 1);
                if (module != null)
                    if (module.LastUpdate.HasValue)
                        lastUpdate = module.LastUpdate.Value;

                // Called without callbacks, so only this method's didSucceed or didFail fire; a
                // null result makes the property access below throw, which lands in the catch and
                // returns false.
                var employeeDependent = await GetEmployeeDependent(employeeId, lastUpdate).ConfigureAwait(false);

                // Employees remove only the IDs the server reports deleted, while supervisors
                // clear every local dependent record first, then the refresh writes this response.
                if (!GlobalContext.IsSupervisor)
                    DataContext.DeleteEmployeeDependentsRecords(employeeDependent.DeletedDependentIDs.ToArray<int>());
                else
                    DataContext.DeleteAllEmployeeDependentsRecords();
                
                DataContext.RefreshSwagProxyEmployeeDependentsTable(employeeDependent.Dependents, serverTime);

                didSucceed?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(DependentsTask) + "." + nameof(SyncEmployeeDependents), e);
                didFail?.Invoke();
                return false;
            }
        }

        public static async Task<bool> DeleteEmployeeDependent(int employeeDependedID, Action didSucceed = null, Action didFail = null)
        {
            try
            {

                var apiProxy = new ApiProxy();
                var divisionId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                var success = await apiProxy.EmployeeDependent_DeleteAsync(employeeDependedID, divisionId).ConfigureAwait(false);
                // The local row is removed whenever the server call returns, even if it returns
                // false.
                DataContext.DeleteEmployeeDependentsRecords(new int[] { employeeDependedID });
                didSucceed?.Invoke();
                return success;
            }
            catch (Exception e)
            {
                DataContext.SaveException<System.Exception>(nameof(DependentsTask) + "." + nameof(DeleteEmployeeDependent), e);
                didFail?.Invoke();
                return false;
            }

        }

        public static async Task<EmployeeDependent> UpdateEmployeeDependent(EmployeeDependent employeeDependent, int? employeeID = null, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var savedEmployeeDependent = await new ApiProxy().EmployeeDependent_PutAsync(employeeDependent, employeeID).ConfigureAwait(false);
                // The record the server sends back, not the one passed in, is converted and
                // upserted locally, so the local copy matches the server's reply.
                var mobileObj = DataContext.SwagToMobileEmployeeDependent(savedEmployeeDependent);
                DataContext.UpdateInsert(mobileObj);
                didSucceed?.Invoke();
                return savedEmployeeDependent;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>(nameof(DependentsTask) + "." + nameof(UpdateEmployeeDependent), e);
                didFail?.Invoke();
                return null;
            }
        }
    }
}
