/*
 * Sends a payroll skip request to TimeCardService off the UI thread while a progress dialog is
 * shown. OnPreExecute shows the dialog, and DoInBackground makes the service call and stores its
 * arguments. OnPostExecute dismisses the dialog on both outcomes. On success it calls
 * didSucceedAction. Otherwise it shows an error box with Cancel, which finishes the activity, and
 * Try Again, which repeats the request.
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
    public class PayrollSkipTask : AsyncTask
    {
        Activity activity;
        System.Action didSucceedAction;
        /// <summary>
        /// Kept from DoInBackground so that a retry can pass the same values to a new task.
        /// </summary>
        Java.Lang.Object[] parameters;
        CustomProgressDialog progressDialog;

        CustomMessageBox messageBox;
        public PayrollSkipTask(Activity _activity, System.Action _didSucceedAction)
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
                    // The first three parameters go to the service as strings and the fourth must
                    // convert to an int. Missing items throw inside the try, which turns them into
                    // "Error".
                    result = CardService.SkipPayrollProcess(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), System.Convert.ToInt32(@params[3]));
                }
                return result;
            }
            catch (Exception)
            {
                // Returning the same prefix that OnPostExecute checks lets exceptions and error
                // replies share one path.
                return "Error";
            }
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            // Failure means a reply beginning with "Error"; any other string, including an empty
            // one, counts as success.
            if (!result.ToString().StartsWith("Error"))
            {
                UITools.SafelyDismissDialog(activity, progressDialog);
                didSucceedAction();
            }
            else
            {
                UITools.SafelyDismissDialog(activity, progressDialog);
                messageBox = new CustomMessageBox(activity,
                    "Error", "Server Communication Error!", MessageType.Error, true, true, false,
                    "Cancel", "Try Again", false, () =>
                    {
                        activity.Finish();
                    }, () =>
                    {
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // A new task is started because an AsyncTask instance can only be executed
                        // once.
                        var startPayroll = new PayrollSkipTask(activity, didSucceedAction);
                        startPayroll.Execute(parameters);
                    }, null, false);
                messageBox.Show();
            }
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            progressDialog = new CustomProgressDialog(activity, "Skipping Payroll in Progress...");
            progressDialog.Show();
        }
    }
}
