using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace BriteLio.TimeAttendance.Mobile.UI.Shared
{
    /// <summary>
    /// A presenter for getting and managing of employee absences and determining if a cached object is up to date
    /// </summary>
    public class AbsencePresenter
    {
        public const string Id = "Id";

        //An instance of the AbsenceView
        private IAbsenceView _view;

        public AbsencePresenter(IAbsenceView view) {
            _view = view;
        }

        //Gets all employee absences from cache
        public List<EmployeeAbsence> GetAbsenceList() {
            using (var connection = new DataContext().GetDataContextConnection()) {

                //If AccrualID is 0, has not been specified. Return all Absences
                if (_view.DivisionPTOAccrualID == 0) {
                    // A DivisionPTOAccrualID of 0 means no accrual was chosen, so all absences are
                    // returned. Any other value keeps only absences whose AccrualPolicyID equals
                    // it.
                    return connection.Table<EmployeeAbsence>().Select(a => a).ToList();
                }

                //Else return all absences that match that PTOAccrualID
                else
                    return connection.Table<EmployeeAbsence>().Where(a => a.AccrualPolicyID == _view.DivisionPTOAccrualID).ToList();
            }
        }

        //Gets an accrual from the cache of a certain division PTO Accrual ID
        public EmployeeAccrual GetAccrual() {
            using (var connection = new DataContext().GetDataContextConnection()) {
                // Returns the first cached accrual with this ID, or null when none is cached.
                return connection.Table<EmployeeAccrual>().Where(a => a.DivisionPTOAccrualId == _view.DivisionPTOAccrualID).FirstOrDefault();
            }
        }

        //Sorts the absences into disctionary, allowing them to be sorted by status and placed into cycleable items in the recyler view
        public Dictionary<int, System.Collections.Generic.List<EmployeeAbsence>> GetSortedData(List<EmployeeAbsence> values) {
            Dictionary<int, List<EmployeeAbsence>> _dictionary = new Dictionary<int, List<EmployeeAbsence>>();

            List<EmployeeAbsence> _values = new List<EmployeeAbsence>();
            int Key = -1;

            // Grouping relies on this ordering: equal statuses must be adjacent so that each
            // status is added once. Statuses [1,3,1] give {1:[2 items], 3:[1 item]}. Empty input
            // returns an empty dictionary.
            foreach (EmployeeAbsence emp_absence in values.OrderBy(a => a.Status)) {
                if (emp_absence.Status != Key) {
                    _values = new List<EmployeeAbsence>();
                    Key = emp_absence.Status;
                    _dictionary.Add(Key, _values);
                }
                _values.Add(emp_absence);
            }

            return _dictionary;
        }

        /// <summary>
        /// Gets accrual name for top display text for the absence view
        /// </summary>
        /// <returns>The accrual name.</returns>
        public string GetTopDisplayText() {
            // With a nonzero ID, an accrual for that ID must be cached, because GetAccrual's
            // result is dereferenced here.
            if (_view.DivisionPTOAccrualID != 0) {
                return DataContext.GetAccrualDisplay(GetAccrual().DivisionPTOAccrualId);
            }

            else 
            return "Absence Requests";
        }

        /// <summary>
        /// Records the Absence entry time before the view loads, so Updated compares against this
        /// visit.
        /// </summary>
        public void OnInitilizePreseneter() {
            //Change the time that user has initialized this module.
            DataContext.UpdateSystemModuleEntered(SystemModuleType.Absence);

            //Initializes the view Start
            _view.LoadView();
        }

        /// <summary>
        /// Determines if the cached list of employee absences are up to date by comparing last entered time to last updated time
        /// </summary>
        /// <returns><c>true</c>, if absences are updated, <c>false</c> if absences need to be refreshed</returns>
        public bool Updated() {
            // Returns false when there is no Absence record, when LastUpdate is null, or when
            // LastUpdate is earlier than DataContext.GetSystemRecord().Entered. Otherwise it
            // returns true.
            SystemModule _absencesUpdateRecord;

            using (var connection = new DataContext().GetDataContextConnection()) {
                _absencesUpdateRecord = connection.Table<SystemModule>().Where(a => a.ModuleType == (int)SystemModuleType.Absence).FirstOrDefault();
                connection.Close();
                if (_absencesUpdateRecord == null) return false;

                if (_absencesUpdateRecord == null || _absencesUpdateRecord.LastUpdate == null || _absencesUpdateRecord.LastUpdate < DataContext.GetSystemRecord().Entered)
                    return false;

                return true;
            }
        }
    }
}
