/*
 * Holds app-wide session state. User credentials and settings are plain static properties. The
 * active payroll, the employee list and the presentation manager are read by key from the shared
 * StateContext dictionary and cast, which gives null when a key is absent or holds another type. A
 * platform subclass supplies the device header and must be assigned to Instance; the static
 * constructor waits for that assignment and then logs a startup record. The two filter methods
 * turn a search text and a search-by label into a predicate over EmployeeList and return the IDs
 * of the matching employees.
 */
using System;
using System.Linq;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.Resources;
using System.Net.Http;
using ZalroTro.Mobile.Shared.Tools;
using Newtonsoft.Json;
using System.Threading;

namespace ZalroTro.Mobile.Shared
{
    public static class ZalrotroMobileCore
    {
        public static bool LaunchedFromLocation { get; set; }
    }

    public abstract class GlobalContext
    {
        public abstract SimpleLogHeader GetSimpleHeader();

        /// <summary>
        /// Runs once, before GlobalContext is first used. The queued work runs off the caller's
        /// thread, so the constructor returns at once. It polls every 500 ms, with no limit, until
        /// Instance is set. It then sends the subclass header to DataContext.AddDebugRecord.
        /// </summary>
        static GlobalContext()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(async _ =>
            {
                while(Instance == default(GlobalContext))
                {
                    await System.Threading.Tasks.Task.Delay(500).ConfigureAwait(false);
                }
                var header = Instance.GetSimpleHeader();
                DataContext.AddDebugRecord("GlobalContext", "StartUp", new { header });
            });
        }

        public static Payroll ActivePayrollObject
		{
			get
			{
				return Context[Constants.ActivePayrollObject] as Payroll;
			}
		}

		public static StateContext Context
		{
			get
			{
				return StateContext.Context;
			}

		}

        public static EmployeeCollection EmployeeList
		{
			get
			{
				return Context[Constants.EmployeeList] as EmployeeCollection;
			}

		}

						
		public static GlobalContext Instance { get; set; }


		/// <summary>
		/// True only when UserType equals the Supervisor or Administrator constant. The comparison
		/// is ordinal and case-sensitive, so a null UserType gives false.
		/// </summary>
		public static bool IsSupervisor
		{
			get
			{
				if (UserType == Constants.Supervisor || UserType == Constants.Administrator)
					return true;

				return false;
			}
		}

		public static string Password { get; set; }


		public static PresentationManager PresentationManager
		{
			get
			{
				return Context[Constants.PresentationManger] as PresentationManager;
			}


		}

		public static string UserName { get; set; }

		public static string UserType { get; set; }

		public static Guid ApplicationUserID { get; set; }

		public static int SelectedDivisionId { get; set; }

		public static string MFACode { get; set; }

		public static string MidSessionCode { get; set; }

		public static string UserAgent { get; set; }

		/// <summary>
		/// Both sides are lowered, so matching ignores case. A blank or whitespace filter skips
		/// matching and returns every ID. For Last and First, the name is split at commas and its
		/// spaces are removed. For example, "Smith, John" with filter "jo" and First gives part "
		/// John", then "john", which starts with "jo". The cost-center branch applies only when
		/// PresentationManager has a non-empty first label equal to searchBy. Any other searchBy
		/// falls back to a full-name substring match.
		/// </summary>
		public static int[] GetFilteredEmployeeIDs(string filterValue, string searchBy)
		{
			if (string.IsNullOrWhiteSpace(filterValue))
				return EmployeeList.Employees.Select(x => x.EmployeeID).ToArray();

			Func<Employee, bool> f;

			if (searchBy.Equals(CommonStrings.Name_Full))
				f = e => e.Name.ToLower().Contains(filterValue.ToLower());
			else if (searchBy.Equals(Constants.SupervisorSearchEmployeeNumber))
				f = e => e.EmployeeNumer.ToLower().Contains(filterValue.ToLower());
			else if (searchBy.Equals(CommonStrings.Last))
				f = e => e.Name.Split(',')[0].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower());
			else if (searchBy.Equals(CommonStrings.First))
				f = e => e.Name.Split(',').Length > 1 && e.Name.Split(',')[1].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower());
			else if(searchBy.Equals(CommonStrings.Job))
				f = e => (!string.IsNullOrEmpty(e.Job)?e.Job.ToLower().StartsWith(filterValue.ToLower()):false);
			else if (!String.IsNullOrEmpty(PresentationManager.CostCenterLable1) && searchBy == PresentationManager.CostCenterLable1)
				f = e => (!string.IsNullOrEmpty(e.CostCenter1) ? e.CostCenter1.ToLower().StartsWith(filterValue.ToLower()) : false);
			else
				f = e => e.Name.ToLower().Contains(filterValue.ToLower());

			return EmployeeList.Employees.Where(f).Select(b => b.EmployeeID).ToArray();
		}

		/// <summary>
		/// Same contract as GetFilteredEmployeeIDs, except that names are tried in both "First
		/// Last" and "Last, First" forms. For All, the predicate ORs a name substring, an employee
		/// number prefix, the prefix of each word and comma part, and a job prefix. The single |
		/// evaluates every part. Example: "Smith, John" split at spaces gives "Smith," and "John",
		/// so filter "smi" matches Last and "jo" matches First in either form.
		/// </summary>
		public static int[] GetExtensiveFilteredEmployeeIDs(string filterValue, string searchBy)
		{
			if (string.IsNullOrWhiteSpace(filterValue))
				return EmployeeList.Employees.Select(x => x.EmployeeID).ToArray();

			Func<Employee, bool> f;

            if (searchBy.Equals(CommonStrings.All))
                f = e => e.Name.ToLower().Contains(filterValue.ToLower())
                | e.EmployeeNumer.ToLower().StartsWith(filterValue.ToLower())
                | (e.Name.Split(' ').Any() && e.Name.Split(' ')[0].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                | (e.Name.Split(' ').Any() && e.Name.Split(' ').Count() > 1 && e.Name.Split(' ')[1].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower()))
                | (e.Name.Split(',').Any() && e.Name.Split(',')[0].Replace(",", "").ToLower().StartsWith(filterValue.ToLower()))
                | (e.Name.Split(',').Any() && e.Name.Split(',').Count() > 1 && e.Name.Split(',')[1].Replace(",", "").ToLower().StartsWith(filterValue.ToLower()))
                | (!string.IsNullOrEmpty(e.Job) && e.Job.ToLower().StartsWith(filterValue.ToLower()));
			else if (searchBy.Equals(CommonStrings.Name_Full))
				f = e => e.Name.ToLower().Contains(filterValue.ToLower());
            else if (searchBy.Equals(CommonStrings.Last))
                f = e => (e.Name.Split(' ').Any() && e.Name.Split(' ')[0].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower())) || (e.Name.Split(',').Any() && e.Name.Split(',')[0].Replace(",", "").ToLower().StartsWith(filterValue.ToLower()));
            else if (searchBy.Equals(CommonStrings.First))
                f = e => (e.Name.Split(' ').Any() && e.Name.Split(' ').Count() > 1 && e.Name.Split(' ')[1].Replace(" ", "").ToLower().StartsWith(filterValue.ToLower())) || (e.Name.Split(',').Any() && e.Name.Split(',').Count() > 1 && e.Name.Split(',')[1].Replace(",", "").ToLower().StartsWith(filterValue.ToLower()));
            else if (searchBy.Equals(CommonStrings.Job))
				f = e => (!string.IsNullOrEmpty(e.Job) ? e.Job.ToLower().StartsWith(filterValue.ToLower()) : false);
			else if (!String.IsNullOrEmpty(PresentationManager.CostCenterLable1) && searchBy == PresentationManager.CostCenterLable1)
				f = e => (!string.IsNullOrEmpty(e.CostCenter1) ? e.CostCenter1.ToLower().StartsWith(filterValue.ToLower()) : false);
			else
				f = e => e.Name.ToLower().Contains(filterValue.ToLower());

			return EmployeeList.Employees.Where(f).Select(b => b.EmployeeID).ToArray();
		}
    }

    public class SimpleLogHeader
    {
        public string AppVersion { get; set; }

        public string DeviceId { get; set; }

        public string DeviceName { get; set; }

        public string GitVersion { get; set; }

        public bool IsAndroid { get; set; }

        public string ModelInfo { get; set; }
    }
}
