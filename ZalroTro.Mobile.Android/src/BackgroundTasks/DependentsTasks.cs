/*
 * Keeps the local dependents table in step with the server in two ways. Delete, Sync and Update
 * use the time-card web service, which exchanges serialized strings. GetDependents and
 * UpdateDependent use the internal API proxy, and the mapping helpers below convert its objects to
 * and from the mobile model. Each public operation reports through didSucceed or didFail callbacks
 * instead of throwing, and writes exceptions to the console.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using WebService;
using DataAccess = ZalroTro.Mobile.Shared.DataAccess;
using InternalApiProxy = ZalroTro.Mobile.Shared.InternalApiProxy;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
	public class DependentsTasks
	{
		/// <summary>
		/// Set by Update and UpdateDependent to the value DataContext.UpdateInsert returns. It
		/// holds only the most recent call's value, and a failed call leaves it unchanged.
		/// </summary>
		public static int dependentRecordId;
		public static async Task Delete(int dependentID, Action didSucceed, Action didFail)
		{
			try
			{
				Console.WriteLine("DependentsTasks - Delete");
				using (WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService = new WebService.ZalroTroMobileTimeCardService.TimeCardService())
                {
					// The server delete runs first, so if it throws, the local row stays and
					// didFail runs. Task.Run moves the blocking service call off the caller's
					// thread, and with ConfigureAwait(false) the local delete and callbacks may
					// run on a pool thread.
					await Task.Run(() => timeCardService.DeleteEmployeeDependent(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, dependentID)).ConfigureAwait(false);
					DataAccess.DataContext.DeleteEmployeeDependentsRecords(new int[] { dependentID });
				}

				// didSucceed is called inside the try, so an exception it throws is caught here
				// and didFail runs as well.
				didSucceed();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				didFail();
			}

		}

		public static async Task Sync(Action didSucceed, Action didFail)
		{
			try
			{
				Console.WriteLine("DependentsTasks - Sync");
				using (WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService = new WebService.ZalroTroMobileTimeCardService.TimeCardService())
				{
					// The server clock is read before either list is fetched, and it is the
					// timestamp handed to the refresh below in place of the device clock.
					DateTime serverTime = await Task.Run(() => timeCardService.GetServerDateTime()).ConfigureAwait(false);
					var systemModule = DataAccess.DataContext.GetSystemModule(SystemModuleType.Dependents);
					// With no Dependents system-module record, lastUpdate stays null and is passed
					// as-is to both server requests.
					DateTime? lastUpdate = null;
					if (systemModule != null)
					{
						lastUpdate = systemModule.LastUpdate;
					}

					string dependentsList = await System.Threading.Tasks.Task.Run(() => timeCardService.GetEmployeeDependentsList(
						GlobalContext.UserName, 
						GlobalContext.Password, 
						GlobalContext.UserType, 
						lastUpdate)).ConfigureAwait(false);

					int[] deletedDependentsIDs = await System.Threading.Tasks.Task.Run(() => timeCardService.GetDeleteEmployeeDependentsForEmplyeeByDate(
						GlobalContext.UserName, 
						GlobalContext.Password, 
						GlobalContext.UserType, 
						lastUpdate)).ConfigureAwait(false);
					// Deletions are applied before the refresh, so the refresh is the last write
					// to the table in this sync.
					DataAccess.DataContext.DeleteEmployeeDependentsRecords(deletedDependentsIDs);

					DataAccess.DataContext.RefreshEmployeeDependentsTable(Helper.DeSerializeGenericList<Presentation.Mobile.EmployeeDependent>(dependentsList), serverTime);
				}
			
				didSucceed();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				didFail();
			}
		}

		public static async Task Update(Presentation.Mobile.EmployeeDependent employeeDependent, Action didSucceed, Action didFail)
		{
			try
			{
				Console.WriteLine("DependentsTasks - Update");
				using (WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService = new WebService.ZalroTroMobileTimeCardService.TimeCardService())
                {
					// The dependent is sent serialized and the server answers with its own
					// serialized copy. That reply, not the object passed in, is what UpdateInsert
					// stores locally.
					string serialReplacementDependent = await Task.Run(() => timeCardService.UpdateEmployeeDependent(
						GlobalContext.UserName, 
						GlobalContext.Password, 
						GlobalContext.UserType, 
						employeeDependent.Serialize())).ConfigureAwait(false);		
	
					Presentation.Mobile.EmployeeDependent replacementDependent = Presentation.Mobile.EmployeeDependent.GetInstance(serialReplacementDependent);
					dependentRecordId = DataAccess.DataContext.UpdateInsert(replacementDependent);
		
				}
			
				didSucceed();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				didFail();
			}
		}

		/// <summary>
		/// Unlike Sync, this passes the caller's employeeID and offset to the internal API, then
		/// applies the response's DeletedDependentIDs and Dependents lists.
		/// </summary>
		public static async System.Threading.Tasks.Task<SwagProxy.EmployeeDependentGetResponse> GetDependents(int employeeID, DateTimeOffset offset, Action didSucceed, Action didFail)
		{
			SwagProxy.EmployeeDependentGetResponse result = null;

			try
			{
				var proxy = new InternalApiProxy.ApiProxy();
				MyTimeCardService timeCardService = new MyTimeCardService();
				// This server-time request is synchronous, so it blocks the calling thread before
				// the first await.
				DateTime serverTime = timeCardService.GetServerDateTime();										
				// result is assigned before the local updates. If mapping or storage then fails,
				// the fetched response is still returned along with a didFail call, while a failed
				// fetch returns null.
				result = await proxy.EmployeeDependent_GetAsync(employeeID, offset).ConfigureAwait(false);
				var dependents = SwagDependentListToModel(result.Dependents);
				// A null DeletedDependentIDs list throws here, and the method ends in didFail.
				DataAccess.DataContext.DeleteEmployeeDependentsRecords(result.DeletedDependentIDs.ToArray());
				DataAccess.DataContext.RefreshEmployeeDependentsTable(dependents, serverTime);
				didSucceed();
			}
			catch(Exception e)
			{
				Console.WriteLine(e);
				didFail();
			}
			return result;
		}

		/// <summary>
		/// Converts the model with ModelToSwag, sends it, and stores the server's reply after
		/// converting it back with SwagToMobile. The reply object is returned, or null on failure.
		/// </summary>
		public static async System.Threading.Tasks.Task<SwagProxy.EmployeeDependent> UpdateDependent(Presentation.Mobile.EmployeeDependent employeeDependent, int employeeID, Action didSucceed, Action didFail)
		{
			SwagProxy.EmployeeDependent serialReplacementDependent = null;
			try
            {
				var swagDependent = ModelToSwag(employeeDependent);
				var proxy = new InternalApiProxy.ApiProxy();
				Console.WriteLine("DependentsTasks - Update");
				using (WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService = new WebService.ZalroTroMobileTimeCardService.TimeCardService())
				{
					// This await has no ConfigureAwait(false), so the local store and callbacks
					// resume on the caller's captured context, if there is one.
					serialReplacementDependent = await proxy.EmployeeDependent_PutAsync(swagDependent, employeeID);
					var dependentMobile = SwagToMobile(serialReplacementDependent);
					dependentRecordId = DataAccess.DataContext.UpdateInsert(dependentMobile);
				}
				didSucceed();
			}
			catch(Exception e)
            {
				Console.WriteLine(e);
				didFail();
			}
			return serialReplacementDependent;
		}

		/// <summary>
		/// Throws on a null list; an empty or null MiddleInitial leaves the model's default in
		/// place, and a longer one keeps its first character.
		/// </summary>
		public static List<Presentation.Mobile.EmployeeDependent> SwagDependentListToModel(List<SwagProxy.EmployeeDependent> swagDependents)
        {
			var mobiles = new List<Presentation.Mobile.EmployeeDependent>();
			// Each proxy item becomes a new model. DateOfBirth is only assigned when the source
			// has a value, so a null date keeps the model's default.
			foreach(var d in swagDependents)
            {
				var mobile = new Presentation.Mobile.EmployeeDependent();
				mobile.Relationship = d.Relationship;
				mobile.ModifiedOn = d.ModifiedOn;
				mobile.IsDisabled = d.IsDisabled;
				mobile.TabacaUser = d.TabacaUser;
				mobile.SSN = d.Ssn;
				mobile.Phone = d.Phone;
				mobile.Zip = d.Zip;
				mobile.State = d.State;
				mobile.City = d.City;
				mobile.Address2 = d.Address2;
				mobile.Address1 = d.Address1;
				mobile.Email = d.Email;
				mobile.LastName = d.LastName;
				if (!string.IsNullOrEmpty(d.MiddleInitial))
				{
					mobile.MiddleInitial = d.MiddleInitial[0];
				}
				mobile.FirstName = d.FirstName;
				mobile.EmployeeDependedID = d.EmployeeDependedID;
				mobile.EmployeeID = d.EmployeeID;
				mobile.Gender = d.Gender;
				if (d.DateOfBirth.HasValue)
				{
					mobile.DateOfBirth = d.DateOfBirth.Value;
				}
				mobiles.Add(mobile);
			}
			return mobiles;
        }

		/// <summary>
		/// The char initial is sent as a one-character string, or left null (not sent) when no
		/// initial is set, which SwagToMobile parses back.
		/// </summary>
		private static SwagProxy.EmployeeDependent ModelToSwag(Presentation.Mobile.EmployeeDependent item)
        {
			SwagProxy.EmployeeDependent swag = new SwagProxy.EmployeeDependent();
			swag.Relationship = item.Relationship;
			swag.IsDisabled = item.IsDisabled;
			swag.TabacaUser = item.TabacaUser;
			swag.ModifiedOn = item.ModifiedOn;
			swag.Ssn = item.SSN;
				swag.Phone = item.Phone;
				swag.Zip = item.Zip;
				swag.State = item.State;
				swag.City = item.City;
				swag.Address2 = item.Address2;
				swag.Address1 = item.Address1;
				swag.Email = item.Email;
				swag.LastName = item.LastName;
				swag.MiddleInitial = item.MiddleInitial == '\0' ? null : item.MiddleInitial.ToString();
				swag.FirstName = item.FirstName;
				swag.EmployeeDependedID = item.EmployeeDependedID;
				swag.EmployeeID = item.EmployeeID;
				swag.Gender = item.Gender;
				// A null DateOfBirth on the model leaves the new proxy object's default in place.
				if (item.DateOfBirth.HasValue)
				{
					swag.DateOfBirth = item.DateOfBirth.Value;
			}
			return swag;
        }

		/// <summary>
		/// Single-item counterpart of SwagDependentListToModel, applied to the server's reply in
		/// UpdateDependent. Paired with ModelToSwag, an initial such as 'M' goes out as "M" and
		/// comes back as 'M'.
		/// </summary>
		private static Presentation.Mobile.EmployeeDependent SwagToMobile(SwagProxy.EmployeeDependent item)
        {
			var mobile = new Presentation.Mobile.EmployeeDependent();
			mobile.Relationship = item.Relationship;
			mobile.IsDisabled = item.IsDisabled;
			mobile.TabacaUser = item.TabacaUser;
			mobile.ModifiedOn = item.ModifiedOn;
			mobile.SSN = item.Ssn;
				mobile.Phone = item.Phone;
				mobile.Zip = item.Zip;
				mobile.State = item.State;
				mobile.City = item.City;
				mobile.Address2 = item.Address2;
				mobile.Address1 = item.Address1;
				mobile.Email = item.Email;
				mobile.LastName = item.LastName;
				if (!string.IsNullOrEmpty(item.MiddleInitial))
				{
					mobile.MiddleInitial = item.MiddleInitial[0];
				}
				mobile.FirstName = item.FirstName;
				mobile.EmployeeDependedID = item.EmployeeDependedID;
				mobile.EmployeeID = item.EmployeeID;
				mobile.Gender = item.Gender;
				if (item.DateOfBirth.HasValue)
				{
					mobile.DateOfBirth = item.DateOfBirth.Value;
			}
			return mobile;
        }
	}
}
