/*
 * Fetches pay history, pay stubs and deleted check ids from the server and syncs checks into local
 * storage. The fetch methods log any exception and return null; supervisors pass the selected
 * division id, other users pass null. SyncEmployeePay chains them: it reads server time, picks a
 * since-date, fetches history, removes stale local checks and refreshes the check table stamped
 * with that server time.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
	public class EmployeePayHistoryTask
	{
		public static async Task<List<int>> GetDeletePayHistoryChecksForEmplyeeByDate(DateTime? lastUpdated)
		{
			try
			{
				return await new ApiProxy().EmployeePayHistory_GetDeletePayHistoryChecksForEmplyeeByDateAsync(lastUpdated).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePayHistoryTask)}.{nameof(GetDeletePayHistoryChecksForEmplyeeByDate)}", ex);
			}

			return null;
		}

		public static async Task<EmployeePayStubGetResponse> GetEmployeePayStub(int? employeeID, DateTime checkDate, int checkHeaderID)
		{
			try
			{
				return await new ApiProxy().EmployeePayStub_GetAsync(employeeID, checkDate, checkHeaderID,
					GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePayHistoryTask)}.{nameof(GetEmployeePayStub)}", ex);
				return null;
			}
		}

		public static async Task<EmployeePayHistoryGetResponse> GetEmployeePayHistory(int? employeeID,
																																									DateTime? startDate,
																																									DateTime? endDate,
																																									DateTime? lastUpdated)
		{
			try
			{
				return await new ApiProxy().EmployeePayHistory_GetAsync(employeeID, startDate, endDate, lastUpdated,
					GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeePayHistoryTask)}.{nameof(GetEmployeePayHistory)}", ex);
				return null;
			}
		}

		public static async Task<bool> SyncEmployeePay(int employeeID,
																									 bool getAll = false,
																									 Action didSucceed = null,
																									 Action didFail = null)
		{
			try
			{
				var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
				var minDate = serverTime.DateTime;

				var systemModule = DataContext.GetSystemModule(SystemModuleType.Checks);
				// 1990-01-01 is the baseline that fetches all checks; it stays in force when
				// getAll is true or no Checks system module is stored.
				DateTime? lastUpdated = new DateTime(1990, 01, 01);

				if (!getAll && systemModule != null)
				{
					// Get modified data since this date
					lastUpdated = systemModule.LastUpdate;
				}

				var response = await GetEmployeePayHistory(employeeID, null, null, lastUpdated).ConfigureAwait(false);

				// If GetEmployeePayHistory threw it returned null, so this dereference throws and
				// the catch reports failure through SaveAppCenterException, the failed callback
				// and false.
				var employeeChecks = DataContext.SwagToMobileCheckList(response.EmployeeChecks);

				// Non-supervisors delete only the check ids the server reports as deleted;
				// supervisors clear all check headers before the refresh.
				if (!GlobalContext.IsSupervisor)
					DataContext.DeleteChecksRecords(response.DeletedCheckIDs.ToArray());
				else
					DataContext.ClearCheckHeaderRedords();

				// Stamped with the server time read at the start, not with lastUpdated.
				DataContext.RefreshCheckTable(employeeChecks, serverTime.DateTime);

				didSucceed?.Invoke();

				return true;
			}
			catch (Exception ex)
			{
				DataContext.SaveAppCenterException(ex, $"{nameof(EmployeePayHistoryTask)}.{nameof(SyncEmployeePay)}");
				didFail?.Invoke();

				return false;
			}
		}
	}
}
