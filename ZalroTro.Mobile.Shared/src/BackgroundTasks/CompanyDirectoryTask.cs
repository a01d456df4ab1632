/*
 * Incrementally syncs the company directory into the local table. SyncEmployeeDirectory reads the
 * module's LastUpdate, asks GetCompanyDirecotry for changes since then as a string, and parses it
 * into an EmployeeDirectoryCollection. It stores the employees with the server time, then removes
 * employees the server reports as deleted since the same date. Supervisors scope the request to
 * their selected division.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Presentation.Mobile;


namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class CompanyDirectoryTask
    {
        public static async Task<string> GetCompanyDirecotry(DateTime? lastUpdated = null)
        {
            try
            {
                var proxy = new ApiProxy();
                var divisionId = GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null;
                return await proxy.MobileCompanyDirectory_GetCompanyDirectoryAsync(lastUpdated, divisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(CompanyDirectoryTask) + "." + nameof(GetCompanyDirecotry), ex);
                // Null tells SyncEmployeeDirectory the fetch failed after it was logged.
                return null;
            }
        }

        public static async Task<bool> SyncEmployeeDirectory(Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverDateTmeStamp = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var serverTime = serverDateTmeStamp.DateTime;

                var module = DataContext.GetSystemModule(SystemModuleType.EmployeeDirecotry);
                // With no module record the request covers everything since 1 January 1990.
                DateTime? lastUpdate = new DateTime(1990, 1, 1);
                if (module != null)
                    lastUpdate = module.LastUpdate;

                var employeeDirectoryString = await GetCompanyDirecotry(lastUpdate).ConfigureAwait(false);
                // A null or "Not"-prefixed response returns false without calling didFail or
                // touching the table.
                if (employeeDirectoryString == null || employeeDirectoryString.StartsWith("Not"))
                {
                    return false;
                }

                var directory = ZalroTro.Presentation.Mobile.EmployeeDirectoryCollection.GetInstance(employeeDirectoryString);

                DataContext.RefreshEmployeeDirecotryTable(directory.Employees, serverTime);

                // Uses the same lastUpdate as the fetch, so the added and deleted sets cover the
                // same window; a null list skips deletion.
                var deledtedEmployees = await EmployeeTask.GetDeleteEmployeesByDate(lastUpdate).ConfigureAwait(false);

                if (deledtedEmployees != null)
                {
                    DataContext.DeleteEmployeeDirectoryRecords(deledtedEmployees.ToArray());
                }

                didSucceed?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(CompanyDirectoryTask) + "." + nameof(SyncEmployeeDirectory), e);
                didFail?.Invoke();
                return false;
            }
        }
    }
}
