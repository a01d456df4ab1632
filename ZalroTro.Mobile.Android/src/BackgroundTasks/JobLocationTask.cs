/*
 * Fetches the list of jobs with their coordinates from the API. It returns null instead of
 * throwing when the call fails.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class JobLocationTask
    {

        public async static Task<List<JobAndCoords>> GetJobLocationList()
        {
            List<JobAndCoords> jobs = null;

            try
            {
                var proxy = new ApiProxy();
                jobs = await proxy.JobCoordinates_GetAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The exception is saved under a class-dot-method name, and jobs stays null for
                // the caller.
                DataContext.SaveException(nameof(JobLocationTask) + "." + nameof(GetJobLocationList), ex);
            }


            return jobs;

        }


    }
}
