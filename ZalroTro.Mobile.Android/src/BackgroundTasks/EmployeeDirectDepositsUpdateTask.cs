/*
 * Submits an added or edited direct deposit to the server from an AsyncTask, with TaskType
 * choosing only the progress message. The call's reply is ignored, so success means only that no
 * exception was thrown. On success the caller's action runs on the UI thread; on failure the user
 * can retry the same request or close the activity.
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
    public class EmployeeDirectDepositsUpdateTask : global::Android.OS.AsyncTask
    {
        private Action action;
        private Activity activity;
        public enum TaskType
        {
            Update,
            Add
        }
        /// <summary>
        /// Set when the task runs so the retry in OnPostExecute can resend the same four values.
        /// </summary>
        Java.Lang.Object[] parameters;
        private CustomProgressDialog progressDialog;
        private TaskType taskType;
        private CustomMessageBox messageBox;

        public EmployeeDirectDepositsUpdateTask(Activity context, TaskType _taskType, Action _action)
        {
            activity = context;
            action = _action;
            taskType = _taskType;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            parameters = @params;
            try
            {
                using (var ts = new MyTimeCardService())
                {
#pragma warning disable 219 // assigned but its value is never used
                    // All four parameters are converted with ToString; a missing one throws inside
                    // the try and so is reported as "Error".
                    string response = ts.UpdateEmployeeDirectDeposits(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString());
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
            // Failure is recognized by the "Error" prefix, which only the catch block produces
            // here.
            if (result.ToString().StartsWith("Error"))
            {
                messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false, cancelEvent: () =>
                    {
                        // Cancel finishes the hosting activity.
                        activity.Finish();
                    }, okEvent: () =>
                    {
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // The retry keeps the task type so the new dialog shows the same wording;
                        // a new instance is needed because an AsyncTask runs only once.
                        EmployeeDirectDepositsUpdateTask task = new EmployeeDirectDepositsUpdateTask(activity, taskType, action);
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
            // For example, Update gives "Updating Direct Deposit..." and Add gives "Adding New
            // Direct Deposit...".
            string taskDescription = taskType == TaskType.Update ? "Updating" : "Adding New";
            progressDialog = new CustomProgressDialog(activity, taskDescription + " Direct Deposit...");
            progressDialog.Show();
        }
    }
}
