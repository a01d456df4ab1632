/*
 * Brings the local reports table up to date with the server on a background thread. DoInBackground
 * reads the server time and the last reports sync time, then asks the service for reports since
 * then using the three caller parameters. It passes the deserialized list and server time to
 * RefreshReportsTable, then deletes the reports the server lists as deleted. An exception, or a
 * reply starting with "Not", becomes "Error". OnPostExecute then offers Cancel, which finishes the
 * activity, or Try Again.
 */
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using System;
using WebService;


namespace ZalroTro.Mobile.Android
{
    public class ReportsListSyncTask : AsyncTask
    {
        private Activity _context;
        private TimeCardService _timeCardService;
        /// <summary>
        /// Kept so a retry can run a new task with the same arguments.
        /// </summary>
        private Java.Lang.Object[] paramters;
        private CustomMessageBox messageBox;

        public ReportsListSyncTask(Activity context, TimeCardService timeCardService)
        {
            _context = context;
            _timeCardService = timeCardService;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            // @params[0] to @params[2] are turned into strings for GetReportList; fewer than three
            // arguments throws and is reported as "Error".
            paramters = @params;

            try
            {
                // Read before the report fetch and passed to RefreshReportsTable along with the
                // new list.
                var syncDateTime = _timeCardService.GetServerDateTime();
                // Stays null when the reports module has no last update, and that null is passed
                // to both service calls.
                DateTime? lastReportsSyncDateTime = null;

                var reportsMetaData = DataContext.GetSystemModule(SystemModuleType.Reports);
                if (reportsMetaData.LastUpdate != null)
                {
                    lastReportsSyncDateTime = reportsMetaData.LastUpdate.Value;
                }

                var result = _timeCardService.GetReportList(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), lastReportsSyncDateTime);

                // A reply starting with "Not" counts as a failure and returns before anything
                // local is changed.
                if (result.StartsWith("Not"))
                {
                    return "Error";
                }

                DataContext.RefreshReportsTable(ZalroTro.Presentation.Mobile.Helper.DeSerializeGenericList<Report>(result), syncDateTime);

                //Get delete record from server and remove from table.
                var DeletedReportIds = _timeCardService.GetDeleteReportsByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastReportsSyncDateTime);
                DataContext.DeleteReportsRecords(DeletedReportIds);

                return "";

            }
            catch (Exception)
            {
                return "Error";
            }
        }
        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            if (result.ToString().StartsWith("Error"))
            {
                messageBox = new CustomMessageBox(_context, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                               true, true, false, "Cancel", "Try Again", false,
                               () => { _context.Finish(); },
                               () =>
                               {
                                   // An AsyncTask instance can be executed only once, so a retry
                                   // builds a new task with a fresh service and the saved
                                   // parameters.
                                   _timeCardService = new MyTimeCardService();
                                   ReportsListSyncTask myTimeTask = new ReportsListSyncTask(_context, _timeCardService);
                                   myTimeTask.Execute(paramters);
                               },
                               null, false
                               );
                messageBox.Show();
            }
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();
        }
    }
}
