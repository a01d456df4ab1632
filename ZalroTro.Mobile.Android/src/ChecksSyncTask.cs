/*
 * Runs a background sync of pay-history checks from the time card web service into the local
 * database, with a progress dialog and a retry prompt on failure. OnPreExecute shows the dialog on
 * the UI thread. DoInBackground keeps the execute arguments and calls LoadChecks. OnPostExecute
 * dismisses the dialog, then either calls the callback's LoadView or shows an error box. The
 * module's LastUpdate is the cutoff for both the changed-check download and the list of checks to
 * delete, and the saved arguments let a retry build a new task with the same input.
 */
using System;
using AuditApp.Android;
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using WebService;
using WebService.ZalroTroMobileTimeCardService;
using Helper = ZalroTro.Presentation.Mobile.Helper;

using Java.Lang;


namespace ZalroTro.Mobile.Android
{
    public class ChecksSyncTask : AsyncTask
    {
        private Activity _context;
        private CustomProgressDialog _progressDialog;
        private IPayHistoryAsyncResponse _responseIF;
        private TimeCardService _timeCardService;
        /// <summary>
        /// OnPreExecute sets this to true in both of its branches, so the value given to the
        /// constructor is replaced before OnPostExecute reads it.
        /// </summary>
        private bool ShowProgress = false;
        /// <summary>
        /// Kept so that the Try Again action can pass the same arguments to a new task.
        /// </summary>
        private Java.Lang.Object[] paramters;
        private ZalroTro.Mobile.Android.Classes.CustomMessageBox messageBox;

        
        public ChecksSyncTask(Activity context, TimeCardService timeCardService, bool showProgress, IPayHistoryAsyncResponse callbackIF = null)
        {
            this._context = context;
            this._timeCardService = timeCardService;
            this._responseIF = callbackIF;
            ShowProgress = showProgress;
        }

        /// <summary>
        /// The first three params are turned into strings for the pay history request, so at least
        /// three are required. The method returns an empty string on success and "Error" when
        /// anything throws, which is what OnPostExecute tests for.
        /// </summary>
        public static Java.Lang.Object LoadChecks(TimeCardService _timeCardService, params Java.Lang.Object[] @params)
        {
            try
            {
                // Read before any data is fetched and passed to RefreshCheckTable at the end.
                var serverDateTime = _timeCardService.GetServerDateTime();

                var dataModule = DataContext.GetSystemModule(SystemModuleType.IndividualPayStub);
                // Stays null when there is no module record, and the same value is the date for
                // both service calls below.
                DateTime? tempDate = null;
                if (dataModule != null)
                    tempDate = dataModule.LastUpdate;

                var jsonUpdatedList = _timeCardService.GetEmployeePayHistoryList(@params[0].ToString(),
                    @params[1].ToString(), @params[2].ToString(), null, null, tempDate);

                // Deletions are applied before the refresh, so removed checks are gone before the
                // updated list is written.
                int[] deleteChecks =
_timeCardService.GetDeletePayHistoryChecksForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password,
             GlobalContext.UserType, tempDate);

                DataContext.DeleteChecksRecords(deleteChecks);


                DataContext.RefreshCheckTable(Helper.DeSerializeGenericList<Check>(jsonUpdatedList),serverDateTime);

                return "";
            }
            catch (System.Exception)
            {
                return "Error";
            }
        }

        /// <summary>
        /// Runs on the worker thread; the arguments are stored first so a retry can reuse them even
        /// if loading fails.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;
            return LoadChecks(_timeCardService, @params);
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            // An empty result means success; "Error" takes the else branch.
            if (!result.ToString().StartsWith("Error"))
            {
                if (ShowProgress)
                {
                    UITools.SafelyDismissDialog(this._context, _progressDialog);
                    if (this._responseIF != null)
                    {
                        this._responseIF.LoadView();

                    }
                }
            }
            else
            {
                if (ShowProgress)
                {
                    UITools.SafelyDismissDialog(this._context, _progressDialog);
                }

                // Cancel finishes the activity. Try Again closes the dialog and starts a new task
                // with a new MyTimeCardService, the same flags and callback, and the saved
                // arguments, because an AsyncTask instance can run only once.
                messageBox = new ZalroTro.Mobile.Android.Classes.CustomMessageBox(this._context, "Error",
                      "Server Communication Error!", ZalroTro.Mobile.Android.Classes.CustomMessageBox.MessageType.Error, true, true, false, "Cancel",
                      "Try Again", false, () =>
                      {
                          this._context.Finish();
                      }, () =>
                      {
                          UITools.SafelyDismissDialog(this._context, _progressDialog);

                          _timeCardService = new MyTimeCardService();
                          var checksyncTask = new ChecksSyncTask(_context, _timeCardService, ShowProgress, _responseIF);
                          checksyncTask.Execute(paramters);
                      });
                messageBox.Show();

            }
        }

        /// <summary>
        /// Both branches create and show a progress dialog; they differ only in its message.
        /// </summary>
        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            var dataModule = DataContext.GetSystemModule(SystemModuleType.IndividualPayStub);
            // A null LastUpdate means no sync has run yet, which picks the first-time message;
            // a missing module record is treated the same way.
            if (dataModule == null || dataModule.LastUpdate == null)
            {
                ShowProgress = true;
                _progressDialog = new CustomProgressDialog(_context, "Loading Data First Time In Progress");
                _progressDialog.Show();
            }
            else
            {
                ShowProgress = true;
                _progressDialog = new CustomProgressDialog(_context, "Loading  Checks In Progress");
                _progressDialog.Show();
            }
        }

    }
}
