/*
 * Pulls employee expense changes from the time card web service since the last stored update,
 * removes expenses the server reports deleted from the local store, and writes the changed ones
 * stamped with server time. It then reports through one of two callbacks: didSucceed gets true
 * when at least one deletion or change arrived, and any exception goes to didFail instead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.Fragments;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared;
using Android.Views;
using WebService;
using ZalroTro.Mobile.Shared.Models;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class EmExpensesSyncTask
	{
        public static async Task Sync(Action<bool> didSucceed, Action didFail)
        {
			try
			{
				System.Console.WriteLine("EmExpensesSyncTask - Sync");

				bool needsUpdate = false;
				using (var ts = new MyTimeCardService())
				{
					// ConfigureAwait(false) means the code after each await does not resume on the
					// caller's synchronization context, and that includes the callbacks, so a
					// caller that touches views must marshal back itself.
					DateTime serverTime = await Task.Run(() => ts.GetServerDateTime()).ConfigureAwait(false);

					SystemModule module = DataContext.GetSystemModule(SystemModuleType.EmployeeExpense);
					DateTime? lastUpdate = null;
					if (module != null)
						lastUpdate = module.LastUpdate;

					string emExpenseListString = await Task.Run(() => ts.GetEmployeeExpenseListWithoutAttachments
						(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastUpdate)).ConfigureAwait(false);
					var emExpenseList = Helper.DeSerializeGenericList<EmployeeExpense>(emExpenseListString);

					var emExpenseListDeleted = await Task.Run(() => ts.GetDeleteExpensesForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastUpdate)).ConfigureAwait(false);
					// Deletions run before the refresh; for example, 2 deleted and 0 changed still
					// gives didSucceed(true).
					if(emExpenseListDeleted.Any())
					{
						needsUpdate = true;
						DataContext.DeleteExpenseRecords(emExpenseListDeleted);
					}

					if (emExpenseList.Any())
					{
						needsUpdate = true;
						DataContext.RefreshExpensesTable(emExpenseList, serverTime,true);
					}
				}
				didSucceed(needsUpdate);
			}
			catch(Exception e)
			{
				System.Console.WriteLine(e);
				didFail();
			}
        }
	}
}
