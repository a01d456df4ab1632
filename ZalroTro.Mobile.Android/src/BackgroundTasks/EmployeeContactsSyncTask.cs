/*
 * Downloads the employee's contact list and writes it to the local contacts table stamped with
 * server time, as an AsyncTask bound to EmergencyContactActivity. Its UI depends on sync history:
 * the first load shows a blocking progress dialog. Later syncs swap the activity's sync button for
 * its refresh indicator and swap them back after success. A failure offers either a retry or
 * closing the activity.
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
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class EmployeeContactsSyncTask : global::Android.OS.AsyncTask
    {
        private Action action;
        /// <summary>
        /// Typed as EmergencyContactActivity rather than Activity because the task toggles that
        /// activity's syncButton and refreshProgress.
        /// </summary>
        private EmergencyContactActivity activity;
        Java.Lang.Object[] parameters;
        private CustomProgressDialog progressDialog;
        private CustomMessageBox messageBox;

        public EmployeeContactsSyncTask(EmergencyContactActivity context, Action _action)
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
                    // The server time is read before the list, so the stamp stored with the rows
                    // comes from the server clock and not the device.
                    System.DateTime serverTime = ts.GetServerDateTime();
                    // The last argument is always null here, whereas the direct deposit and
                    // expense syncs pass the module's stored LastUpdate.
                    string emContactsList = ts.GetEmployeeContactList(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), null);
                    DataContext.RefreshEmployeeContactTable(Helper.DeSerializeGenericList<EmployeeContact>(emContactsList), serverTime);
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
                        activity.Finish();
                    }, okEvent: () =>
                    {
                        // The retry drops the reference to the old dialog before starting a fresh
                        // task, since an AsyncTask instance cannot be executed twice.
                        if (progressDialog != null)
                        {
                            progressDialog = null;
                        }
                        EmployeeContactsSyncTask task = new EmployeeContactsSyncTask(activity, action);
                        task.Execute(parameters);
                    }, neutralEvent: null);
                messageBox.Show();
            }
            else
            {
                action();
                // After success the indicator is hidden and the sync button is shown again, which
                // undoes what OnPreExecute did for a repeat sync.
                if (activity.refreshProgress != null)
                {
                    activity.syncButton.Visibility = ViewStates.Visible;
                    activity.refreshProgress.Visibility = ViewStates.Invisible;
                }
            }
        }
        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            SystemModule module = DataContext.GetSystemModule(SystemModuleType.EmergencyContacts);
            // A null LastUpdate marks a first load, which gets the modal dialog; otherwise only
            // the inline indicator is shown.
            if (module.LastUpdate == null)
            {
                progressDialog = new CustomProgressDialog(activity, "Loading Contacts First Time...");
                progressDialog.Show();
            }
            else
            {
                if (activity.refreshProgress != null)
                {
                    activity.syncButton.Visibility = ViewStates.Invisible;
                    activity.refreshProgress.Visibility = ViewStates.Visible;
                }
            }
        }
    }
}
