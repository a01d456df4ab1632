/*
 * Downloads an employee's accrual balances and planned absences from the time card web service on
 * a background thread and rewrites the local tables with them. OnPreExecute shows a blocking
 * progress dialog when the AbsenceUpdate module has no last-update time, and otherwise swaps the
 * sync button for a refresh indicator. DoInBackground calls the service and updates the local
 * store. OnPostExecute hides the indicators, then either reloads the calling screen or offers a
 * retry. The Execute arguments are kept so that a retry can reuse them.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using System;
using System.Linq;
using WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android
{
    public class AccrualsSyncTask : AsyncTask
    {
        Activity _context;
        CustomProgressDialog _progressDialog;
        ImageView _refreshProgress;
        ITimeOffAsyncResponse _responseIF;
        /// <summary>
        /// Holds the Execute arguments so the retry in OnPostExecute can start a new task with the
        /// same values.
        /// </summary>
        Java.Lang.Object[] paramters;
        CustomMessageBox messageBox;
        Button btnSync;

        /// <summary>
        /// Only context is required; refreshProgress and btnSync are toggled together in
        /// OnPreExecute and RemoveOverlay.
        /// </summary>
        public AccrualsSyncTask(Activity context, ImageView refreshProgress = null, CustomProgressDialog _progressDialog = null, Button btnSync = null, ITimeOffAsyncResponse callbackIF = null)
        {
            _context = context;
            _responseIF = callbackIF;
            _refreshProgress = refreshProgress;
            this._progressDialog = _progressDialog;
            this.btnSync = btnSync;
        }

        /// <summary>
        /// Expects at least three parameters, whose string forms lead both list calls. Returns ""
        /// on success, and "Error" on any exception or when the accrual reply begins with "Not".
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;
            try
            {
                using (TimeCardService timeCardService = new TimeCardService())
                {
                    // Server time is read first and stamped on both refreshed tables.
                    DateTime currentDateTime = timeCardService.GetServerDateTime();
                    string accruals = timeCardService.GetEmployeeAccrualList(@params[0].ToString(), @params[1].ToString(), @params[2].ToString());
                    // A reply beginning with "Not" is treated as a failure message rather than
                    // data, so nothing local is changed.
                    if (accruals.StartsWith("Not"))
                    {
                        return "Error";
                    }
                    else
                    {
                        DataContext.RefreshAccrualsTable(Helper.DeSerializeGenericList<EmployeeAccrual>(accruals), currentDateTime);
                    }

                    SystemModule AbsenceUpdateSystemModule = DataContext.GetSystemModule(SystemModuleType.AbsenceUpdate);
                    // This default applies only when the module record is missing; a record whose
                    // LastUpdate is null passes null on instead.
                    DateTime? lastUpdateTime = new DateTime(1990, 1, 1);
                    if (AbsenceUpdateSystemModule != null)
                    {
                        lastUpdateTime = AbsenceUpdateSystemModule.LastUpdate;
                    }

                    // The accrual reply is deserialized a second time to collect its
                    // DivisionPTOAccrualId values, which narrow the absence query.
                    var array = (from a in Helper.DeSerializeGenericList<EmployeeAccrual>(accruals) select a.DivisionPTOAccrualId).ToArray();

                    string plannedAbsence = timeCardService.GetEmployeeAbsenceList(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), array, lastUpdateTime);
                    // The deletion query uses the GlobalContext credentials rather than the task
                    // parameters. The returned ids are removed locally before the new absence list
                    // is written.
                    int[] accrualIds = timeCardService.GetDeleteAbsenceForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastUpdateTime);
                    DataContext.DeleteAbsenceRecords(accrualIds);
                    DataContext.RefreshAbsenceTable(Helper.DeSerializeGenericList<EmployeeAbsence>(plannedAbsence), currentDateTime, true);

                    return "";
                }
            }
            catch (Exception)
            {
                // Every failure, including a failed service call, becomes the same "Error" result,
                // so OnPostExecute shows the retry prompt.
                return "Error";
            }
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            // Any result not starting with "Error" counts as success, including the empty string.
            if (!result.ToString().StartsWith("Error"))
            {
                RemoveOverlay();
                // This is an exact type match, so a subclass of TimeOffListActivity falls through
                // to the callback.
                if (_context.GetType() == typeof(TimeOffListActivity))
                {
                    ((TimeOffListActivity)_context).LoadView();
                }
                else if (_responseIF != null)
                {
                    _responseIF.LoadView();
                }
            }
            else
            {
                RemoveOverlay();
                this.messageBox = new CustomMessageBox(_context
                    , "Error"
                    , "Server Communication Error!"
                    , CustomMessageBox.MessageType.Error
                    , true
                    , true
                    , false
                    , "Cancel"
                    , "Try Again"
                    , false
                    , cancelEvent: () =>
                    {
                        // Cancelling closes the whole calling activity.
                        _context.Finish();
                    }
                    , okEvent: () =>
                    {
                        // A new task is built because an AsyncTask instance can be executed only
                        // once.
                        AccrualsSyncTask task = new AccrualsSyncTask(_context
                            , _refreshProgress
                            , _progressDialog
                            , btnSync
                            , _responseIF
                        );
                        task.Execute(paramters);
                    }
                );
                this.messageBox.Show();
            }
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            SystemModule AbsenceUpdateSystemModule = DataContext.GetSystemModule(SystemModuleType.AbsenceUpdate);
            // A missing or never-stamped module gets the full dialog; later refreshes get the
            // small indicator.
            if (AbsenceUpdateSystemModule == null || !AbsenceUpdateSystemModule.LastUpdate.HasValue)
            {
                _context.RunOnUiThread(() =>
                {
                    if (_progressDialog != null)
                    {
                        _progressDialog.Show();
                    };
                });
            }
            else if (_refreshProgress != null)
            {
                _context.RunOnUiThread(() =>
                {
                    btnSync.Visibility = ViewStates.Gone;
                    _refreshProgress.Visibility = ViewStates.Visible;
                });
            }
        }

        void RemoveOverlay()
        {
            // Posting to the UI thread keeps the view changes on that thread, whichever thread
            // calls this.
            _context.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(_context, _progressDialog);

                if (_refreshProgress != null)
                {
                    btnSync.Visibility = ViewStates.Visible;
                    _refreshProgress.Visibility = ViewStates.Gone;
                }
            });
        }
    }
}
