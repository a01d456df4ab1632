using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using System.Collections.Generic;
using System.Linq;

namespace BriteLio.TimeAttendance.Mobile.UI.Shared
{
    /// <summary>
    /// A presenter for getting employee accruals and determining if a cached object is up to date.
    /// </summary>
    public class AccrualsPresenter
    {
        public enum BackgroundImageType
        {
            Avalible,
            Used,
            Allowed
        }
        //View
        private IAccrualsView _view;

        public AccrualsPresenter(IAccrualsView view) {
            _view = view;
        }

        //Gets all employee accruals from the cache
        public List<EmployeeAccrual> GetAccrualsList() {
            using (var connection = new DataContext().GetDataContextConnection()) {
                // Returns every cached accrual, with no filter.
                return connection.Table<EmployeeAccrual>().Select(a => a).ToList();
            }
        }

        /// <summary>
        /// Only records the entry time. Unlike the other presenters, it does not call LoadView.
        /// </summary>
        public void OnInitilizePreseneter() {
            //Change the time that user has initialized this module.

            DataContext.UpdateSystemModuleEntered(SystemModuleType.Accruals);
        }

        /// <summary>
        /// Determines if the cached list of employee accruals are up to date by comparing last entered time to last updated time
        /// </summary>
        /// <returns><c>true</c>, if accruals are updated, <c>false</c> if accruals need to be refreshed</returns>
        public bool Updated() {
            // Returns false when there is no Accruals record, when LastUpdate is null, or when
            // LastUpdate is earlier than DataContext.GetSystemRecord().Entered. Otherwise it
            // returns true.
            SystemModule _accrualsUpdateRecord;

            using (var connection = new DataContext().GetDataContextConnection()) {
                _accrualsUpdateRecord = connection.Table<SystemModule>().Where(a => a.ModuleType == (int)SystemModuleType.Accruals).FirstOrDefault();
                connection.Close();
                if (_accrualsUpdateRecord == null) return false;

                if (_accrualsUpdateRecord == null || _accrualsUpdateRecord.LastUpdate == null || _accrualsUpdateRecord.LastUpdate < DataContext.GetSystemRecord().Entered)
                    return false;

                return true;
            }
        }
    }
}
