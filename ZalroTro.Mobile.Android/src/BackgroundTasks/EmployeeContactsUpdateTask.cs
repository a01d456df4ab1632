/*
 * Sends an added or changed employee contact to the web service in an AsyncTask and reports the
 * outcome on the UI thread. TaskType only picks the progress text; both kinds go through the same
 * UpdateEmployeeContact call with four string parameters. The server's reply becomes the task
 * result, so it decides success and is also kept in updateContact.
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
    public class EmployeeContactsUpdateTask : global::Android.OS.AsyncTask
    {
        private Action action;
        private Activity activity;
        public enum TaskType
        {
            Update,
            Add
        }
        Java.Lang.Object[] parameters;
        private CustomProgressDialog progressDialog;
        private TaskType taskType;
        private CustomMessageBox messageBox;
        /// <summary>
        /// Static, so every instance shares it; it holds the reply from the most recent call that
        /// returned without an exception, and it keeps that reply after the task ends.
        /// </summary>
        public static string updateContact;

        public EmployeeContactsUpdateTask(Activity context, TaskType _taskType, Action _action)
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
                    updateContact = ts.UpdateEmployeeContact(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString());
                }
                // The reply itself is the result, so OnPostExecute treats a reply beginning with
                // "Error" exactly like a thrown exception.
                return updateContact;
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
            if (result.ToString().StartsWith("Error"))
            {
                messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false, cancelEvent: () =>
                    {
                        // Cancel closes the hosting activity instead of returning to it.
                        activity.Finish();
                    }, okEvent: () =>
                    {
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // The retry passes the same task type and parameters to a new instance,
                        // since an AsyncTask instance runs only once.
                        EmployeeContactsUpdateTask task = new EmployeeContactsUpdateTask(activity, taskType, action);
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
            // Update shows "Updating. Please wait..." and Add shows "Adding Contact In
            // Progress...".
            string taskDescription = taskType == TaskType.Update ? "Updating. Please wait..." :
                "Adding Contact In Progress...";
            progressDialog = new CustomProgressDialog(activity, taskDescription);
            progressDialog.Show();
        }
    }
}
