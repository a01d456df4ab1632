/*
 * Downloads missing attachment images for an employee expense in the background and reports
 * progress through callbacks. Invoke stores the activity and callbacks, then on a thread-pool
 * thread reads the matching expenses from the local database, sorts them, and passes them to
 * GetAttachmentsInBackground. That method fetches attachments in batches of ten, writing each
 * image to the database and calling the update callback per expense. On an exception it shows a
 * retry box on the UI thread, and in either case it then calls the finish callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.DataAccess;
using WebService;
using ZalroTro.Mobile.Android.Classes;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class NewEmExpenseImageSyncTask
    {
        Activity _activity;
        Action _onFinish;
        /// <summary>
        /// Called once per expense after its image has been stored, from a background thread.
        /// </summary>
        Action<EmployeeExpense> _onUpdate;
        CustomMessageBox messageBox;

        private static async Task GetImageById(string id)
        {
            Console.WriteLine("NewEmExpenseImagesSyncTask - GetImageById");
            using (MyTimeCardService timeCardService = new MyTimeCardService())
            {
                var emExpenseList = await Task.Run(
                    () => timeCardService.DownloadEmployeeExpenseAttachments(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType,
                    new Guid[] { Guid.Parse(id.ToString()) })).ConfigureAwait(false);
                // The server reply is JSON that maps each attachment Guid to its bytes and a
                // string, and the whole map is written to the local image store.
                DataContext.UpdateExpenseImages(JsonConvert.DeserializeObject<Dictionary<Guid, Tuple<byte[], string>>>(emExpenseList));
            }
        }

        public void Invoke(Activity activity, Action<EmployeeExpense> onUpdate, Action onFinish, int id)
        {
            _activity = activity;
            _onUpdate = onUpdate;
            _onFinish = onFinish;
            System.Threading.ThreadPool.QueueUserWorkItem(
                async _ =>
                {
                    var expenses = GetExpenseList(id); 
                    // Orders by status 1, then 0, then 2, then any other status, with the newest
                    // date first inside each group. For example, statuses 2, 0 and 1 come out as
                    // 1, 0, 2.
                    var expenseList = expenses.OrderBy(y => y.Status == 1 ? 1 : y.Status == 0 ? 2 : y.Status == 2 ? 3 : 4).ThenByDescending(x => x.Date).ToList();
                    await GetAttachmentsInBackground(expenseList).ConfigureAwait(false);
                });
        }

        private async Task GetAttachmentsInBackground(List<EmployeeExpense> expenseList)
        {
            // Only expenses that have an attachment id but no attachment loaded are fetched.
            var needsDownload = expenseList.Where(x => x.AttachmentID.HasValue && x.Attachment == null).ToList();

            var remaining = needsDownload.ToList();

            try
            {
                while (remaining.Any())
                {
                    // Batches of ten run together, and each batch is awaited before the next
                    // starts. For example, 23 pending items are fetched as 10, 10 and 3.
                    var chunk =
                    remaining.Take(10).ToList();
                    remaining = remaining.Skip(10).ToList();
                    System.Collections.Generic.IEnumerable<System.Threading.Tasks.Task> tasks =
                        chunk.Select(StartGetImageById);
                    await Task.WhenAll(tasks).ConfigureAwait(false);
                }
            }
            // Since this is running out of the main thread this is the core for showing the message box
            catch (Exception e)
            {
                _activity.RunOnUiThread(() =>
                {
                    messageBox = new CustomMessageBox(_activity, "Error", "Server Communication Error!",
                        CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
                        false,
                        () =>
                        {
                            _activity.Finish();
                        },
                        async () =>
                        {
                            // Retry runs the whole chunk loop again on the same list and calls the
                            // finish callback again when it ends.
                            await GetAttachmentsInBackground(expenseList)
                                .ConfigureAwait(false);
                        },
                        null, false);

                    messageBox.Show();
                });
            }

            // Reached both after success and right after the error box is posted, so the finish
            // callback runs before the user picks Cancel or Try Again.
            _onFinish.Invoke();
        }

        private async Task StartGetImageById(EmployeeExpense expense)
        {
            await GetImageById(expense.AttachmentID.Value.ToString());
            // Runs only when the download and database update for this expense completed without
            // throwing.
            _onUpdate.Invoke(expense);
        }

        private List<EmployeeExpense> GetExpenseList(int id)
        {
            using (var conn = new DataContext().GetDataContextConnection())
            {
                // The query is materialised with ToList before the using block disposes the
                // connection.
                return conn.Table<EmployeeExpense>().Where(a => a.EmployeeExpenseId == id).ToList();
            }
        }
    }
}
