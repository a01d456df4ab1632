/*
 * Deletes one employee contact on the server as an Android AsyncTask. OnPreExecute shows a
 * progress dialog on the UI thread, DoInBackground calls the web service on a worker thread, and
 * OnPostExecute dismisses the dialog and then either runs the supplied action or offers a retry.
 * Success and failure pass between the two as the strings "" and "Error".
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
    public class EmployeeContactsDeleteTask : global::Android.OS.AsyncTask
    {
        private Action action;
        private Activity activity;
        /// <summary>
        /// Kept so a retry can reissue the same arguments.
        /// </summary>
        Java.Lang.Object[] parameters;
        private CustomProgressDialog progressDialog;
        private CustomMessageBox messageBox;

        public EmployeeContactsDeleteTask(Activity context, Action _action)
        {
            activity = context;
            action = _action;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            parameters = @params;
            try
            {
                using (var ts = new MyTimeCardService())
                {
#pragma warning disable 219 // assigned but its value is never used
                    // Any failure inside the try becomes the "Error" result, including fewer than
                    // four parameters or a fourth one that int.Parse rejects; the service's reply
                    // is not inspected.
                    string response = ts.DeleteEmployeeContact(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), int.Parse(@params[3].ToString()));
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
            if (result.ToString().StartsWith("Error"))
            {
                messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false, cancelEvent: () =>
                    {
                        // Cancel closes the whole activity rather than just the box.
                        activity.Finish();
                    }, okEvent: () =>
                    {
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // A fresh instance is needed because an Android AsyncTask can be executed
                        // only once; it runs OnPreExecute again and so shows a new dialog.
                        EmployeeContactsDeleteTask task = new EmployeeContactsDeleteTask(activity, action);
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
            progressDialog = new CustomProgressDialog(activity, "Deleting Contact In Progress");
            progressDialog.Show();
        }
    }
}
