/*
 * Deletes and updates employee contact records on the server, then mirrors the change in the local
 * contact table; any exception is logged, the optional fail callback is invoked and false or null
 * is returned.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
	using System.Collections.Generic;
	using System.Threading.Tasks;

	public class EmployeeContactTask
	{
		public static async Task<bool> DeleteEmployeeContact(int employeeContactID,
																								 Action didSucceed = null,
																								 Action didFail = null)
		{
			try
			{
				// Supervisors scope the delete to the selected division; others send null. The
				// local record is removed only once the server call has returned.
				var result = await new ApiProxy().EmployeeEmergencyContact_DeleteAsync(employeeContactID,
					GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);

				DataContext.DeleteEmployeeContactRecords(new int[] { employeeContactID });

				didSucceed?.Invoke();

				return result;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeContactTask)}.{nameof(DeleteEmployeeContact)}", ex);

				didFail?.Invoke();
			}

			return false;
		}

		public static async Task<EmployeeContact?> UpdateEmployeeContact(EmployeeContact request,
																																		 Action didSucceed = null,
																																		 Action didFail = null)
		{
			try
			{
				var serverTime = await ServerTask.GetServerDateTime().ConfigureAwait(false);
				var contact = await new ApiProxy().EmployeeContact_UpdateEmployeeContactAsync(request).ConfigureAwait(false);

				// The local row is replaced with the request converted to the mobile model and
				// stamped with server time, while the method returns the contact the server sent
				// back.
				DataContext.DeleteEmployeeContactRecords(new[] { request.EmployeeContactID });
				DataContext.RefreshEmployeeContactTable(
					new List<ZalroTro.Presentation.Mobile.EmployeeContact> { DataContext.SwagToMobileEmployeeContact(request) },
					serverTime.DateTime);

				didSucceed?.Invoke();
				return contact;
			}
			catch (Exception ex)
			{
				DataContext.SaveException<Exception>($"{nameof(EmployeeContactTask)}.{nameof(UpdateEmployeeContact)}", ex);

				didFail?.Invoke();
			}

			return null;
		}
	}


}
