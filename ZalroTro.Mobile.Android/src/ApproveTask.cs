/*
 * Sends a time card approval to the web service off the UI thread, showing a progress dialog from
 * OnPreExecute until OnPostExecute finishes. DoInBackground picks the plain call or the signature
 * call from the sixth parameter, and returns the approval flag, or null when the call throws. On
 * null, OnPostExecute offers two choices: Cancel finishes the activity, and Try Again starts a
 * fresh task with the same parameters. Otherwise it passes the flag to the callback.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using WebService;
using WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android
{
    public class ApproveTask : AsyncTask
    {
        private readonly Activity _context;
        private CustomProgressDialog _progressDialog;
        public ITimeCardAsyncResponse _responseIF = null;
        private TimeCardService _timeCardService;
        /// <summary>
        /// Kept so the Try Again path can rerun a new task with exactly the arguments this one
        /// received.
        /// </summary>
        private Java.Lang.Object[] paramters;
        private CustomMessageBox messageBox;

        public ApproveTask(Activity context, TimeCardService timeCardService, ITimeCardAsyncResponse callbackIF = null)
        {
            _context = context;
            _timeCardService = timeCardService;
            _responseIF = callbackIF;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;

            try {
                // Expects six parameters: three strings, an int, a bool and a signature string. An
                // empty signature selects the call without one.
                if (string.IsNullOrEmpty (@params [5].ToString ()))
                {
                    _timeCardService.UpdateTimeCardApproved (@params [0].ToString (), @params [1].ToString (), @params [2].ToString (), Convert.ToInt32 (@params [3]), Convert.ToBoolean (@params [4]));
                }
                else {
                    _timeCardService.UpdateTimeCardApprovedWithSignature(@params [0].ToString (), @params [1].ToString (), @params [2].ToString (), Convert.ToInt32 (@params [3]), Convert.ToBoolean (@params [4]), @params [5].ToString ());
                }
            }
            catch (Exception)
            {
                return null;
            }


            // Echoes the boolean sent at index 4. Because it is non-null, it also tells
            // OnPostExecute that the call succeeded, even when the flag is false.
            return (Java.Lang.Object)(bool)@params [4];
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (result == null) {
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again", false, () =>
                {
                    _context.Finish();
                }, () =>
                {
                    UITools.SafelyDismissDialog(_context, _progressDialog);
                    // The retry gets a new MyTimeCardService instance and a new task, since an
                    // AsyncTask instance can be executed only once.
                    _timeCardService = new MyTimeCardService();
                    ApproveTask asyncTask = new ApproveTask(_context, _timeCardService, _responseIF);
                    asyncTask.Execute(paramters);
                }, null, false);
                messageBox.Show ();
            }

            if (_responseIF != null && result != null)
            {
                _responseIF.UpdateButton((bool)result);
            }

            UITools.SafelyDismissDialog(_context, _progressDialog);
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            _progressDialog = new CustomProgressDialog(_context, "Approving In Progress...");
            _progressDialog.Show();
        }

    }
}
