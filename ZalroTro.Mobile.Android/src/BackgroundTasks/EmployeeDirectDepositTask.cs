/*
 * Fetches and saves an employee's direct-deposit accounts through the internal API proxy and
 * mirrors fetched accounts into local storage. If the response's string form starts with "Error",
 * a message box opens whose Try Again runs the whole fetch again. Otherwise the local rows for the
 * returned IDs are removed, and the returned list is written with the server's time. Exceptions
 * are logged with DataContext.SaveException, the method returns null, and the callback is skipped.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
	public class EmployeeDirectDepositTask
	{
		public static async Task<EmployeeCompensationGetResponse> GetEmployeeDirectDeposit(int employeeID, DateTimeOffset offset, Action action, Activity activity)
		{
			EmployeeCompensationGetResponse result = null;
			try
			{
				var proxy = new Shared.InternalApiProxy.ApiProxy();
				// This await has no ConfigureAwait(false), so the code after it, including the
				// message box, resumes on the caller's captured context, if there is one.
				result = await proxy.EmployeeCompensation_GetAsync(employeeID, offset);

				if (result.ToString().StartsWith("Error"))
				{
					// Cancel finishes the activity.
					CustomMessageBox messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
							 false, activity.Finish, async () =>
							 {
								 // The retry runs the whole fetch again, so a successful retry
								 // refreshes storage and calls action.
								 await GetEmployeeDirectDeposit(employeeID, offset, action, activity);
							 }, null);

					messageBox.Show();
				}
				else
				{
					WebService.MyTimeCardService timeCardService = new WebService.MyTimeCardService();
					// A synchronous call that blocks until the server time returns. That time, not
					// the device clock, is passed to the refresh.
					DateTime serverTime = timeCardService.GetServerDateTime();

					// Example: returned accounts with IDs 4 and 9 first delete local rows 4 and 9,
					// then the refresh writes both from the response. A null DirectDeposits list
					// throws and is logged.
					var directDepositsIdArr = DirectDepositsListToArray(result.DirectDeposits).ToArray();
					DataContext.DeleteEmployeeDirectDepositRecords(directDepositsIdArr);

					var directDepositList = SwagToMobileList(result.DirectDeposits);
					DataContext.RefreshEmployeeDirectDepositTable(directDepositList, serverTime);

					// action runs only after both storage steps succeed.
					action();
				}
			}
			catch(Exception e)
			{
				DataContext.SaveException("EmployeeDirectDepositTask.GetEmployeeDirectDeposit", e);
			}
			return result;
		}

		/// <summary>
		/// Sends one account and returns the server's reply. action runs after the put succeeds,
		/// and local storage is not updated here.
		/// </summary>
		public static async Task<EmployeeDirectDeposit> UpdateEmployeeDirectDeposit(Shared.SwagProxy.EmployeeDirectDeposit employeeContact, int employeeID, Activity activity, Action action)
		{
			EmployeeDirectDeposit updateEmployeeDirectDeposit = null;
			try
			{
				var proxy = new Shared.InternalApiProxy.ApiProxy();

				updateEmployeeDirectDeposit = await proxy.EmployeeCompensation_PutAsync(employeeContact, employeeID);

				action();

			}
			catch(Exception e)
			{
				DataContext.SaveException("EmployeeDirectDepositTask.UpdateEmployeeDirectDeposit", e);
			}
			return updateEmployeeDirectDeposit;
		}

		/// <summary>
		/// Maps each proxy account to a new presentation object with the same eleven fields; a null
		/// list throws.
		/// </summary>
		public static System.Collections.Generic.List<Presentation.Mobile.EmployeeDirectDeposit> SwagToMobileList(System.Collections.Generic.List<Shared.SwagProxy.EmployeeDirectDeposit> directDepositSwag)
		{
			var directDepositMobile = new System.Collections.Generic.List<Presentation.Mobile.EmployeeDirectDeposit>();
			foreach (var item in directDepositSwag)
			{
				var directDeposit = new Presentation.Mobile.EmployeeDirectDeposit
				{
					NickName = item.NickName,
					EmployeeID = item.EmployeeID,
					EmployeeDirectDepositID = item.EmployeeDirectDepositID,
					BankName = item.BankName,
					RoutingNumber = item.RoutingNumber,
					AccountNumber = item.AccountNumber,
					AccountType = item.AccountType,
					CalculationType = item.CalculationType,
					Amount = item.Amount,
					Sequence = item.Sequence,
					ModifiedOn = item.ModifiedOn
				};
				directDepositMobile.Add(directDeposit);
			}
			return directDepositMobile;
		}

		/// <summary>
		/// Converts one presentation account into a proxy account with the same fields, the reverse
		/// of a single SwagToMobileList step.
		/// </summary>
		public static Shared.SwagProxy.EmployeeDirectDeposit MobileToSwagList(Presentation.Mobile.EmployeeDirectDeposit directDeposit)
		{
			var directDepositSwag = new Shared.SwagProxy.EmployeeDirectDeposit
			{
				NickName = directDeposit.NickName,
				EmployeeID = directDeposit.EmployeeID,
				EmployeeDirectDepositID = directDeposit.EmployeeDirectDepositID,
				BankName = directDeposit.BankName,
				RoutingNumber = directDeposit.RoutingNumber,
				AccountNumber = directDeposit.AccountNumber,
				AccountType = directDeposit.AccountType,
				CalculationType = directDeposit.CalculationType,
				Amount = directDeposit.Amount,
				Sequence = directDeposit.Sequence,
				ModifiedOn = directDeposit.ModifiedOn
			};
			return directDepositSwag;
		}

		/// <summary>
		/// Collects each account's EmployeeDirectDepositID in list order, and the caller turns the
		/// list into an array for the delete.
		/// </summary>
		private static System.Collections.Generic.List<int> DirectDepositsListToArray(System.Collections.Generic.List<Shared.SwagProxy.EmployeeDirectDeposit> directDeposits)
		{
			System.Collections.Generic.List<int> directDepositsIdArr = new System.Collections.Generic.List<int>();
			foreach (var dep in directDeposits)
			{
				directDepositsIdArr.Add(dep.EmployeeDirectDepositID);
			}
			return directDepositsIdArr;
		}
	}
}
