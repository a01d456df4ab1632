/*
 * Sends a payroll restart request to TimeCardService on a background thread while a progress
 * dialog is shown. OnPreExecute shows the dialog, DoInBackground calls the service, and
 * OnPostExecute dismisses the dialog. It then either runs the success callback or shows an error
 * box. In that box, Cancel finishes the activity and Try Again starts a fresh task with the same
 * parameters.
 */
using System;
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using WebService.ZalroTroMobileTimeCardService;
using static ZalroTro.Mobile.Android.Classes.CustomMessageBox;

namespace ZalroTro.Mobile.Android
{
    public class PayrollRestartTask : AsyncTask
    {
        Activity activity;
        System.Action didSucceedAction;
        /// <summary>
        /// Saved in DoInBackground so that Try Again can resend exactly the same arguments.
        /// </summary>
        Java.Lang.Object[] parameters;
        CustomProgressDialog progressDialog;

        CustomMessageBox messageBox;
        public PayrollRestartTask(Activity _activity, System.Action _didSucceedAction)
        {
            activity = _activity;
            didSucceedAction = _didSucceedAction;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            parameters = @params;

            try
            {
                var result = "";
                using (TimeCardService CardService = new TimeCardService())
                {
                    // Needs at least four parameters: the first three are passed as strings and
                    // the fourth is converted to int. With fewer items, the index exception is
                    // caught and the call reports "Error".
                    result = CardService.RestartPayrollProcess(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), System.Convert.ToInt32(@params[3]));
                }
                return result;
            }
            catch (Exception)
            {
                // Any failure becomes the same "Error" prefix that OnPostExecute checks, so
                // service errors and exceptions are handled alike.
                return "Error";
            }
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            UITools.SafelyDismissDialog(activity, progressDialog);
            if (!result.ToString().StartsWith("Error"))
            {
               didSucceedAction();
            }
            else
            {
                messageBox = new CustomMessageBox(activity,
                    "Error", "Server Communication Error!", MessageType.Error, true, true, false,
                    "Cancel", "Try Again", false, () =>
                    {
                        activity.Finish();
                    }, () =>
                    {
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // A new task is created because an AsyncTask instance can only be executed
                        // once.
                        var startPayroll = new PayrollRestartTask(activity, didSucceedAction);
                        startPayroll.Execute(parameters);
                    }, null, false);
                messageBox.Show();
            }
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            progressDialog = new CustomProgressDialog(activity, "Restarting Payroll in Progress...");
            progressDialog.Show();
        }
    }
}
