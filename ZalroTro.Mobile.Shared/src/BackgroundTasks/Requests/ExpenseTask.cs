/*
 * Keeps the local expense store in step with the server, building a new ApiProxy for each call.
 * The get methods return server lists, or null after logging. The update and delete methods write
 * the server's result back through DataContext: they delete the local rows, refresh them stamped
 * with server time, and fire optional success or failure callbacks. SyncExpenses pulls changes
 * since the module's last-update mark. Invoke loads locally stored expenses and downloads missing
 * attachments ten at a time, reporting each expense as it finishes.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EmployeeExpense = ZalroTro.Mobile.Shared.SwagProxy.EmployeeExpense;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Requests
{
    public class ExpenseTask
    {
        #region get

        /// <summary>
        /// Returns the ids of expenses deleted since lastUpdated. Null means failure, which
        /// SyncExpenses treats as a failed sync.
        /// </summary>
        public static async Task<List<int>> GetDeleteExpensesForEmplyeeByDate(DateTime? lastUpdated)
        {
            try
            {
                var response = await new ApiProxy().EmployeeExpense_GetDeleteExpensesForEmplyeeByDateAsync(lastUpdated, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(GetDeleteExpensesForEmplyeeByDate), e);

                return null;
            }
        }

        /// <summary>
        /// Unlike the other calls, this one sends no division id.
        /// </summary>
        public static async Task<List<EmployeeExpense>> GetEmployeeExpenseListWithoutAttachments(DateTime? lastUpdated)
        {
            try
            {
                var result = await new ApiProxy().EmployeeExpense_GetEmployeeExpenseListWithoutAttachmentsAsync(lastUpdated).ConfigureAwait(false);

                return result;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(GetEmployeeExpenseListWithoutAttachments), e);

                return null;
            }
        }

        /// <summary>
        /// Null filters widen the query, and SyncExpenses passes only lastUpdated. The selected
        /// division is always sent, whether or not the user is a supervisor.
        /// </summary>
        public static async Task<List<EmployeeExpense>> GetSupervisorEmployeeExpensesListWithoutAttachments(DateTime? startDate, DateTime? endDate, int? status, DateTime? lastUpdated, bool downloadAttachments = false)
        {
            try
            {
                var result = await new ApiProxy().SVAExpense_GetSupervisorEmployeeExpensesListWithoutAttachmentsAsync(startDate, endDate, status, lastUpdated, downloadAttachments, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                return result;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(GetSupervisorEmployeeExpensesListWithoutAttachments), e);

                return null;
            }
        }

        /// <summary>
        /// Supervisor counterpart of the deleted-ids call; it always sends the selected division.
        /// </summary>
        public static async Task<List<int>> GetSupervisortDeleteExpenseForEmplyeeByDate(DateTime? lastUpdated)
        {
            try
            {
                var response = await new ApiProxy().SVAExpense_GetSupervisortDeleteExpenseForEmplyeeByDateAsync(lastUpdated, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(GetSupervisortDeleteExpenseForEmplyeeByDate), e);

                return null;
            }
        }

        #endregion

        #region update

        /// <summary>
        /// Server time is read first, so the refresh below is stamped with a time taken before the
        /// update. If reading it fails, the update is never sent. didSucceed runs only after the
        /// local store has been rewritten.
        /// </summary>
        public static async Task<EmployeeExpense> UpdateEmployeeExpense(EmployeeExpense employeeExpense, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var response = await new ApiProxy().EmployeeExpense_UpdateEmployeeExpenseAsync(employeeExpense).ConfigureAwait(false);

                // Deletes the old local rows by the id that was sent, then inserts the version the
                // server returned, so the store holds the server's copy.
                DataContext.DeleteExpenseRecords(employeeExpense.EmployeeExpenseId);
                DataContext.RefreshExpensesTable(new List<Presentation.Mobile.EmployeeExpense> { DataContext.SwagToMobileEmployeeExpense(response) }, serverTime.DateTime);

                didSucceed?.Invoke();

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(UpdateEmployeeExpense), e);

                didFail?.Invoke();

                return null;
            }
        }

        /// <summary>
        /// Follows the same flow as UpdateEmployeeExpense but uses the supervisor endpoint, sending
        /// the division only for supervisors.
        /// </summary>
        public static async Task<EmployeeExpense> SupervisorUpdateEmployeeExpense(EmployeeExpense employeeExpense, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var response = await new ApiProxy().SVAExpense_SupervisorUpdateEmployeeExpenseAsync(employeeExpense, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

                // Here the local delete uses the id from the response, not the one that was sent.
                DataContext.DeleteExpenseRecords(response.EmployeeExpenseId);
                DataContext.RefreshExpensesTable(new List<Presentation.Mobile.EmployeeExpense> { DataContext.SwagToMobileEmployeeExpense(response) }, serverTime.DateTime);

                didSucceed?.Invoke();

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(SupervisorUpdateEmployeeExpense), e);

                didFail?.Invoke();

                return null;
            }
        }

        /// <summary>
        /// Returns true once deletions and changes since the stored last-update mark have been
        /// applied locally. Any exception is logged, calls didFail and returns false.
        /// </summary>
        public static async Task<bool> SyncExpenses(Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTime = (await ServerTask.GetServerDateTime().ConfigureAwait(false)).DateTime;
                var sysModule = DataContext.GetSystemModule(SystemModuleType.EmployeeExpense);
                // With no stored module record, a fixed early start date is used, so the first
                // sync asks for all records.
                DateTime? lastUpdate = new DateTime(1990, 1, 1);

                if (sysModule != null)
                    lastUpdate = sysModule.LastUpdate;

                // Uses the supervisor list call with no date or status filter, only the
                // last-update mark. A null list just skips the refresh; a null deletion result
                // stops the sync and reports failure, so the last-update mark is not moved.
                var emExpenseList = await GetSupervisorEmployeeExpensesListWithoutAttachments(null, null, null, lastUpdate).ConfigureAwait(false);
                var delEmExpenses = await GetDeleteExpensesForEmplyeeByDate(lastUpdate).ConfigureAwait(false);
                if (delEmExpenses == null)
                {
                    didFail?.Invoke();

                    return false;
                }

                DataContext.DeleteExpenseRecords(delEmExpenses.ToArray());

                if (emExpenseList != null)
                    DataContext.RefreshExpensesTable(emExpenseList, serverTime);

                didSucceed?.Invoke();

                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(SyncExpenses), e);

                didFail?.Invoke();

                return false;
            }
        }

        /// <summary>
        /// Parses the serialized mobile expense, converts it to the server model and picks the
        /// supervisor or employee path from isSupervisor, not from GlobalContext. The callbacks are
        /// passed through, so they fire inside the chosen update. A parse or conversion failure is
        /// logged here without any callback and returns null.
        /// </summary>
        public static async Task<EmployeeExpense> UpdateExpenses(string employeeExpenseString, bool isSupervisor, int? div, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var exp = DataContext.MobileToSwagEmployeeExpense(Presentation.Mobile.EmployeeExpense.GetInstance(employeeExpenseString));
                EmployeeExpense result = null;

                if (isSupervisor)
                {
                    var response = await SupervisorUpdateEmployeeExpense(exp, didSucceed, didFail).ConfigureAwait(false);

                    if (response != null)
                        result = response;
                }
                else
                {
                    result = await UpdateEmployeeExpense(exp, didSucceed, didFail).ConfigureAwait(false);

                }
                return result;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(UpdateExpenses), e);

                return null;
            }

        }

        /// <summary>
        /// Approves or rejects many expenses at once. The returned records replace their local
        /// copies by id before the refresh, stamped with server time read first. A null response
        /// throws at ForEach and ends in didFail with a null result.
        /// </summary>
        public static async Task<List<EmployeeExpense>> UpdateSupervisorExpenseApproved(IEnumerable<int> ids, bool approved, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var response = await new ApiProxy().SVAExpense_UpdateSupervisorExpenseApprovedAsync(ids, approved, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                var toDel = new List<int>();
                response.ForEach(x => toDel.Add(x.EmployeeExpenseId));
                DataContext.DeleteExpenseRecords(toDel.ToArray());
                DataContext.RefreshExpensesTable(response, serverTime.DateTime);

                didSucceed?.Invoke();

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(UpdateSupervisorExpenseApproved), e);

                didFail?.Invoke();

                return null;
            }
        }

        #endregion

        #region delete

        /// <summary>
        /// Returns the server's flag. An exception is logged, calls didFail and returns false.
        /// </summary>
        public static async Task<bool> DeleteEmployeeExpense(int employeeExpense, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var response = await new ApiProxy().EmployeeExpense_DeleteEmployeeExpenseAsync(employeeExpense, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

                // The local record is removed only when the server reports the delete succeeded.
                if (!response)
                {
                    didFail?.Invoke();

                    return false;
                }

                DataContext.DeleteExpenseRecords(employeeExpense);

                didSucceed?.Invoke();

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(DeleteEmployeeExpense), e);
                didFail?.Invoke();

                return false;
            }
        }

        #endregion

        #region attachment

        /// <summary>
        /// Single-id form of DownloadEmployeeExpenseAttachments; it inherits that method's
        /// empty-dictionary result on failure.
        /// </summary>
        public static async Task<Dictionary<string, TupleOfByteOfAndString>> DownloadEmployeeExpenseAttachment(Guid attachmentID, Action didSucceed = null, Action didFail = null)
        {
            return await DownloadEmployeeExpenseAttachments(new List<Guid> { attachmentID }, didSucceed, didFail);
        }

        /// <summary>
        /// Stores the downloaded images through DataContext before returning them. On any exception
        /// it logs, calls didFail and returns an empty dictionary rather than null.
        /// </summary>
        public static async Task<Dictionary<string, TupleOfByteOfAndString>> DownloadEmployeeExpenseAttachments(List<Guid> attachmentIDs, Action didSucceed = null, Action didFail = null)
        {
            try
            {
                var response = await new ApiProxy().EmployeeExpense_DownloadEmployeeExpenseAttachmentsAsync(attachmentIDs).ConfigureAwait(false);

                DataContext.UpdateExpenseImages(response);

                didSucceed?.Invoke();

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(ExpenseTask) + "." + nameof(DownloadEmployeeExpenseAttachments), e);

                didFail?.Invoke();

                return new Dictionary<string, TupleOfByteOfAndString>();
            }
        }

        #region Background Attachments

        /// <summary>
        /// Orders the locally stored expenses for id as Approved, then Pending, then Rejected, then
        /// any other status, newest date first within each group, so attachments arrive in that
        /// order. Example: a pending expense sorts after every approved one, whatever its date.
        /// </summary>
        public static async Task Invoke(Action<EmployeeExpense> onUpdate, Action onFinish, int id)
        {
            await GetAttachmentsInBackground(
                   DataContext.GetSwagExpenseList(id)
                   .OrderBy(y => y.Status == (int)ExpenseStatus.Approved ? 1 : y.Status == (int)ExpenseStatus.Pending ? 2 : y.Status == (int)ExpenseStatus.Rejected ? 3 : 4)
                   .ThenByDescending(x => x.Date).ToList(), onUpdate, onFinish).ConfigureAwait(false);
        }

        /// <summary>
        /// Only expenses with an attachment id but no loaded attachment are fetched. They run in
        /// batches of ten at once, and each batch is awaited before the next starts. Example: 25
        /// expenses give batches of 10, 10 and 5.
        /// </summary>
        private static async Task GetAttachmentsInBackground(List<EmployeeExpense> expenseList, Action<EmployeeExpense> onUpdate, Action onFinish = null)
        {
            var list = expenseList.Where(x => x.AttachmentID != null && x.Attachment == null).ToList();

            var remn = list.ToList();
            try
            {
                while (remn.Any())
                {
                    var currenLot = remn.Take(10).ToList();
                    remn = remn.Skip(10).ToList();
                    await Task.WhenAll(
                     currenLot.Select(async x =>
                     {
                         await StartGetImageById(x, onUpdate);
                     })).ConfigureAwait(false);
                }

            }
            catch (Exception e)
            {
                // An exception stops the remaining batches and is written only to the console;
                // onFinish still runs.
                Console.WriteLine(e);
            }
            onFinish?.Invoke();

        }

        /// <summary>
        /// onUpdate is called even when nothing was downloaded.
        /// </summary>
        private static async Task StartGetImageById(EmployeeExpense expense, Action<EmployeeExpense> onUpdate)
        {
            if (expense.AttachmentID != null)
            {
                // When the download fails, it logs and returns an empty dictionary. FirstOrDefault
                // then yields a default pair whose Value is null, so Attachment is set to null.
                // Only the first entry's bytes are kept.
                expense.Attachment = (await DownloadEmployeeExpenseAttachment((Guid)expense.AttachmentID)).FirstOrDefault().Value?.Item1;
            }

            onUpdate?.Invoke(expense);
        }

        #endregion

        #endregion
    }
}
