/*
 * Runs a background download of the pay entries for one payroll from the time card web service and
 * replaces the local pay entry table with them. OnPreExecute shows a progress dialog.
 * DoInBackground fetches, clears and refills the table, returning "" or "Error". OnPostExecute
 * dismisses the dialog, then either calls the callback's LoadView or shows an error box whose Try
 * Again action starts a new task with the same arguments.
 */
using System;
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    public class PayEntrySyncTask : AsyncTask
    {
        /// <summary>
        /// Overwritten with true by OnPreExecute, so on success OnPostExecute always dismisses the
        /// dialog and calls LoadView if a callback exists.
        /// </summary>
        private bool ShowProgress=false;
        private Activity _context;
        private CustomProgressDialog _progressDialog;
        private TimeCardService _timeCardService;
        private IPayrollEntryAsyncResponse _responseIF;

        public PayEntrySyncTask(Activity context,TimeCardService timeCardService,bool showProgress,IPayrollEntryAsyncResponse callbackIF=null)
        {
            _context = context;
            _timeCardService = timeCardService;
            _responseIF =callbackIF;
            ShowProgress = showProgress;

        }

         
       /// <summary>
       /// Saved for the retry action, because each AsyncTask instance can be executed only once.
       /// </summary>
       private Java.Lang.Object[] paramters;
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;
            try
            {
                // Execute needs four arguments: the first three are passed as strings, and the
                // fourth goes through Convert.ToInt32, so it must be an integer value or numeric
                // text.
                string payEntryList = _timeCardService.GetPayEntriesForPayroll(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), Convert.ToInt32(@params[3]), null);

                // Existing pay entries are cleared before refilling, so the table holds only the
                // list just fetched. If the refill throws, the table stays empty and "Error" is
                // returned.
                DataContext.ClearPayEntryRedords();

                // Stamped with the device's local time, not a server time.
                DataContext.RefreshPayEntryTable(Helper.DeSerializeGenericList<PayEntryHeader>(payEntryList),DateTime.Now);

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

                // Cancel finishes the activity. Try Again dismisses the dialog, creates a new
                // MyTimeCardService and runs a new task with the same callback and saved
                // parameters.
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel",
               "Try Again", false, () =>
               {
                   _context.Finish();
               }, () =>
               {
                   _context.SafelyDismissDialog(_progressDialog);

                   _timeCardService = new WebService.MyTimeCardService();

               PayEntrySyncTask t=     new PayEntrySyncTask(_context, _timeCardService, ShowProgress, _responseIF);

                   t.Execute(paramters);

               }, null, false);

                messageBox.Show();
            }

        }



        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            {

                ShowProgress = true;

                _progressDialog = new CustomProgressDialog(_context, "Loading Data In Progress...");

            }

            _progressDialog.Show();

        }



    }
}
