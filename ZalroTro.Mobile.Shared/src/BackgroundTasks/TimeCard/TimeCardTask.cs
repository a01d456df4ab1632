/*
 * Wraps the time-card endpoints of the API proxy. Two fetches return null on failure, while the
 * recalculate and approval calls return a boolean and drive optional success and failure
 * callbacks. Supervisor calls always pass GlobalContext.SelectedDivisionId, while the employee
 * approval calls and the pay-history fetch send no division. Each method logs any exception
 * through DataContext.SaveException under its own name before reporting failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.TimeCard
{
    public class TimeCardTask
    {
        /// <summary>
        /// Paid-hour totals for one payroll within the date range and the selected division. Null
        /// means the call threw, not that no time cards exist.
        /// </summary>
        public static async Task<List<TimeCardList>> GetTotalPaidHoursByDate(DateTime startDate, DateTime endDate,
            int payrollID)
        {
            try
            {
                return await new ApiProxy().SVATimeCard_GetTotalPaidHoursByDateAsync(startDate, endDate, payrollID, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("TimeCardTask.GetTotalPaidHoursByDate", e);
                return null;
            }
        }


        /// <summary>
        /// IDs of pay-history checks the server reports deleted since lastUpdated; a null
        /// lastUpdated is passed straight to the proxy.
        /// </summary>
        public static async Task<List<int>> GetDeletePayHistoryChecksForEmplyeeByDate(DateTime? lastUpdated)
        {
            try
            {
                return await new ApiProxy().EmployeePayHistory_GetDeletePayHistoryChecksForEmplyeeByDateAsync(lastUpdated).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("TimeCardTask.GetDeletePayHistoryChecksForEmplyeeByDate", e);
                return null;
            }
        }
        /// <summary>
        /// The server call yields no value, so success means only that it did not throw; any
        /// exception gives false and the failed callback.
        /// </summary>
        public static async Task<bool> SupervisorRecalculateTimeCard(DateTime startDate, DateTime endDate,
            List<int> employeeIDs, Action success = null, Action failed = null)
        {
            try
            {
                await new ApiProxy().SVATimeCard_SupervisorRecalculateTimeCardAsync(employeeIDs, startDate, endDate, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                success?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("TimeCardTask.SupervisorRecalculateTimeCard", e);
                failed?.Invoke();
                return false;
            }
        }

        public static async Task<bool> SupervisorUpdateTimeCardApproved(List<int> employeeID, int payrollID,
            bool approved, Action<bool> success = null,
            Action failed = null)
        {
            
            try
            {
                // The server's boolean is both handed to success and returned, so success runs
                // whenever the call completes, even when that boolean is false; failed runs only
                // on an exception.
                var results = await new ApiProxy().SVATimeCard_SupervisorUpdateTimeCardApprovedAsync(employeeID, payrollID, approved, divisionID: GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                success?.Invoke(results);
                
                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("TimeCardTask.SupervisorUpdateTimeCardApproved", e);
                failed?.Invoke();
                return false;
            }
        }

        public static async Task<bool> UpdateTimeCardApproved(int payrollID,
            bool approved, Action<bool> success = null,
            Action failed = null)
        {
            try
            {
                // Employee-side approval of their own time card for the payroll, with no division;
                // the callbacks follow the same rule as the supervisor version.
                var results = await new ApiProxy().Employee_UpdateTimeCardApprovedAsync(payrollID, approved).ConfigureAwait(false);
                success?.Invoke(results);
                
                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("TimeCardTask.UpdateTimeCardApproved", e);
                failed?.Invoke();
                return false;
            }
        }

        public static async Task<bool> UpdateTimeCardApprovedWithSignature(int payrollID, bool approved, string signature, Action<bool> success = null, Action failed = null)
        {
            try
            {
                // Sends the signature string with the approval through the newer proxy endpoint.
                // The signature is passed as given, with no check here for null or empty.
                var results = await new ApiProxy().Employee_UpdateTimeCardApprovedWithSignatureNewAsync(payrollID, approved, signature).ConfigureAwait(false);
                success?.Invoke(results);
                
                return results;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("TimeCardTask.UpdateTimeCardApprovedWithSignature", e);
                failed?.Invoke();
                return false;
            }
        }
    }
}
