/*
 * Calls the pay-on-demand (advance pay) endpoints of the internal API and keeps a local cache of
 * two lists in sync. Most methods send one request scoped to GlobalContext.SelectedDivisionId,
 * return the server result, and on any exception log through DataContext.SaveException and return
 * null. The two list methods do an incremental sync instead. They read their module's last-update
 * stamp, fetch the records changed and deleted since then, apply the deletes before refreshing the
 * table, and return the whole local list. GetNotifiedUsers is the exception to the null-on-failure
 * rule: it returns an empty list.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Extensions;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.PayOnDemand
{
    public class SVAPayOnDemandTask
    {
        #region Division Controller

        /// <summary>
        /// paidBy and supervisorUserID are forwarded as given. The TupleOfBooleanAndString from the
        /// server is returned unchanged, or null if the call throws.
        /// </summary>
        public static async Task<TupleOfBooleanAndString> AgreeToTermsPayOnDemandDivision(bool automaticApproval, int paidBy, bool sendSupervisor, Guid? supervisorUserID)
        {
            try
            {
                return await new ApiProxy().SVAPayOnDemand_AgreeToTermsPayOnDemandDivisionAsync(automaticApproval, paidBy, sendSupervisor, supervisorUserID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(AgreeToTermsPayOnDemandDivision), ex);
                return null;
            }
        }

        public static async Task<TupleOfBooleanAndString> ApplyForPayOnDemandDivision()
        {
            try
            {
                return await new ApiProxy().SVAPayOnDemand_ApplyForPayOnDemandDivisionAsync(GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(ApplyForPayOnDemandDivision), ex);
                return null;
            }
        }

        /// <summary>
        /// approvedOrDeclined applies one decision to every ID in the batch, so approving some
        /// applications and declining others takes separate calls.
        /// </summary>
        public static async Task<TupleOfBooleanAndString> ApproveDeclinePayOnDemandApplicationsDivision(List<int> enrollmentIds, bool approvedOrDeclined)
        {
            try
            {
                return await new ApiProxy().SVAPayOnDemand_ApproveDeclinePayOnDemandApplicationsDivisionAsync(enrollmentIds, approvedOrDeclined, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(ApproveDeclinePayOnDemandApplicationsDivision), ex);
                return null;
            }
        }

        /// <summary>
        /// Uses the same one-decision-per-batch shape as the application call, and also sends
        /// paidBy with the request.
        /// </summary>
        public static async Task<TupleOfBooleanAndString> ApproveDeclinePayOnDemandTransactions(List<int> enrollmentIds, bool approvedOrDeclined, int paidBy)
        {
            try
            {
                return await new ApiProxy().SVAPayOnDemand_ApproveDeclinePayOnDemandTransactionsAsync(enrollmentIds, approvedOrDeclined, paidBy, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(ApproveDeclinePayOnDemandTransactions), ex);
                return null;
            }
        }

        public static async Task<DivisionAdvancePay> GetActivePayOnDemandDivisionApplication()
        {
            try
            {
                return await new ApiProxy().SVAPayOnDemand_GetActivePayOnDemandDivisionApplicationAsync(GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(GetActivePayOnDemandDivisionApplication), ex);
                return null;
            }
        }

        #endregion

        #region Division

        public static async Task<List<EmployeeAdvancePay>> GetPayOnDemandEmployeeApplicationsByDivision()
        {
            // The sync stamp comes from the EmployeeAdvancePay module row. If there is no row, or
            // the row has no stamp yet, the fixed date 1990-01-01 is sent as lastUpdate.
            var systemModule = DataContext.GetSystemModule(SystemModuleType.EmployeeAdvancePay);
            DateTime lastUpdate = new DateTime(1990, 01, 01);

            if (systemModule != null)
            {
                if (systemModule.LastUpdate != null)
                {
                    lastUpdate = (DateTime)systemModule.LastUpdate;
                }
            }

            try
            {
                var response = await new ApiProxy().SVAPayOnDemand_GetPayOnDemandEmployeeApplicationsByDivisionAsync(lastUpdate, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                // Both requests use the same lastUpdate, so the changed and deleted sets cover the
                // same time window. They run one after the other, not in parallel.
                var response2 = await new ApiProxy().SVAPayOnDemand_GetDeletePayOnDemandApplicationsForDivisionByDateAsync(lastUpdate, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                // Deletes are applied before the refresh. If response2 is null, ToArray throws, so
                // the local table is left untouched and the catch returns null.
                DataContext.DeleteEmployeeAdvancePayRecords(response2.ToArray());
                DataContext.RefreshEmployeeAdvancePayTable(response, lastUpdate);
                // The result is read back from local storage, not built from response, so it also
                // holds records cached by earlier syncs.
                return DataContext.GetEmployeeAdvancePayList();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(GetPayOnDemandEmployeeApplicationsByDivision), ex);
                return null;
            }
        }

        public static async Task<List<EmployeeAdvancePayTransaction>> GetPayOnDemandTransactionsByDivision()
        {
            // Runs the same incremental sync as the applications list but keys it to its own
            // EmployeeAdvancePayTransaction row, so the two lists keep separate stamps.
            var systemModule = DataContext.GetSystemModule(SystemModuleType.EmployeeAdvancePayTransaction);
            DateTime lastUpdate = new DateTime(1990, 01, 01);

            if (systemModule != null)
            {
                if (systemModule.LastUpdate != null)
                {
                    lastUpdate = (DateTime)systemModule.LastUpdate;
                }
            }

            try
            {
                var response = await new ApiProxy().SVAPayOnDemand_GetPayOnDemandTransactionsByDivisionAsync(lastUpdate, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                var response2 = await new ApiProxy().SVAPayOnDemand_GetDeletePayOnDemandTransactionsForDivisionByDateAsync(lastUpdate, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                // Uses the same delete-then-refresh order as the applications sync.
                DataContext.DeleteEmployeeAdvancePayTransactionRecords(response2.ToArray());
                DataContext.RefreshEmployeeAdvancePayTransactionTable(response, lastUpdate);
                return DataContext.GetEmployeeAdvancePayTransactionList();
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(GetPayOnDemandTransactionsByDivision), ex);
                return null;
            }
        }

        public static async Task<EmployeeAdvancePayTransaction> GetPayOnDemandTransactionByID(int id)
        {
            try
            {
                // Fetches one transaction directly from the server without reading or updating the
                // local cache.
                return await new ApiProxy().SVAPayOnDemand_GetPayOnDemandTransactionByIDAsync(id, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(GetPayOnDemandTransactionByID), ex);
                return null;
            }
        }

        public static async Task<EmployeeAdvancePay> GetEmployeePayOnDemandApplicationByID(int id)
        {
            try
            {
                // Like the transaction lookup, this bypasses the local cache.
                return await new ApiProxy().SVAPayOnDemand_GetEmployeePayOnDemandApplicationByIDAsync(id, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(GetEmployeePayOnDemandApplicationByID), ex);
                return null;
            }
        }

        #endregion

        public static async Task<List<LookupEntity>> GetNotifiedUsers()
        {
            try
            {
                // Supervisors send the selected division; any other user sends null for the
                // division.
                return await new ApiProxy().SVAPayOnDemand_GetNotifiedUsersAsync( GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException(nameof(SVAPayOnDemandTask) + "." + nameof(GetNotifiedUsers), ex);
                // Because failure returns an empty list, callers cannot tell an error apart from
                // having no users to notify.
                return new List<LookupEntity>();
            }
        }
    }
}
