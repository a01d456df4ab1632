/*
 * Deletes one employee expense as an Android AsyncTask. OnPreExecute shows a progress dialog,
 * DoInBackground calls the time-card service off the UI thread, and OnPostExecute closes the
 * dialog. It then either refreshes the owning fragment or offers a retry. Each constructor sets
 * one of the two fragment fields, and the field that is set decides which screen is refreshed.
 */
using System;
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using WebService;
using WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
	public class EmExpensesDeleteTask : AsyncTask
	{
		private Activity activity;
		private Java.Lang.Object[] parameters;
		private CustomProgressDialog progressDialog;
		private CustomMessageBox messageBox;
		private EmExpensesFragment emFrag = null;
		private SvApproveFragment svFrag = null;

		public EmExpensesDeleteTask(Activity context, EmExpensesFragment _frag)
		{
			this.activity = context;
			this.emFrag = _frag;
		}

        public EmExpensesDeleteTask(Activity context, SvApproveFragment frag)
		{
			this.svFrag = frag;
			this.activity = context;
		}

		protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
		{
			// The arguments are kept so a retry can start a new task with the same values.
			this.parameters = @params;
			try
			{
				using (MyTimeCardService timeCardService = new MyTimeCardService())
				{
					// Positions 0 to 2 are passed as strings and position 3 as an int. A missing
					// or wrongly typed argument is caught and reported as "Error".
					var sw = timeCardService.DeleteEmployeeExpense(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), (int)@params[3]);
				}
				return "";
			}
			catch (Exception e)
			{
				System.Console.WriteLine(e);
				return "Error";
			}
		}

		protected override void OnPostExecute(Java.Lang.Object result)
		{
			base.OnPostExecute(result);
			UITools.SafelyDismissDialog(this.activity, this.progressDialog);
			// The result is a plain string marker: "" on success and "Error" after any exception.
			if ((result).ToString().StartsWith("Error"))
			{
				// Cancel finishes the activity, and Try Again starts a new task.
				messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again",
						 false, activity.Finish, ()=>{ UITools.SafelyDismissDialog(this.activity, this.progressDialog);
							 if(this.emFrag != null)
							 {
							 	// A new instance is needed because an AsyncTask can be executed
							 	// only once.
							 	new EmExpensesDeleteTask(this.activity, this.emFrag).Execute(parameters);
							 }
							 else if(this.svFrag != null)
							 {
							 	new EmExpensesDeleteTask(this.activity, this.svFrag).Execute(parameters);
							 }
						 }, null);

				messageBox.Show();
			}
			else
			{
				if(this.emFrag != null)
                {
                    this.emFrag.SyncExpenses(true);
                }
				else if(this.svFrag != null)
                {
                    this.svFrag.LoadFromServer(false, true);
                }
			}
		}



		protected override void OnPreExecute()
		{
			base.OnPreExecute();
			progressDialog = new CustomProgressDialog(activity, "Deleting Expense In Progress");
			progressDialog.Show();
		}


	}
}
