using System;
using System.Globalization;
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using WebService;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Has the server recalculate one employee's time card for a pay period off the UI thread.
    /// Params: user name, password, user type, period start and end as date text, employee ID.
    /// On success the period is loaded again; a failure offers a retry with the same parameters.
    /// </summary>
    public class SupervisorRecalculateTask : AsyncTask
    {
        private readonly Activity _context;
        private CustomProgressDialog _progressDialog;
        private MyTimeCardService _timeCardService;
        private Java.Lang.Object[] paramters;
        private CustomMessageBox messageBox;

        public SupervisorRecalculateTask(Activity context, MyTimeCardService timeCardService)
        {
            _context = context;
            _timeCardService = timeCardService;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;

            try
            {
                var culture = new CultureInfo("en-US");
                _timeCardService.SupervisorRecalculateTimeCard(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(),
                    DateTime.Parse(@params[3].ToString().Trim(), culture), DateTime.Parse(@params[4].ToString().Trim(), culture), Convert.ToInt32(@params[5]));
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            UITools.SafelyDismissDialog(_context, _progressDialog);

            if (!(bool)result)
            {
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "Try Again", false, () =>
                {
                    messageBox.Close();
                }, () =>
                {
                    messageBox.Close();
                    _timeCardService = new MyTimeCardService();
                    new SupervisorRecalculateTask(_context, _timeCardService).Execute(paramters);
                }, null, false);
                messageBox.Show();
                return;
            }

            // The recalculated period is loaded the same way the time sheet loads it.
            SupervisorPayrollTask task = new SupervisorPayrollTask(_context, _timeCardService);
            task.Execute(paramters[0], paramters[1], paramters[2], GlobalContext.PresentationManager.CurrentPayrollID, paramters[5]);
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            _progressDialog = new CustomProgressDialog(_context, "Recalculating...");
            _progressDialog.Show();
        }
    }
}
