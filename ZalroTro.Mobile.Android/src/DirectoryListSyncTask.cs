/*
 * Downloads employee directory changes from the time card web service on a background thread,
 * updates the local store, then reports back on the UI thread. DoInBackground saves its parameters
 * and hands them to the static Sync. Sync reads the stored last-update stamp, fetches the changed
 * records and the deleted IDs since that stamp, and writes both locally. OnPostExecute then either
 * hides the progress indicator of a visible "MY TEAM" fragment or shows an error box, whose retry
 * starts a fresh task with the saved parameters.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using Java.Lang;
using WebService;
using static ZalroTro.Mobile.Android.Classes.CustomMessageBox;

namespace ZalroTro.Mobile.Android
{
    public class DirectoryListSyncTask : global::Android.OS.AsyncTask
    {
        Activity _context;
        WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        /// <summary>
        /// Saved by DoInBackground so a retry from the error box can run a new task with the same
        /// three parameters.
        /// </summary>
        Java.Lang.Object[] paramters;

        public DirectoryListSyncTask(Activity context, WebService.ZalroTroMobileTimeCardService.TimeCardService timeCardService)
        {
            _context = context;
            _timeCardService = timeCardService;	//ws object
        }

        /// <summary>
        /// Runs off the UI thread. Any exception from Sync becomes the string "Error", which
        /// OnPostExecute treats the same as a refused reply.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            paramters = @params;
            try
            {
                WebService.ZalroTroMobileTimeCardService.TimeCardService webTimeCardService = _timeCardService;
                return Sync(@params, webTimeCardService);
            }
            catch (System.Exception)
            {
                return "Error";
            }
        }

        /// <summary>
        /// Callable without a task, but then failures surface as exceptions, except a "Not" reply.
        /// Deletions are applied before the refresh stores the new sync time.
        /// </summary>
        public static Java.Lang.Object Sync(Java.Lang.Object[] @params, WebService.ZalroTroMobileTimeCardService.TimeCardService _timeCardService)
        {
            // The server time is read before the download, so the stamp stored later is never past
            // the data actually fetched; anything changed in between is fetched again on the next
            // sync.
            var serverTime = _timeCardService.GetServerDateTime();

            // Stays null when the module has no stored stamp, and null is then passed to both
            // service queries.
            DateTime? yearMonth = null;

            SystemModule syncObject = DataContext.GetSystemModule(SystemModuleType.EmployeeDirecotry);

            if (syncObject.LastUpdate != null)
            {
                yearMonth = syncObject.LastUpdate;
            }



            // Parameters 0, 1 and 2 are converted with ToString and passed by position. With fewer
            // than three parameters the indexing throws, and DoInBackground turns that into
            // "Error".
            var serverResult = _timeCardService.GetCompanyDirecotry(@params[0].ToString(), @params[1].ToString(), @params[2].ToString(), yearMonth);


            // A reply beginning with "Not" is treated as a failure. It returns before any local
            // data or stamp is touched.
            if(serverResult.StartsWith("Not"))
            {
                return "Error";
            }
            else
            {
                var empCollection = ZalroTro.Presentation.Mobile.EmployeeDirectoryCollection.GetInstance(serverResult);

                // Deletions are queried with the previous stamp, the same as the download, and
                // applied before the refresh stores the new one, so a failed query is asked again.
                var employeeIDs = _timeCardService.GetDeleteEmployeesByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, yearMonth);

                DataContext.DeleteEmployeeDirectoryRecords(employeeIDs); //Removes any records that have been deleted on the server
                DataContext.RefreshEmployeeDirecotryTable(empCollection.Employees, serverTime);


                // An empty string marks success; OnPostExecute only checks for the "Error" prefix.
                return "";
            }

            
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);

            // SvMainActivity and EmMainActivity are matched by exact type, so a subclass of either
            // skips both blocks.
            if (!result.ToString().StartsWith("Error"))
            {
                if (_context.GetType() == typeof(SvMainActivity))
                {
                    if (((SvMainActivity)_context).FragmentManager.FindFragmentByTag("MY TEAM") != null)
                    {
                        // HideProgress runs only when the "MY TEAM" fragment exists and is
                        // visible. The cast expects that tag to belong to an EmployeeDirectory
                        // fragment.
                        if (((SvMainActivity)_context).FragmentManager.FindFragmentByTag("MY TEAM").IsVisible)
                        {
                            ((ZalroTro.Mobile.Android.Fragments.EmployeeDirectory)(((SvMainActivity)_context).FragmentManager.FindFragmentByTag("MY TEAM"))).HideProgress();
                        }
                    }
                }

                if (_context.GetType() == typeof(EmMainActivity))
                {
                    if (((EmMainActivity)_context).FragmentManager.FindFragmentByTag("MY TEAM") != null)
                    {
                        if (((EmMainActivity)_context).FragmentManager.FindFragmentByTag("MY TEAM").IsVisible)
                        {
                            ((ZalroTro.Mobile.Android.Fragments.EmployeeDirectory)(((EmMainActivity)_context).FragmentManager.FindFragmentByTag("MY TEAM"))).HideProgress();
                        }
                    }
                }
            }//end of if
            else
            {
                
                // Cancel closes the hosting activity. Try Again builds a new service and a new
                // task, because an AsyncTask instance can be executed only once, and reruns it
                // with the saved parameters.
                messageBox = new ZalroTro.Mobile.Android.Classes.CustomMessageBox(
                    _context,
                    "Error",
                    "Server Communication Error!",
                    MessageType.Error, true, true,
                    false, "Cancel", "Try Again",
                    false,
                    new Action(
                        delegate
                        {
                            _context.Finish();
                        }),
                        new Action(
                        delegate
                        {
                            _timeCardService = new MyTimeCardService();
                            DirectoryListSyncTask directoryTask = new DirectoryListSyncTask(_context, _timeCardService);
                            directoryTask.Execute(paramters);
                        }),
                        null, false);
                messageBox.Show();

            }//end of else
        }

        ZalroTro.Mobile.Android.Classes.CustomMessageBox messageBox;

    }
}
