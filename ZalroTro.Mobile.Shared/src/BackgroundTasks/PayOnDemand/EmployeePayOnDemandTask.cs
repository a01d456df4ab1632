/*
 * Wraps the employee pay-on-demand endpoints of ApiProxy as static async calls. Most methods build
 * a fresh ApiProxy, await one endpoint with ConfigureAwait(false), and pass the server's result
 * straight back. Any exception inside the try is logged through DataContext.SaveException under a
 * "EmployeePayOnDemandTask.<method>" tag and becomes a null result, so callers test for null
 * instead of catching. Only the transaction listing touches local storage: it syncs changes and
 * deletions since the last recorded update into the local table, then returns the stored list.
 */
namespace ZalroTro.Mobile.Shared.BackgroundTasks.PayOnDemand
{
    using ZalroTro.Mobile.Shared;
    using ZalroTro.Mobile.Shared.DataAccess;
    using ZalroTro.Mobile.Shared.InternalApiProxy;
    using ZalroTro.Mobile.Shared.Models;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Holds no state, and every member is static and independent, so the calls can be made in any
    /// order.
    /// </summary>
    public class EmployeePayOnDemandTask
    {
        /// <summary>
        /// A tuple comes back only from the server; when the call throws, the result is null rather
        /// than a failed tuple.
        /// </summary>
        public static async Task<TupleOfBooleanAndString> AcceptTermsPayOnDemandEmployee()
        {
            try
            {
                var api = new ApiProxy();
                return await api.EmployeePayOnDemand_AcceptTermsPayOnDemandEmployeeAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.AcceptTermsPayOnDemandEmployee", ex);
                return null;
            }
        }

        /// <summary>
        /// Sends the caller's param unchanged and returns the server's three-part tuple as built.
        /// ValidatePOD takes the same EmployeeTransactionRequestParam type, so one object can be
        /// passed to both.
        /// </summary>
        public static async Task<TupleOfBooleanAndStringAndString> AddPayOnDemandTransaction(EmployeeTransactionRequestParam param)
        {
            try
            {
                var api = new ApiProxy();
                return await api.EmployeePayOnDemand_AddPayOnDemandTransactionAsync(param).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.AddPayOnDemandTransaction", ex);
                return null;
            }
        }

        public static async Task<TupleOfBooleanAndString> ApplyForPayOnDemand()
        {
            try
            {
                var api = new ApiProxy();
                return await api.EmployeePayOnDemand_ApplyForPayOnDemandEmployeeAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.ApplyForPayOnDemand", ex);
                return null;
            }
        }

        public static async Task<EmployeeAdvancePay> GetActivePayOnDemandEmployeeApplication()
        {
            try
            {
                var api = new ApiProxy();
                return await api.EmployeePayOnDemand_GetActivePayOnDemandEmployeeApplicationAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.GetActivePayOnDemandEmployeeApplication", ex);
                return null;
            }
        }

        public static async Task<PayOnDemanEmployeeRequest> GetPayOnDemandEmployeeRequestMetaData()
        {
            try
            {
                var api = new ApiProxy();
                return await api.EmployeePayOnDemand_GetPayOnDemandEmployeeRequestMetaDataAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.GetPayOnDemandEmployeeRequestMetaData", ex);
                return null;
            }
        }

        /// <summary>
        /// Incremental sync. It reads the last update time of the EmployeeAdvancePayTransaction
        /// system module and asks the server only for rows changed or deleted since then in the
        /// selected division.
        /// </summary>
        public static async Task<List<SwagProxy.EmployeeAdvancePayTransaction>> GetPayOnDemandTransactionsByEmployee()
        {
            var module = DataContext.GetSystemModule(SystemModuleType.EmployeeAdvancePayTransaction);
            // Fallback cutoff for when no module row exists or its LastUpdate is empty, so a first
            // sync asks for everything since 1 January 1990.
            var lastUpdate = new DateTime(1990, 1, 1);
            if (module != null)
            {
                if (module.LastUpdate.HasValue)
                {
                    lastUpdate = module.LastUpdate.Value;
                }
            }
            // The module lookup sits outside the try, so a failure there reaches the caller as an
            // exception instead of a logged null.
            try
            {
                var api = new ApiProxy();
                var list = await api.EmployeePayOnDemand_GetPayOnDemandTransactionsByEmployeeAsync(lastUpdate, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // A second ApiProxy fetches the IDs removed since the same cutoff. The two
                // requests run one after the other, not concurrently.
                var deleteList = await new ApiProxy().EmployeePayOnDemand_GetDeletePayOnDemandTransactionsForEmplyeeByDateAsync(lastUpdate, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // Deletions are applied before the changed rows are written. If the server sends a
                // null delete list, ToArray throws, and the catch below logs it and returns null.
                DataContext.DeleteEmployeeAdvancePayTransactionRecords(deleteList.ToArray());
                DataContext.RefreshEmployeeAdvancePayTransactionTable(list, lastUpdate);
                // Returns the whole local table after both writes, not just the rows that changed
                // in this sync.
                var payOnDemandList = DataContext.GetEmployeeAdvancePayTransactionList();
                return payOnDemandList;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.GetPayOnDemandTransactionsByEmployee", ex);
                return null;
            }
        }

        public static async Task<TupleOfBooleanAndString> CancelPayOnDemandTransaction(int transactionID)
        {
            try
            {
                var api = new ApiProxy();
                return await api.EmployeePayOnDemand_CancelPayOnDemandTransactionAsync(transactionID).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.CancelPayOnDemandTransaction", ex);
                return null;
            }
        }

        /// <summary>
        /// Passes param through unchanged; null means the request threw and was logged, not that
        /// validation failed.
        /// </summary>
        public static async Task<TupleOfBooleanAndString> ValidatePOD(EmployeeTransactionRequestParam param)
        {
            try
            {
                var api = new ApiProxy();
                return await api.EmployeePayOnDemand_ValidatePayOnDemandAsync(param).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("EmployeePayOnDemandTask.ValidatePOD", ex);
                return null;
            }
        }
    }
}
