/*
 * Loads a full payroll on a background thread through `MyTimeCardService.GetPayrollFull`, showing
 * a progress dialog meanwhile. `AsyncTask` runs `OnPreExecute`, `DoInBackground` and
 * `OnPostExecute` in that order. On success, the parsed `Payroll` is stored in `GlobalContext` and
 * the calling `SupervisorTimeSheet` reloads its time card. On failure, an error box offers Cancel,
 * which finishes the activity, or Try Again, which reruns a new task with the same parameters.
 */
using System;
using Android.OS;
using ZalroTro.Presentation.Mobile;
using Android.App;

using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;

using ZalroTro.Mobile.Android.Tools;
using System.Web.Services.Protocols;
using Android.Content;

using WebService;
using ZalroTro.Mobile.Shared;

namespace ZalroTro.Mobile.Android
{
    public class SupervisorPayrollTask : AsyncTask
    {

        Activity _context;
        CustomProgressDialog _progressDialog;
        MyTimeCardService _timeCardService;
        /// <summary>
        /// Keeps the execute arguments so the Try Again action can pass them unchanged to a new
        /// task.
        /// </summary>
        Java.Lang.Object[] paramters;
        ZalroTro.Mobile.Android.Classes.CustomMessageBox messageBox;

        public SupervisorPayrollTask(Activity context, MyTimeCardService timeCardService)
        {
            _context = context;
            _timeCardService = timeCardService;
        }


        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {

            // Callers must pass three values used as strings followed by two ints. A wrong count
            // or type throws inside the `try` and ends as "Not".
            paramters = (@params);

            string result = "";

            try
            {

                result = _timeCardService.GetPayrollFull(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), (int)@params[3], (int)@params[4]);

            }
            catch (Exception)
            {
                // Any exception becomes the string "Not", the failure marker that `OnPostExecute`
                // checks for.
                return "Not";
            }

            return result;

        }


        protected override void OnPostExecute(Java.Lang.Object result)
        {

            base.OnPostExecute(result);
            // The progress dialog is dismissed first, on both the success and error paths.
            UITools.SafelyDismissDialog(_context, _progressDialog);

            // Every result whose text starts with "Not" takes the error path, not only the exact
            // marker.
            if (!result.ToString().StartsWith("Not"))
            {

                // The payroll is stored in `GlobalContext.Context` first; then `CurrentPayrollID`
                // is taken from `GlobalContext.ActivePayrollObject`. The context is cast to
                // `SupervisorTimeSheet`, so this task must be started from that activity.
                GlobalContext.Context[Constants.ActivePayrollObject] = Payroll.GetInstance(result.ToString());
                GlobalContext.PresentationManager.CurrentPayrollID = GlobalContext.ActivePayrollObject.CurrentPayrollID;

                ((SupervisorTimeSheet)_context).ReloadTimeCard();

            }
            else
            {

                //Create error Alert, with retry button which runs the task again
                messageBox = new ZalroTro.Mobile.Android.Classes.CustomMessageBox(_context,
                                           "Error",
                                           "Server Communication Error!",
                                           CustomMessageBox.MessageType.Error,
                                            true, true, false, "Cancel", "Try Again", false, () => _context.Finish(),
                                            () =>
                                            {
                                                UITools.SafelyDismissDialog(_context, _progressDialog);

                                                // An `AsyncTask` can be executed only once, so a
                                                // retry needs a new task, and it also gets a new
                                                // service wrapper.
                                                _timeCardService = new MyTimeCardService(); //Recreate Web Service Wrapper
                                                SupervisorPayrollTask parseTask = new SupervisorPayrollTask(_context, _timeCardService); //Recreate the instance
                                                parseTask.Execute(paramters);

                                            }, null, false);
                messageBox.Show();


            }


        }


        protected override void OnPreExecute()
        {

            base.OnPreExecute();

            // Created here, on the UI thread, before the background work starts, and dismissed in
            // `OnPostExecute` or by the retry action.
            _progressDialog = new CustomProgressDialog(_context, "Loading Pay Period In Progress..");
            _progressDialog.Show();


        }


    }

}
