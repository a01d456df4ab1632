/*
 * Fetches an employee's pay history changes from the API proxy and mirrors them into the local
 * check tables. GetEmployeePayHistory reads the server time and requests checks changed since
 * lastUpdated. It converts the proxy's check and check detail types to the mobile model types,
 * deletes the checks the server lists as removed, and writes the rest stamped with that server
 * time. Errors are logged through DataContext.SaveException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using WebService;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.DataAccess;
using Check = ZalroTro.Presentation.Mobile.Check;
using CheckDetail = ZalroTro.Presentation.Mobile.CheckDetail;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
	public class PayHistoryTask
	{
		public static async Task<EmployeePayHistoryGetResponse> GetEmployeePayHistory(int employeeID, DateTimeOffset lastUpdated)
		{
			EmployeePayHistoryGetResponse result = null;
			try
			{
				var proxy = new ApiProxy();
				var timeCardService = new MyTimeCardService();
				// Read before the request, so the stamp stored with the checks comes from the
				// server clock and predates the data read.
				var serverTime = timeCardService.GetServerDateTime();

				result = await proxy.EmployeePayHistory_GetAsync(employeeID, null, null, lastUpdated).ConfigureAwait(false);
				// Both lists are converted before anything is written, so a conversion error stops
				// the method before either the delete or the refresh runs.
				var deletedRecrds = result.DeletedCheckIDs.ToArray();
				var employeeChecks = SwagToMobileList(result.EmployeeChecks);
				DataContext.DeleteChecksRecords(deletedRecrds);
				DataContext.RefreshCheckTable(employeeChecks, serverTime);
			}
			catch (Exception ex)
			{
				DataContext.SaveException("PayHistoryTask.GetEmployeePayHistory", ex);
			}
			// Null when the request itself failed; if a later step threw, the response is still
			// returned even though the local tables may not reflect it.
			return result;
		}


		public static List<Check> SwagToMobileList(List<global::ZalroTro.Mobile.Shared.SwagProxy.Check> checks)
		{
			List<Check> checkList = new List<Check>();

			foreach (global::ZalroTro.Mobile.Shared.SwagProxy.Check check in checks)
			{
				var check1 = new Check();
				check1.TotalEmployeeTaxes = check.TotalEmployeeTaxes;
				check1.TotalEarnings = check.TotalEarnings;
				check1.TotalDirectDeposit = check.TotalDirectDeposit;
				check1.TotalDeductions = check.TotalDeductions;
				// PeriodEnd and PeriodBegin are nullable on the proxy check; .Value throws
				// InvalidOperationException when either is missing, and inside
				// GetEmployeePayHistory that ends in the catch.
				check1.PeriodEnd = check.PeriodEnd.Value;
				check1.PeriodBegin = check.PeriodBegin.Value;
				check1.NetPay = check.NetPay;
				check1.NetCheck = check.NetCheck;
				check1.LastModifiedDate = check.LastModifiedDate;
				check1.GrossPay = check.GrossPay;
				check1.EmployeeID = check.EmployeeID;
				check1.CheckHeaderID = check.CheckHeaderID;
				check1.CheckDetails = SwagToMobileCheckDetails(check.CheckDetails);
				check1.CheckDate = check.CheckDate;
				check1.TotalEmployerTaxes = check.TotalEmployerTaxes;
				check1.TotalHours = check.TotalHours;
				checkList.Add(check1);
			}

			return checkList;
		}

		private static List<CheckDetail> SwagToMobileCheckDetails(List<global::ZalroTro.Mobile.Shared.SwagProxy.CheckDetail> checkDetails)
		{
			List<CheckDetail> checkDetailList = new List<CheckDetail>();
			// A new CheckDetail is created on every pass, so each added entry is a separate
			// object; an empty input gives an empty list.
			CheckDetail detailTo = null;
			foreach (var detail in checkDetails)
			{
				detailTo = new CheckDetail();
				detailTo.CheckHeaderID = detail.CheckHeaderID;
				detailTo.RecordID = detail.RecordID;
				detailTo.Description = detail.Description;
				detailTo.CheckDetailRecordType = detail.CheckDetailRecordType;
				detailTo.CheckDate = detail.CheckDate;
				detailTo.Hours = detail.Hours;
				detailTo.Amount = detail.Amount;
				detailTo.IsMemo = detail.IsMemo;
				detailTo.DisplaySequence = detail.DisplaySequence;
				checkDetailList.Add(detailTo);
			}
			return checkDetailList;
		}
	}
}
