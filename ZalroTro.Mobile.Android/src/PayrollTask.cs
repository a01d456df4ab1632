/*
 * Loads the payroll for one pay period off the UI thread with Android's AsyncTask. OnPreExecute
 * shows a progress dialog, and DoInBackground calls GetPayroll with the five values passed to
 * Execute. Any exception becomes the result "Not". OnPostExecute closes the dialog, parses a good
 * result into a Payroll kept in GlobalContext, sets the approved banner's visibility and asks the
 * optional callback to reload the time card. On failure, a message box offers Cancel, which closes
 * the activity, or Try Again, which runs a new task with the same values.
 */
using Android.OS;
using Android.Widget;
using System;
using System.Diagnostics;
using Android.App;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using TimeCardService = WebService.ZalroTroMobileTimeCardService.TimeCardService;
using WebService;

namespace ZalroTro.Mobile.Android
{
    public class PayrollTask : AsyncTask
    {
        public ITimeCardAsyncResponse _responseIF;
        private Activity _context;
        private CustomProgressDialog _progressDialog;
        private TimeCardService _timeCardService;
        /// <summary>
        /// Kept so that a retry from the error box can pass the same values to a new task.
        /// </summary>
        private Java.Lang.Object[] paramters;
        private CustomMessageBox messageBox;
        private RelativeLayout _timeCardApproved;

        public PayrollTask(Activity context, TimeCardService timeCardService, RelativeLayout timeCardApproved, ITimeCardAsyncResponse callbackIF = null )
        {           
            _context = context;
            _timeCardService = timeCardService;
            _responseIF = callbackIF;
            _timeCardApproved = timeCardApproved;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params; ;

            string result = "";
            try
            {
                // Execute must be given three values that are converted with ToString, followed by
                // two values cast to Int32, in exactly this order. An invalid cast throws here and
                // also ends up as "Not".
                result = _timeCardService.GetPayroll(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), (Int32)@params[3], (Int32)@params[4]);
            }
            catch (System.Exception ex)
            {
                DataContext.SaveException("PayrollTask.DoInBackground", ex);
                // "Not" is the failure marker that OnPostExecute checks for.
                return "Not";
            }

            return result;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            UITools.SafelyDismissDialog(_context, _progressDialog);
            
            // Any result beginning with "Not" counts as a failure, including text returned by the
            // service itself.
            if (!result.ToString().StartsWith("Not"))
            {
                GlobalContext.Context[Constants.ActivePayrollObject] = Payroll.GetInstance(result.ToString());
                GlobalContext.PresentationManager.CurrentPayrollID = GlobalContext.ActivePayrollObject.CurrentPayrollID;
                _timeCardApproved.Visibility = GlobalContext.ActivePayrollObject.ISEmployeeApproved ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
                if (_responseIF != null)
                {
                    _responseIF.ReloadTimeCard();
                }
                
            }
            else
            {

                // Try Again creates a new task rather than reusing this one, because an AsyncTask
                // instance can only be executed once. It also builds a new MyTimeCardService for
                // that task.
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again", false, () => {
                    _context.Finish();
                }, () => {
                    _timeCardService = new MyTimeCardService();

                    PayrollTask asyncTask = new PayrollTask(_context, _timeCardService, _timeCardApproved, _responseIF);
                    asyncTask.Execute(paramters);

                });

                messageBox.Show();
            }
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            // This runs on the UI thread before DoInBackground starts, and OnPostExecute dismisses
            // the dialog on both success and failure.
            _progressDialog = new CustomProgressDialog(_context, "Loading Pay Period In Progress");
            _progressDialog.Show();
        }        
    }
}
