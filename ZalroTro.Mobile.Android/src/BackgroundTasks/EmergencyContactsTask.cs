/*
 * Loads and saves an employee's emergency contacts through the internal API proxy and stores
 * fetched contacts locally. It also converts contacts between the presentation, proxy and shared
 * model types. Failures are logged with DataContext.SaveException instead of thrown, and the
 * callback is then skipped.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using Swag = ZalroTro.Mobile.Shared.SwagProxy;
using InternalApiProxy = ZalroTro.Mobile.Shared.InternalApiProxy;
using WebService;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
	public class EmergencyContactsTask
	{
		/// <summary>
		/// Shared across calls and returned by GetEmergencyContacts. After a failed fetch, the
		/// caller gets whatever an earlier successful call stored, or null.
		/// </summary>
		private static Swag.EmployeeEmergencyContactGetResponse result = null;
		/// <summary>
		/// Holds the contact returned by the latest successful UpdateEmergencyContacts; a failed
		/// update leaves it unchanged.
		/// </summary>
		public static Swag.EmployeeContact updateContact;
		public static async Task<EmployeeEmergencyContactGetResponse> GetEmergencyContacts(int employeeID, DateTimeOffset offset, Action action)
		{
			try
			{
				var proxy = new InternalApiProxy.ApiProxy();
				MyTimeCardService timeCardService = new MyTimeCardService();
				// A synchronous server-time request made before the fetch. Its value is the
				// timestamp passed to the local refresh.
				DateTime serverTime = timeCardService.GetServerDateTime();
				result = await proxy.EmployeeEmergencyContact_GetAsync(employeeID, offset).ConfigureAwait(false);
				DataContext.SVRefreshEmployeeContactTable(result, serverTime);
				// action runs only after the local table has been refreshed.
				action();
			}
			catch(Exception ex)
			{
				DataContext.SaveException("EmergencyContactsTask.GetEmergencyContacts", ex);
			}
			return result;
		}

		public static async Task<EmployeeContact> UpdateEmergencyContacts(EmployeeContact employeeContact, int employeeID, Action action)
		{
			EmployeeContact result = null;
			try
			{
				var proxy = new InternalApiProxy.ApiProxy();

				// Unlike the fetch, this path does not write to the local table.
				result = await proxy.EmployeeEmergencyContact_PutAsync(employeeContact, employeeID);
				updateContact = result;
			}
			catch(Exception ex)
			{
				DataContext.SaveException("EmergencyContactsTask.UpdateEmergencyContacts", ex);
			}
			return result;
		}

		public static EmployeeContact MobileContactToSwagProxyContact(Presentation.Mobile.EmployeeContact contact)
		{
			// A field-by-field copy in which the initial becomes its string form through ToString,
			// and ModifiedOn goes through Convert.ToDateTime.
			return new EmployeeContact
			{
				Address1 = contact.Address1,
				Address2 = contact.Address2,
				AvalibleRelationShips = contact.AvalibleRelationShips,
				City = contact.City,
				Email = contact.Email,
				EmployeeContactID = contact.EmployeeContactID,
				EmployeeID = contact.EmployeeID,
				FirstName = contact.FirstName,
				LastName = contact.LastName,
				MiddleInitial = contact.MiddleInitial.ToString(),
				HomePhone = contact.HomePhone,
				IsEmergency = contact.IsEmergency,
				MobilePhone = contact.MobilePhone,
				ModifiedOn = Convert.ToDateTime(contact.ModifiedOn),
				Notes = contact.Notes,
				RelationShipID = contact.RelationShipID,
				State = contact.State,
				WorkPhone = contact.WorkPhone,
				WorkPhoneExt = contact.WorkPhoneExt,
				Zip = contact.Zip,
			};
		}
		/// <summary>
		/// Copies the proxy contact into the shared model, mapping AvalibleRelationShips and
		/// RelationShipID onto the model's AvailableRelationship and RelationshipID.
		/// </summary>
		public static EmployeeContactModel ContactToModel(EmployeeContact model)
		{
			return new EmployeeContactModel
			{
				Address1 = model.Address1,
				Address2 = model.Address2,
				AvailableRelationship = model.AvalibleRelationShips,
				City = model.City,
				Email = model.Email,
				EmployeeContactID = model.EmployeeContactID,
				EmployeeID = model.EmployeeID,
				FirstName = model.FirstName,
				HomePhone = model.HomePhone,
				IsEmergency = model.IsEmergency,
				LastName = model.LastName,
				MobilePhone = model.MobilePhone,
				ModifiedOn = model.ModifiedOn,
				Notes = model.Notes,
				RelationshipID = model.RelationShipID,
				State = model.State,
				WorkPhone = model.WorkPhone,
				WorkPhoneExt = model.WorkPhoneExt,
				Zip = model.Zip
			};
		}
	}
}
