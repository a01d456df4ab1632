/*
 * Wraps calls to the server's employee endpoints, building a fresh ApiProxy for each call. The
 * sync and update methods also write the results into the local store through DataContext. Every
 * method catches any exception, logs it with DataContext.SaveException under an
 * "EmployeeTask.Method" key, and returns null, false or an empty string instead of throwing, so
 * callers must test the result. The sync and update methods first read the server clock through
 * ServerTask, then call the server, then replace local rows and stamp them with that time.
 * Optional callbacks report success or failure alongside the return value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Models;
using Newtonsoft.Json;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using Check = ZalroTro.Mobile.Shared.SwagProxy.Check;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class EmployeeTask
    {
        /// <summary>
        /// The employee is both passed to success and returned. On failure, failed runs and null is
        /// returned, so a caller can use either the callback or the return value.
        /// </summary>
        public static async Task<Employee> GetEmployeeInfo(Action<Employee> success = null, Action failed = null)
        {
            try
            {
                var employee = await new ApiProxy().Employee_GetEmployeeInfoAsync().ConfigureAwait(false);
                success?.Invoke(employee);
                return employee;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmployeeInfo), ex);
                failed?.Invoke();
                return null;
            }
        }

        /// <summary>
        /// lastUpdated is passed to the server unchanged. A null result from this method means the
        /// call threw, not that the list is empty.
        /// </summary>
        public static async Task<List<EmployeeContact>> GetEmployeeContactList(DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().EmployeeContact_GetEmployeeContactListAsync(lastUpdated).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmployeeContactList), ex);
                return null;
            }
        }

        public static async Task<List<EmployeeDependent>> GetEmployeeDependentsList(DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().EmployeeDependent_GetEmployeeDependentsListAsync(lastUpdated).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmployeeDependentsList), ex);
                return null;
            }
        }

        /// <summary>
        /// All three dates are passed through unchanged. SyncChecks calls this with null start and
        /// end dates and only a lastUpdated value.
        /// </summary>
        public static async Task<List<Check>> GetEmployeePayHistoryList(DateTime? startDate, DateTime? endDate, DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().EmployeePayHistory_GetEmployeePayHistoryListAsync(startDate, endDate, lastUpdated).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmployeePayHistoryList), ex);
                return null;
            }
        }

        public static async Task<List<EmployeeAccrual>> GetEmployeeAccrualList()
        {
            try
            {
                return await new ApiProxy().EmployeePTOAccrual_GetEmployeeAccrualListAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmployeeAccrualList), ex);
                return null;
            }
        }

        public static async Task<List<LookupEntity2>> GetEmergencyContactRelationShips()
        {
            try
            {
                return await new ApiProxy().EmployeeEmergencyContact_GetEmergencyContactRelationshipsAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmergencyContactRelationShips), ex);
                return null;
            }
        }

        public static async Task<EmployeeEmergencyContactGetResponse> GetEmergencyContact(int? employeeID, DateTime? lastUpdated)
        {
            try
            {
                // Supervisors send GlobalContext.SelectedDivisionId as the division argument and
                // everyone else sends null. Every division-aware call in this file makes the same
                // choice.
                return await new ApiProxy().EmployeeEmergencyContact_GetAsync(employeeID, lastUpdated, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmergencyContact), ex);
                return null;
            }
        }

        /// <summary>
        /// Pulls pay-history checks for the Checks module's stored LastUpdate, applies server-side
        /// deletions, then reloads the check table. The server time is read first, before any data
        /// is fetched, and is the time handed to RefreshCheckTable.
        /// </summary>
        public static async Task<bool> SyncChecks(Action success = null, Action failed = null)
        {
            try
            {
                var serverTimeResult = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var serverTime = serverTimeResult.DateTime;
                var systemModule = DataContext.GetSystemModule(SystemModuleType.Checks);
                DateTime? lastUpdate = null;
                // Without a SystemModule row for Checks, lastUpdate stays null and null is sent as
                // the filter.
                if (systemModule != null)
                {
                    lastUpdate = systemModule.LastUpdate;
                }
                var checks = await GetEmployeePayHistoryList(null, null, lastUpdate).ConfigureAwait(false);
                // GetEmployeePayHistoryList returns null rather than throwing when its call fails,
                // so this conversion can receive null.
                var checksObject = DataContext.SwagToMobileCheckList(checks);
                var deletePayHistoryChecksForEmplyeeByDate = await EmployeePayHistoryTask.GetDeletePayHistoryChecksForEmplyeeByDate(lastUpdate);
                // Deletions reported by the server are applied before RefreshCheckTable writes the
                // fetched checks.
                DataContext.DeleteChecksRecords(deletePayHistoryChecksForEmplyeeByDate.ToArray());

                DataContext.RefreshCheckTable(checksObject, serverTime);
                success?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(SyncChecks), ex);
                failed?.Invoke();
                return false;
            }
        }

        /// <summary>
        /// Fetches all of one employee's emergency contacts by passing a null lastUpdated. It
        /// stores the contacts and also their Relationships list, serialized to a JSON string
        /// inside an EmergencyContactRelationship object. If GetEmergencyContact returns null, the
        /// method ends in the catch block no later than the Relationships read, so didFail runs.
        /// </summary>
        public static async Task<bool> SyncEmergencyContacts(int employeeId, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTimeResult = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var serverTime = serverTimeResult.DateTime;
                var eeContacts = await GetEmergencyContact(employeeId, null).ConfigureAwait(false);
                DataContext.SVRefreshEmployeeContactTable(eeContacts, serverTime);
                DataContext.RefreshEmployeeContactsRelationshipsTable(new EmergencyContactRelationship()
                {
                    AvailableRelationshipsString = JsonConvert.SerializeObject(eeContacts.Relationships),
                });
                didSucceed?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(SyncEmergencyContacts), ex);
                didFail?.Invoke();
                return false;
            }
        }

        public static async Task<bool> UpdateEmergencyContact(EmployeeContact emergencyContact, int employeeID, Action success = null, Action failed = null)
        {
            try
            {
                
                // The server time is read before the PUT and is later used to stamp the refreshed
                // local row.
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var result = await new ApiProxy().EmployeeEmergencyContact_PutAsync(emergencyContact, employeeID, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                //Local refresh section.
                DataContext.DeleteEmployeeContactRecords(new int[] { emergencyContact.EmployeeContactID });
                // The local row with the sent EmployeeContactID has just been removed. It is
                // replaced by the contact the server returned, converted to the mobile model, so
                // the local copy follows the server's response rather than the input.
                DataContext.RefreshEmployeeContactTable(new List<Presentation.Mobile.EmployeeContact>() { DataContext.SwagToMobileEmployeeContact(result) }, serverTime.DateTime);
                success?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(UpdateEmergencyContact), ex);
                failed?.Invoke();
                return false;
            }
        }

        public static async Task<bool> DeleteEmergencyContact(int employeeID)
        {
            try
            {
                // The local contact records with this id are removed after the server call
                // returns, whatever bool it returns; only an exception leaves them in place.
                var result = await new ApiProxy().EmployeeEmergencyContact_DeleteAsync(employeeID, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                DataContext.DeleteEmployeeContactRecords(new int[] { employeeID });
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(DeleteEmergencyContact), ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the raw image bytes from the server, or null when the call throws.
        /// </summary>
        public static async Task<byte[]> GetEmployeeDirecotryImage(int empID)
        {
            try
            {
                var result = await new ApiProxy().Employee_GetEmployeeDirectoryImageAsync(empID).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetEmployeeDirecotryImage), ex);
                return null;
            }
        }

        public static async Task<List<int>> GetDeleteEmployeesByDate(DateTime? lastUpdated)
        {
            try
            {
                // Returns the ids the server reports for lastUpdated, or null on failure, which
                // callers must tell apart from an empty list.
                return await new ApiProxy().Employee_GetDeleteEmployeesByDateAsync(lastUpdated, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetDeleteEmployeesByDate), ex);
                return null;
            }
        }

        public static async Task<byte[]> GetUserImage()
        {
            try
            {
                var result = await new ApiProxy().Employee_GetUserImageAsync().ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetUserImage), ex);
                return null;
            }
        }

        public static async Task<bool> DeleteUserImage()
        {
            try
            {
                // false covers both a false answer from the server and an exception.
                var result = await new ApiProxy().Employee_DeleteUserImageAsync().ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(DeleteUserImage), ex);
                return false;
            }
        }

        public static async Task<EmployeeDashboardHours> GetPaidHoursCurrentPay()
        {
            try
            {
                // A null result means the call threw.
                return await new ApiProxy().Employee_GetPaidHoursCurrentPayAsync(GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetPaidHoursCurrentPay), ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike UpdateEmergencyContact, the local row is rebuilt from the argument, not from a
        /// server response. The result is returned, and the local update and the success callback
        /// happen only when it is true.
        /// </summary>
        public static async Task<bool> UpdateEmployeeInfo(EmployeeDirectory employeeDirectory, Action didSucceed = null, Action didFailed = null)
        {
            try
            {
                // The server time is read before the update call and stamps the rebuilt local row.
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var result = await new ApiProxy().Employee_UpdateEmployeeInfoAsync(employeeDirectory).ConfigureAwait(false);
                if (!result)
                {
                    didFailed?.Invoke();
                    return false;
                }
                //Local refresh section.
                DataContext.DeleteEmployeeDirectoryRecords(new int[] { employeeDirectory.EmployeeID });
                // The row keyed by employeeDirectory.EmployeeID has just been deleted and is
                // re-added from the same object after conversion to the mobile model.
                DataContext.RefreshEmployeeDirecotryTable(new List<Presentation.Mobile.EmployeeDirectory>() { DataContext.SwagToMobileEmployeeDirectory(employeeDirectory) }, serverTime.DateTime);
                didSucceed?.Invoke();
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(UpdateEmployeeInfo), ex);
                didFailed?.Invoke();
                return false;
            }
        }

        public static async Task<string> GetActiveEmployees()
        {
            try
            {
                var result = await new ApiProxy().Employee_GetActiveEmployeesAsync(GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTask) + "." + nameof(GetActiveEmployees), ex);
                // An empty string, not null, signals failure here, unlike the other getters in
                // this class.
                return "";
            }
        }
    }
}
