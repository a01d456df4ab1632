/*
 * Reads, updates, syncs and deletes an employee's tax records through the server API, and mirrors
 * changes into the local store through DataContext. Each method catches exceptions, logs them
 * under an "EmployeeTaxTask.Method" key and returns null or false instead of throwing. Supervisors
 * pass the selected division to the division-aware calls, and everyone else passes null. The sync
 * and update paths read the server clock first and stamp local rows with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.DataAccess;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class EmployeeTaxTask
    {
        public static async Task<EmployeeTaxGetResponse> GetEmployeeTax(int? employeeID, DateTime? lastUpdated)
        {
            try
            {
                var res = await new ApiProxy().EmployeeTax_GetAsync(employeeID, lastUpdated, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                return res;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(GetEmployeeTax), ex);
                return null;
            }
        }

        /// <summary>
        /// Deletes the local row with the sent EmployeeTaxID and stores the EmployeeTax the server
        /// returned. The server model goes straight to RefreshSwagEmployeeTaxTable, not through the
        /// conversion SyncEmployeeTax uses. The return value is the server's object, or null on
        /// failure.
        /// </summary>
        public static async Task<EmployeeTax> UpdateEmployeeTax(EmployeeTaxPutModel etpm, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var res = await new ApiProxy().EmployeeTax_PutAsync(etpm, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
                DataContext.DeleteEmployeeTaxRecords(new int[] { etpm.EmployeeTax.EmployeeTaxID });
                DataContext.RefreshSwagEmployeeTaxTable(new List<EmployeeTax>() { res }, serverTime.DateTime);
                didSucceed?.Invoke();
                return res;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(UpdateEmployeeTax), ex);
                didFail?.Invoke();
                return null;
            }
        }

        public static async Task<bool> UpdateTaxCodes(int? employeeID)
        {
            // results stays false when the call throws, so false covers both a false answer from
            // the server and an error.
            var results = false;
            try
            {
                results = await new ApiProxy().EmployeeTax_UpdateTaxCodesForAddressChangeAsync(employeeID, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(UpdateTaxCodes), ex);
            }
            return results;
        }

        /// <summary>
        /// Requests one employee's taxes with a fixed lastUpdated rather than a stored one, so
        /// every call sends the same cutoff.
        /// </summary>
        public static async Task<bool> SyncEmployeeTax(int employeeId, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTimeResult = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var serverTime = serverTimeResult.DateTime;
                var lastUpdate = new DateTime(2000, 1, 1); // 2000-1-1
                
                var tax = await GetEmployeeTax(employeeId,  lastUpdate);
                // Deleted ids from the response are removed before the returned taxes are
                // converted and written. A null response from GetEmployeeTax throws here and ends
                // in didFail.
                DataContext.DeleteEmployeeTaxRecords(tax.DeletedTaxIDs.ToArray());
                DataContext.RefreshEmployeeTaxTable(DataContext.SwagToMobileEmployeeTaxList(tax.EmployeeTaxes), serverTime);
                didSucceed?.Invoke();
                return true;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(SyncEmployeeTax), ex);
                didFail?.Invoke();
                return false;
            }
        }

        public static async Task<bool> DeleteEmployeeTax(int id)
        {
            try
            {
                var result = await new ApiProxy().EmployeeTax_DeleteAsync(id).ConfigureAwait(false);
                // The local removal follows the server call regardless of the bool it returns.
                DataContext.DeleteEmployeeTaxRecords(new int[] { id });
                return result;

            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(DeleteEmployeeTax), ex);
                return false;
            }
        }
        
        public static async Task<bool> DigitalW2Consent()
        {
            try
            {
                // false is returned both for a false answer from the server and on error.
                var result = await new ApiProxy().DigitalW2Consent_GetAsync().ConfigureAwait(false);
                return result;
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(EmployeeTaxTask) + "." + nameof(DigitalW2Consent), ex);
                return false;
            }
        }
    }
}
