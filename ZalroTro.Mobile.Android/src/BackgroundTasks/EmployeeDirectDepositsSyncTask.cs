/*
 * Brings the local direct deposit table up to date with the server for the
 * EmployeeCompensationAndPay screen. DoInBackground asks for deposits changed since the module's
 * stored LastUpdate, removes the ids the server reports deleted since then, and writes the changed
 * deposits stamped with the server time. OnPreExecute and OnPostExecute choose between a blocking
 * first-load dialog and the screen's inline refresh indicator, and a failure offers a retry.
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
    public class EmployeeDirectDepositsSyncTask : global::Android.OS.AsyncTask
    {
        private Action action;
        /// <summary>
        /// Typed as EmployeeCompensationAndPay so the task can reach its syncButton and
        /// refreshProgress views.
        /// </summary>
        private EmployeeCompensationAndPay activity;
        Java.Lang.Object[] parameters;
        private CustomProgressDialog progressDialog;
        private CustomMessageBox messageBox;

        public EmployeeDirectDepositsSyncTask(EmployeeCompensationAndPay context, Action _action)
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
                    // Taken before any data is requested, so the stamp written with the rows is no
                    // later than the moment the server data was read.
                    System.DateTime serverTime = ts.GetServerDateTime();

                    SystemModule module = DataContext.GetSystemModule(SystemModuleType.EmployeeDirectDeposit);
                    // Stays null when no module row exists, so the list call and the deletion call
                    // receive null instead of a date.
                    DateTime? lastUpdate = null;
                    if (module != null)
                        lastUpdate = module.LastUpdate;

                    string directDepositList = ts.GetEmployeeDirectDepositList
                        (@params[0].ToString(),
                        @params[1].ToString(),
                        @params[2].ToString(), lastUpdate);

                    // The list call uses the first three task parameters, but the deletion query
                    // takes the user name, password and user type from GlobalContext.
                    int[] deleteDirectDepositList = ts.GetDeleteDirectDepositsForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastUpdate);
                    // Deletes run before the refresh. Every call in this block runs inside the
                    // try, so a failure at any step returns "Error"; nothing here reverses the
                    // steps that already finished.
                    DataContext.DeleteEmployeeDirectDepositRecords(deleteDirectDepositList);

                    DataContext.RefreshEmployeeDirectDepositTable(Helper.DeSerializeGenericList<EmployeeDirectDeposit>(directDepositList), serverTime);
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
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // The retry builds a new task because an AsyncTask instance runs only
                        // once, and it reuses the saved parameters.
                        EmployeeDirectDepositsSyncTask task = new EmployeeDirectDepositsSyncTask(activity, action);
                        task.Execute(parameters);
                    }, neutralEvent: null);
                messageBox.Show();
            }
            else
            {
                action();
                // The refresh indicator is swapped back only after the action runs, mirroring the
                // swap OnPreExecute made for repeat syncs.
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
            SystemModule module = DataContext.GetSystemModule(SystemModuleType.EmployeeDirectDeposit);
            // As in DoInBackground, a missing module row is treated as a first-time load.
            if (module == null || module.LastUpdate == null)
            {
                progressDialog = new CustomProgressDialog(activity, "Loading Direct Deposits First Time...");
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
