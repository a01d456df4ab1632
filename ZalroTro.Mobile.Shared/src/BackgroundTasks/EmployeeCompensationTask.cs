/*
 * Wraps the server's employee compensation (direct deposit) calls and mirrors their results into
 * the local direct deposit tables. Each method calls ApiProxy, updates local storage, invokes the
 * optional success callback and returns the result. On any exception it logs through
 * DataContext.SaveException, invokes the failed callback and returns null or false. Sync decides
 * how much to fetch from the DirectDeposit system module's LastUpdate and from whether the caller
 * is a supervisor.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
	public static class EmployeeCompensationTask
	{
		public static async Task<EmployeeCompensationGetResponse> GetEmployeeCompensation(int? employeeID, DateTime? lastUpdated, Action<EmployeeCompensationGetResponse> success = null, Action failed = null)
		{
			try
			{
				var response = await new ApiProxy().EmployeeCompensation_GetAsync(employeeID, lastUpdated).ConfigureAwait(false);
				success?.Invoke(response);
				return response;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeCompensationTask)}.{nameof(GetEmployeeCompensation)}", ex);
				failed?.Invoke();
				return null;
			}
		}

		public static async Task<EmployeeDirectDeposit> UpdateEmployeeCompensation(EmployeeDirectDeposit edd, int? employeeID, Action success = null, Action failed = null)
		{
			try
			{
				// Server time is read before the update so the refreshed local row is stamped with
				// the server's clock rather than the device's.
				var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
				var response = await new ApiProxy().EmployeeCompensation_PutAsync(edd, employeeID).ConfigureAwait(false);

				// The local row with this id is deleted first, then replaced by the server's
				// returned version converted to the mobile model.
				DataContext.DeleteEmployeeDirectDepositRecords(new int[] { edd.EmployeeDirectDepositID });
				DataContext.RefreshEmployeeDirectDepositTable(
					new List<ZalroTro.Presentation.Mobile.EmployeeDirectDeposit> { DataContext.SwagToMobileJobEmployeeDirectDeposit(response) },
					serverTime.DateTime);

				success?.Invoke();
				return response;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeCompensationTask)}.{nameof(UpdateEmployeeCompensation)}", ex);
				failed?.Invoke();
				return null;
			}
		}


		public static async Task<bool> DeleteEmployeeCompensation(int edd, Action success = null, Action failed = null)
		{
			try
			{
				// Supervisors scope the delete to the selected division; other users pass null.
				// The local record is removed only after the server call returns.
				var result = await new ApiProxy().EmployeeCompensation_DeleteAsync(edd, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
				DataContext.DeleteEmployeeDirectDepositRecords(new int[] { edd });
				success?.Invoke();
				return result;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeCompensationTask)}.{nameof(DeleteEmployeeCompensation)}", ex);
				failed?.Invoke();
			}

			return false;
		}

		public static async Task<bool> SyncEmployeeCompensation(int employeeId, Action success = null, Action failed = null)
		{
			try
			{
				var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
				var lastUpdated = serverTime.DateTime;

				var systemModule = DataContext.GetSystemModule(SystemModuleType.DirectDeposit);
				// 1990-01-01 is the baseline that asks for everything; supervisors always use it,
				// and other users use the module's LastUpdate when a module is stored.
				var lastUpdate = new DateTime(1990, 1, 1);

				if (systemModule != null && !GlobalContext.IsSupervisor)
				{
					lastUpdate = systemModule?.LastUpdate ?? new DateTime(1990, 1, 1);
				}

				var response = await GetEmployeeCompensation(employeeId, lastUpdate).ConfigureAwait(false);

				// A null response means the fetch threw and was already logged; local tables are
				// then left as they are, yet success still runs and true is returned.
				if (response != null)
				{
					// Non-supervisors apply the server's list of deleted ids incrementally;
					// supervisors clear all compensation records before refreshing from the
					// response.
					if (!GlobalContext.IsSupervisor)
						DataContext.DeleteEmployeeDirectDepositRecords(response?.DeletedDirectDepositIDs.ToArray());
					else
						DataContext.DeleteAllEmployeeCompensationRecords();

					// Refresh is stamped with lastUpdated, the server time read above, not the date
					// requested.
					DataContext.RefreshSwagProxyEmployeeCompensationTable(DataContext.SwagToMobileJobEmployeeDirectDepositList(response?.DirectDeposits), lastUpdated);
				}

				success?.Invoke();
				return true;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeCompensationTask)}.{nameof(SyncEmployeeCompensation)}", ex);
				failed?.Invoke();
			}

			return false;
		}
	}
}
