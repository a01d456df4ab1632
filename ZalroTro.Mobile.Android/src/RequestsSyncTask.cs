/*
 * Downloads employee request changes from the time card web service on a background thread,
 * applies them to the local store, then tells the requesting view to reload. OnPreExecute shows a
 * progress dialog on the UI thread. DoInBackground fetches the requests and the deleted IDs since
 * the stored stamp and writes both. OnPostExecute dismisses the dialog and either calls LoadView
 * on the callback or shows an error box with a retry.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using Java.Lang;
using WebService;
using static ZalroTro.Mobile.Android.Classes.CustomMessageBox;

namespace ZalroTro.Mobile.Android
{
    public class RequestsSyncTask : global::Android.OS.AsyncTask
    {
        Activity _context;
        CustomProgressDialog _progressDialog;
        /// <summary>
        /// The constructor value is replaced in OnPreExecute, which sets it to true in both
        /// branches. As a result, every run dismisses its dialog, and every successful run reaches
        /// the callback check.
        /// </summary>
        bool ShowProgress = false;
        IRequestsAsyncResponse _responseIF;
        WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        /// <summary>
        /// Saved by DoInBackground for the retry in the error box.
        /// </summary>
        Java.Lang.Object[] paramters;

        public RequestsSyncTask(Activity context, WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService, bool showProgress, IRequestsAsyncResponse callbackIF = null)
        {
            _context = context;
            this._timeCardService = timeCardService;
            _responseIF = callbackIF;
            ShowProgress = showProgress;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;
            try
            {
                // The server time is read first and handed to the refresh last. After any failure
                // the old stamp stays, and the next sync asks again from it.
                var serverTime = _timeCardService.GetServerDateTime();
                var systemModule = DataContext.GetSystemModule(SystemModuleType.EmployeeRequests);
                DateTime? yearMonth = null;
                // systemModule may be null when nothing is stored for the module; the stamp then
                // stays null.
                if (systemModule != null)
                {
                    yearMonth = systemModule.LastUpdate;
                }



                var serverResult = _timeCardService.GetEmployeeRequestList(paramters[0].ToString(), paramters[1].ToString(), paramters[2].ToString(), yearMonth);

                var requestIDs = _timeCardService.GetDeleteRequestForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, yearMonth);

                // Deleted IDs are queried with the same stamp as the download, and applied before
                // the refreshed list is written.
                DataContext.DeleteRequestRecords(requestIDs); //Removes any records that have been deleted on the server

                // A failure in any call, deletion, parse or refresh is caught below and returns
                // "Error". The refresh with serverTime runs only after every earlier step has
                // succeeded.
                var requestCollection = ZalroTro.Presentation.Mobile.Helper.DeSerializeGenericList<EmployeeRequest>(serverResult);
                DataContext.RefreshRequestsTable(requestCollection, serverTime);

                return "";
            }
            catch (System.Exception)
            {
                return "Error";
            }
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (!result.ToString().StartsWith("Error"))
            {
                if (ShowProgress)
                {
                    UITools.SafelyDismissDialog(_context, _progressDialog);
                    // LoadView runs only after a successful sync and only when a callback was
                    // given.
                    if(_responseIF != null)
                    {
                        _responseIF.LoadView();
                    }
                    
                }//end of if

            }//end of if
            else
            {
                if (ShowProgress)
                {
                    UITools.SafelyDismissDialog(_context, _progressDialog);
                }

                 // Cancel closes the host activity. Try Again builds a new MyTimeCardService and a
                 // new task, because an AsyncTask instance runs only once, and passes the same
                 // progress flag, callback and saved parameters; the new task shows its own
                 // dialog.
                 messageBox = new ZalroTro.Mobile.Android.Classes.CustomMessageBox(
                    _context,
                    "Error",
                    "Server Communication Error!",
                    MessageType.Error, true, true,
                    false, "Cancel", "Try Again",
                    false,
                    new Action(
                        delegate
                        {
                            _context.Finish();
                        }),
                        new Action(
                        delegate
                        {
                            UITools.SafelyDismissDialog(_context, _progressDialog);
                            _timeCardService = new MyTimeCardService();
                            RequestsSyncTask requestsSyncTask = new RequestsSyncTask(_context, _timeCardService, ShowProgress, _responseIF);
                            requestsSyncTask.Execute(paramters);
                        }),
                        null, false);
                messageBox.Show();
            }//end of else
        }

        ZalroTro.Mobile.Android.Classes.CustomMessageBox messageBox;


        /// <summary>
        /// Runs on the UI thread before DoInBackground. The dialog text depends on the stored
        /// request stamp: when none is stored, the first-time message is shown.
        /// </summary>
        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            var systemModule = DataContext.GetSystemModule(SystemModuleType.EmployeeRequests);
            if (systemModule == null || systemModule.LastUpdate == null)
            {
                ShowProgress = true;
                _progressDialog = new CustomProgressDialog(_context, "Loading Data First Time In Progress...");
            }
            else
            {
                ShowProgress = true;
                _progressDialog = new CustomProgressDialog(_context, "Loading Requests In Progress...");
            }

            _progressDialog.Show();
        }
    }
}
