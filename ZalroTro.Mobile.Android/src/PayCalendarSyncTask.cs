/*
 * Runs a background sync that pulls payroll calendars and their earnings and deduction details
 * from the time card web service into the local database, and applies the deletions the server
 * reports. OnPreExecute shows a progress dialog whose message depends on whether the Payroll
 * system module has a LastUpdate value. DoInBackground fetches changes since that time and returns
 * "" or "Error". OnPostExecute dismisses the dialog, then either calls the callback's LoadView or
 * shows an error box offering Cancel, which finishes the activity, or Try Again, which starts a
 * fresh task with the same Execute arguments.
 */
using System;
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;


namespace ZalroTro.Mobile.Android
{
    public class PayCalendarSyncTask : AsyncTask
    {
        /// <summary>
        /// The constructor sets this, but OnPreExecute overwrites it with true in both branches, so
        /// after a successful run OnPostExecute always dismisses the dialog and calls LoadView when
        /// a callback was given.
        /// </summary>
        private bool ShowProgress=false;
        private Activity _context;
        private CustomProgressDialog _progressDialog;
        private TimeCardService _timeCardService;
        private IRunPayrollAsyncResponse _responseIF;

        public PayCalendarSyncTask(Activity context,TimeCardService timeCardService,bool showProgress,IRunPayrollAsyncResponse callbackIF=null)
        {
            _context = context;
            _timeCardService = timeCardService;
            _responseIF =callbackIF;
            ShowProgress = showProgress;
    
        }

         
       /// <summary>
       /// Holds the Execute arguments so the Try Again action can pass them to a new task. An
       /// AsyncTask instance can be executed only once, so retrying needs a new instance.
       /// </summary>
       private Java.Lang.Object[] paramters;
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;
            try
            {

                var serverDateTime = _timeCardService.GetServerDateTime();

                SystemModule syncContext = DataContext.GetSystemModule(SystemModuleType.Payroll);


                // Stays null when no Payroll system module row exists, and that null is passed to
                // every list and deletion query below.
                DateTime? lastUpdate = null;

                if (syncContext != null)
                    lastUpdate = syncContext.LastUpdate;

                // The first three Execute arguments go as strings to both list calls, so Execute
                // needs at least three non-null arguments. The deletion queries instead use
                // GlobalContext.UserName, Password and UserType.
                string payrolls = _timeCardService.GetPayrollList(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), lastUpdate);

                string payrollDetailJson = _timeCardService.GetPayrolEarningsAndDeductionlList(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), lastUpdate);

                var deletedPayrolIDs = _timeCardService.GetDeletePayrollsByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType,
                    lastUpdate);

                var deletedEaIDs = _timeCardService.GetDeletePayrollEarningsByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType,
                    lastUpdate);

                var deletedDkIDs = _timeCardService.GetDeletePayrollDeductionsByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType,
                  lastUpdate);

                    // Deletions run before the refresh: deduction detail rows first, then earnings
                    // detail rows, then payroll rows, each by the IDs the server returned for the
                    // period since lastUpdate.
                    DataContext.DeletePayrollDetailRecords( deletedDkIDs,(int)Enums.CheckDetailRecordType.Deductions);

                                      DataContext.DeletePayrollDetailRecords(deletedEaIDs, (int)Enums.CheckDetailRecordType.Earnings);

                                    DataContext.DeletePayrollRecords(deletedPayrolIDs);


                // Both tables are stamped with the server's time, not the device clock.
                DataContext.RefreshPayCalendarsTable(Helper.DeSerializeGenericList<PayCalendar>(payrolls), serverDateTime);

              DataContext.RefreshPayCalendarsDetailTable(Helper.DeSerializeGenericList<PayCalendarDetail>(payrollDetailJson), serverDateTime);

                // An empty string means success. Any exception above, from the network, JSON
                // parsing or local writes, becomes "Error", which OnPostExecute checks with
                // StartsWith.
                return "";
            }
            catch (Exception e)
            {
                return "Error";

            }
        }

        CustomMessageBox messageBox;

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (!result.ToString().StartsWith("Error"))
            {

                if (ShowProgress)
                {
                    _context.SafelyDismissDialog(_progressDialog);
                    if (_responseIF != null)
                        _responseIF.LoadView();

                }


            }

            else
            {
                if (ShowProgress)
                {
                    _context.SafelyDismissDialog(_progressDialog);
                }

                // Try Again dismisses the dialog, replaces the service with a new
                // MyTimeCardService, and runs a new task with the same callback, progress flag and
                // saved parameters.
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel",
               "Try Again", false, () =>
               {
                   _context.Finish();
               }, () =>
               {
                   _context.SafelyDismissDialog(_progressDialog);

                   _timeCardService = new WebService.MyTimeCardService();

                   PayCalendarSyncTask t = new PayCalendarSyncTask(_context, _timeCardService, ShowProgress, _responseIF);

                   t.Execute(paramters);

               }, null, false);

                messageBox.Show();
            }

        }



        protected override void OnPreExecute()
        {
            base.OnPreExecute();


            #region Update Progress  Info

            // A missing LastUpdate selects the first-time loading message. Otherwise the payroll
            // list message is shown.
            var payrollSystem= DataContext.GetSystemModule(SystemModuleType.Payroll);


            {
                if (!payrollSystem.LastUpdate.HasValue)
                {
                    ShowProgress = true;

                    _progressDialog = new CustomProgressDialog(_context, "Loading Data First Time In Progress...");

                }
                else
                {

                    ShowProgress = true;

                    _progressDialog = new CustomProgressDialog(_context, "Loading  Payroll List In Progress...");
                }
            }



            #endregion

            _progressDialog.Show();

        }



    }
}
