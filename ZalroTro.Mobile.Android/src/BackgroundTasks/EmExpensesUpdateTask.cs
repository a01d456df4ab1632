/*
 * Sends one employee expense update to the server on an AsyncTask and then closes the calling
 * expense activity with the outcome. OnPreExecute shows a progress dialog. DoInBackground calls
 * either the supervisor update or the employee update with the four execute parameters, and
 * returns an empty string or "Error". OnPostExecute dismisses the dialog, then either finishes the
 * activity with Ok or shows an error box. In the error box, Cancel finishes the activity with
 * Canceled, and Try Again starts a new task with the same supervisor flag and the saved
 * parameters.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using WebService;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Android.Classes;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{

    public class EmExpensesUpdateTask : AsyncTask
    {
         EmExpensesViewActivity activity;
         /// <summary>
         /// Kept from DoInBackground so that the Try Again button can run a fresh task with the
         /// same values.
         /// </summary>
         Java.Lang.Object[] parameters;
         CustomProgressDialog progressDialog;
         CustomMessageBox messageBox;

        /// <summary>
        /// Chooses the supervisor update call over the employee one, and is passed on to any retry
        /// task.
        /// </summary>
        bool isSupervisor = false;

        public EmExpensesUpdateTask(EmExpensesViewActivity context, bool _isSupervisor = false)
        {     
            activity = context;
            isSupervisor = _isSupervisor;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            parameters = @params;

            try
            {
                using (MyTimeCardService timeCardService = new MyTimeCardService())
                {
                    DateTime rawResult = timeCardService.GetServerDateTime();

                    SystemModule systemModule = DataContext.GetSystemModule(SystemModuleType.EmployeeExpense);
                    DateTime? lastUpdate = null;

                    if(systemModule != null)
					{
                        lastUpdate = systemModule.LastUpdate;
                    }

                    if (isSupervisor == true)
                    {
                        // Reads the first four execute parameters, so fewer than four throws an
                        // index exception inside the try. The catch turns that into the "Error"
                        // result.
                        timeCardService.SupervisorUpdateEmployeeExpense(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString());
                    }
                    else
                    {
                        timeCardService.UpdateEmployeeExpense(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), @params[3].ToString());
                    }
                }

                // An empty string marks success, because OnPostExecute only tests for the "Error"
                // prefix.
                return "";

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                // Any exception in the try block ends here, including one from the server time
                // call or the database lookup, so the user gets the retry box instead of a crash.
                return "Error";
            }
        }

		protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            UITools.SafelyDismissDialog(activity, progressDialog);

            if (result.ToString().StartsWith("Error"))
            {

                messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!",
            CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
            false,
            () =>
            {
                activity.SetResult(Result.Canceled);
                activity.Finish();
            },
            () =>
            {
                UITools.SafelyDismissDialog(activity, progressDialog);

                // A new instance is needed because an AsyncTask can be executed only once.
                EmExpensesUpdateTask task = new EmExpensesUpdateTask(activity, isSupervisor);
                task.Execute(parameters);
            },
        null, false);
                messageBox.Show();
            }
            else
            {
                activity.SetResult(Result.Ok);
                activity.Finish();
            }


        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();

          
			progressDialog = new CustomProgressDialog(activity, "Updating Expense In Progress...");
			progressDialog.Show();
            

       
        }
    }

}
