/*
 * Wraps the server's report endpoints and keeps the local report table in step with them. Each
 * fetch passes the selected division (GetPayStubReport does so only for supervisors), logs
 * failures through DataContext and returns null, and optional callbacks report success or failure.
 * SyncReports ties them together. It reads the server clock and the Reports module's last sync
 * time, asks for the reports changed and deleted since then, applies the deletions and then
 * refreshes the table.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class ReportsTask
    {
        public static async Task<List<int>> GetDeleteReportsByDate(DateTime? lastUpdated = null)
        {
            try
            {
                // Returns the IDs of reports deleted since lastUpdated, which SyncReports removes
                // locally.
                var results = await new ApiProxy().Report_GetDeletedReportsByDateAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ReportsTask.GetDeleteReportsByDate", ex);
            }

            return null;
        }

        public static async Task<SwagProxy.TupleOfByteOfAndString> GetReportExport(DateTime? startDate, DateTime endDate, List<int> employeeIDs, int reportID)
        {
            try
            {
                // The proxy takes the employee list first, ahead of the date range, unlike this
                // method's parameter order.
                var results = await new ApiProxy().Report_GetReportExportAsync(employeeIDs, startDate, endDate, reportID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ReportsTask.GetReportExport", ex);
            }

            return null;
        }

        public static async Task<List<SwagProxy.Report>> GetReportList(DateTime? lastUpdated)
        {
            try
            {
                var results = await new ApiProxy().Report_GetReportListAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ReportsTask.GetReportList", ex);
            }

            return null;
        }

        public static async Task<byte[]> GetPreviewPayrollReport(int payrollID, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var results = await new ApiProxy().SVAPayroll_GetPreviewPayrollReportAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // The success callback runs inside the try, so an exception it throws is logged
                // and didFail runs as well.
                didSucceed?.Invoke();
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ReportsTask.GetPreviewPayrollReport", ex);
                didFail?.Invoke();
            }

            return null;
        }

        public static async Task<SwagProxy.TupleOfByteOfAndString> GetPayStubReport(int employeeID, DateTime checkDate, int checkHeaderID, Action<SwagProxy.TupleOfByteOfAndString> didSucceed = null, Action didFail = null)
        {
            try
            {
                var results = await new ApiProxy().Report_GetPayStubReportAsync(employeeID, checkDate, checkHeaderID, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                // The callback receives the same tuple that is returned; for non-supervisors the
                // division is sent as null.
                didSucceed?.Invoke(results);
                return results;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ReportsTask.GetPayStubReport", ex);
                didFail?.Invoke();
            }

            return null;
        }

        public static async Task<bool> SyncReports(Action didSucceed = null, Action didFail = null)
        {
            try
            {
                // The server's clock, not the device's, supplies the new sync time handed to the
                // refresh.
                var serverTime = (await ServerTask.GetServerDateTime().ConfigureAwait(false)).DateTime;

                var systemMod = DataContext.GetSystemModule(SystemModuleType.Reports);

                // Without a stored module record the window starts on 1 January 1990, so the first
                // sync asks for the full list.
                DateTime? lastUpdate = new DateTime(1990, 1, 1);

                if (systemMod != null)
                {
                    lastUpdate = systemMod.LastUpdate;
                }

                var results = await ReportsTask.GetReportList(lastUpdate).ConfigureAwait(false);

                // Both fetches use the same lastUpdate, so additions and deletions cover one
                // window.
                var deleteResults = await ReportsTask.GetDeleteReportsByDate(lastUpdate).ConfigureAwait(false);

                // If the deleted-list fetch failed it returns null, and ToArray throws here; the
                // catch then turns the whole sync into false before the refresh below stores the
                // new sync time, so the next sync asks for the same window again.
                DataContext.DeleteReportsRecords(ids: deleteResults.ToArray());

                // A null list from a failed fetch skips the refresh, and serverTime is passed
                // nowhere else, yet the method still reports success.
                if (results != null)
                {
                    DataContext.RefreshReportsTable(results, serverTime);
                }

                didSucceed?.Invoke();

                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ReportsTask.SyncReports", ex);
                didFail?.Invoke();
                return false;
            }
        }

        
    }
}
