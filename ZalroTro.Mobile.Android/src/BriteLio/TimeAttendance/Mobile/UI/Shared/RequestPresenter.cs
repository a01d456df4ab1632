using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using System.Collections.Generic;
using System.Linq;

namespace BriteLio.TimeAttendance.Mobile.UI.Shared
{
    /// <summary>
    /// A presenter for getting and managing of employee requests and determining if a cached object is up to date
    /// </summary>
    public class RequestPresenter
    {
        public const string Id = "Id";

        //The RequestView
        private IRequestView _view;

        public RequestPresenter(IRequestView view) {
            _view = view;
        }

        //Gets all employee requests from cache
        public List<EmployeeRequest> GetRequestList() {
            using(var connection = new DataContext().GetDataContextConnection()) {
                return connection.Table<EmployeeRequest>().Select(a => a).ToList();
            }
        }

        //Sorts the request into disctionary, allowing them to be sorted by status and placed into cycleable items in the recyler view
        public Dictionary<int, System.Collections.Generic.List<EmployeeRequest>> GetSortedData(List<EmployeeRequest> values) {
            Dictionary<int, List<EmployeeRequest>> _dictionary = new Dictionary<int, List<EmployeeRequest>>();

            List<EmployeeRequest> _values = new List<EmployeeRequest>();
            // Holds the status of the group currently being filled; it is -1 before any item is
            // read.
            int Key = -1;

            // Grouping relies on this ordering: equal statuses must be adjacent so that each
            // status opens exactly one group. A repeated key would make Add throw. Statuses
            // [2,0,2,1] give {0:[1 item], 1:[1 item], 2:[2 items]}. Within a group, items keep
            // their input order because OrderBy is stable. Empty input returns an empty
            // dictionary.
            foreach (EmployeeRequest emp_requ in values.OrderBy(a => a.Status)) {
                if (emp_requ.Status != Key) {
                    _values = new List<EmployeeRequest>();
                    Key = emp_requ.Status;
                    _dictionary.Add(Key, _values);
                }
                _values.Add(emp_requ);
            }

            return _dictionary;
        }

        /// <summary>
        /// Same grouping as GetSortedData, with the same ordering requirement and output.
        /// </summary>
        public Dictionary<int, System.Collections.Generic.List<EmployeeRequest>> GetSortedDataRemastered(List<EmployeeRequest> values) {
            Dictionary<int, List<EmployeeRequest>> _dictionary = new Dictionary<int, List<EmployeeRequest>>();

            List<EmployeeRequest> _values = new List<EmployeeRequest>();
            int Key = -1;

            foreach (EmployeeRequest emp_requ in values.OrderBy(a => a.Status)) {
                if (emp_requ.Status != Key) {
                    _values = new List<EmployeeRequest>();
                    Key = emp_requ.Status;
                    _dictionary.Add(Key, _values);
                }
                _values.Add(emp_requ);
            }

            return _dictionary;
        }

        /// <summary>
        /// Gets the top display text for the request view
        /// </summary>
        /// <returns>The display text.</returns>
        public string GetTopDisplayText() {

            return "Requests";
        }

        /// <summary>
        /// Records the module entry time before the view loads, so Updated compares against this
        /// visit.
        /// </summary>
        public void OnInitilizePreseneter() {
            //Change the time that user has initialized this module.

            DataContext.UpdateSystemModuleEntered(SystemModuleType.Request);

            //Initializes the view
            _view.LoadView();
        }

        /// <summary>
        /// Determines if the cached list of employee requests are up to date by comparing last entered time to last updated time
        /// </summary>
        /// <returns><c>true</c>, if requests are updated, <c>false</c> if requests need to be refreshed</returns>
        public bool Updated() {
            // Returns false when there is no Request record, when LastUpdate is null, or when
            // LastUpdate is earlier than the Entered time from DataContext.GetSystemRecord(). Only
            // a LastUpdate at or after that time counts as current.
            SystemModule _requestsUpdateRecord;

            using(var connection = new DataContext().GetDataContextConnection()) {
                _requestsUpdateRecord = connection.Table<SystemModule>().Where(a => a.ModuleType == (int)SystemModuleType.Request).FirstOrDefault();
                connection.Close();
                if (_requestsUpdateRecord == null) return false;

                if (_requestsUpdateRecord == null || _requestsUpdateRecord.LastUpdate == null || _requestsUpdateRecord.LastUpdate < DataContext.GetSystemRecord().Entered)
                    return false;

                return true;
            }
        }
    }
}
