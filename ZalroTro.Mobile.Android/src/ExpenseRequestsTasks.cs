using System;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Wraps the expense-report sync; failures are reported only through didFail, never thrown to
    /// the caller.
    /// </summary>
    public static class ExpenseRequestsTasks
    {
        /// <summary>
        /// Calls on service to retrieve all of the employees expense requests data and then replaces it in the database.
        /// Action Did Succeed is executed when the the operation was successful and Action Did Fail is executed if
        ///  something happened in the way of the process.
        /// </summary>
        /// <param name="didSucceed"> Action to be executed when the process did successfully complete </param>
        /// <param name="didFail"> Action to be executed if we encountered a error performing the operation </param>
        public static async Task Sync(Action didSucceed, Action didFail)
        {
            try
            {
                Console.WriteLine("ExpenseRequestsTasks - Sync");

                using (TimeCardService timeCardService = new TimeCardService())
                {
                    // Read before the lists are fetched, so the time handed to
                    // RefreshExpensesTable is never later than the data it is stored with.
                    DateTime serverTime = await Task.Run(() => timeCardService.GetServerDateTime()).ConfigureAwait(false);
                    SystemModule m = DataContext.GetSystemModule(SystemModuleType.ExpenseReports);
                    DateTime? lastUpdate = null;
                    // No module row leaves lastUpdate null, which is passed to both service calls
                    // as is.
                    if (m != null)
                        lastUpdate = m.LastUpdate;

                    string emExpenseList = await Task.Run(() => timeCardService.GetSupervisorEmployeeExpensesListWithoutAttachments(GlobalContext.UserName, GlobalContext.Password,
                                                                                                                                   GlobalContext.UserType, null, null, null, lastUpdate)).ConfigureAwait(false);

                    int[] emExpenseListDeleted = await Task.Run(() => timeCardService.GetDeleteExpensesForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password,
                                                                                                                         GlobalContext.UserType, lastUpdate)).ConfigureAwait(false);

                    // Local changes start only after both service calls returned; a failure in
                    // either leaves the expense table untouched.
                    DataContext.DeleteExpenseRecords(emExpenseListDeleted);
                    DataContext.RefreshExpensesTable(Helper.DeSerializeGenericList<EmployeeExpense>(emExpenseList), serverTime, true);
                }

                // An exception thrown by didSucceed is caught, so didFail then runs too.
                didSucceed();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                didFail();
            }
        }
    }
}
