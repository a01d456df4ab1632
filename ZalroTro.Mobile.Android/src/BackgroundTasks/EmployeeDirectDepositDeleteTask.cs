/*
 * Deletes one employee direct deposit on the server from a background AsyncTask. The call is
 * wrapped in a progress dialog and, when it fails, in an error box that can either retry with the
 * same arguments or close the activity. Only an exception marks failure; on success the caller's
 * action runs on the UI thread.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using WebService;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class EmployeeDirectDepositDeleteTask : global::Android.OS.AsyncTask
    {
        private Action action;
        private Activity activity;
        Java.Lang.Object[] parameters;
        private CustomProgressDialog progressDialog;
        private CustomMessageBox messageBox;

        public EmployeeDirectDepositDeleteTask(Activity context, Action _action)
        {
            activity = context;
            action = _action;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // Saved before the call so the okEvent retry can pass exactly the same arguments to a
            // new task.
            parameters = @params;
            try
            {
                using (var ts = new MyTimeCardService())
                {
#pragma warning disable 219 // assigned but its value is never used
                    // The fourth parameter must parse as an int. A parse failure, a missing
                    // parameter or any service exception becomes the "Error" result, and the reply
                    // string is ignored.
                    string response = ts.DeleteEmployeeDirectDeposit(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), int.Parse(@params[3].ToString()));
#pragma warning restore 219
                }
                return "";
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
                return "Error";
            }
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            UITools.SafelyDismissDialog(activity, progressDialog);
            // Only results starting with "Error" count as failure; this task returns either that
            // or an empty string.
            if (result.ToString().StartsWith("Error"))
            {
                messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false, cancelEvent: () =>
                    {
                        activity.Finish();
                    }, okEvent: () =>
                    {
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // An AsyncTask can run only once, so the retry creates a new instance,
                        // which shows its own dialog in OnPreExecute.
                        EmployeeDirectDepositDeleteTask task = new EmployeeDirectDepositDeleteTask(activity, action);
                        task.Execute(parameters);
                    }, neutralEvent: null);
                messageBox.Show();
            }
            else
            {
                action();
            }
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            progressDialog = new CustomProgressDialog(activity, "Deleting Direct Deposit In Progress...");
            progressDialog.Show();
        }
    }
}
