using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    /// <summary>
    /// Static wrappers around the server calls used for job-site location tracking; every call
    /// builds a fresh ApiProxy.
    /// </summary>
    public static class JobLocationTrackingTasks
    {
        /// <summary>
        /// Shared by all methods here, so every debug and exception record from this class goes
        /// through one logger.
        /// </summary>
        static FenceLogger fenceLogger = new FenceLogger("JobLocationTrackingTasks");
        /// <summary>
        /// This is a method that will get kicked off when a location change is detected. The info being collected will be used for
        /// Job Location Tracking purposes.
        /// </summary>
        /// <param name="dateTimeOffset">The date that they changed their location</param>
        /// <param name="coordinates">For Job Location Tracking, this will contain the lat/long together in a single string, delimited</param>
        public static async Task<LocationChangeResponse> OnLocationChange(DateTime dateTimeOffset, string coordinates)
        {
            // Logged before the try block, so the inputs are recorded even when the post later
            // fails.
            fenceLogger.AddDebugRecord("JobLocationTrackingTasks", "OnLocationChange", new { dateTimeOffset, coordinates });

            try
            {
                var val = new JobLocationTrackingPostModel()
                {
                    Coordinates = coordinates,
                    TimeOfChange = dateTimeOffset
                };
                // ConfigureAwait(false) lets the rest of the method run on any thread, since
                // nothing after the await needs the UI context.
                var results = await new ApiProxy().JobLocationTracking_PostAsync(val).ConfigureAwait(false);
                return results;
            }
            catch (Exception e)
            {
                fenceLogger.SaveException("JobLocationTrackingTasks.OnLocationChange", e, new { dateTimeOffset, coordinates });
                Console.WriteLine(e);
            }

            // Reached only after an exception, so callers must treat null as "post failed" rather
            // than as an empty response.
            return null;
        }

        /// <summary>
        /// Meat and potatoes. This will call the server, retrieve the location tracking params that allows the app to track Job location change and 
        /// store them locally so that the app can compare them whenever the device's location changes
        /// </summary>
        /// <param name="jobCode">This is the Job library code that is associated to the Job.Code</param>
        public static async Task<Tuple<bool, JobLocationTrackingModel>> SetupJobLocationTrackingParams(string jobCode)
        {
            fenceLogger.AddDebugRecord("JobLocationTrackingTasks", "SetupJobLocationTrackingParams", new { jobCode });
            // Returns null both when the server call throws and when the server sends nothing, so
            // the two cases look the same here.
            var data = await GetJobTrackingParams(jobCode).ConfigureAwait(false);

            if (data != null)
            {
                // The stored record carries the credentials and selected employee, with the
                // password encrypted, so a later location check can run without the signed-in
                // session.
                var val = new JobLocationTrackingModel()
                {
                    TimeOfTrackingStart = DateTime.Now,

                    CheckFrequency = data.CheckFrequency,
                    JobCoordinates = data.JobCoordinates,
                    Perimeter = data.Perimeter,

                    UserName = GlobalContext.UserName,
                    Password = SimpleAES.EncryptString(GlobalContext.Password),
                    UserType = GlobalContext.UserType,
                    EmployeeID = GlobalContext.PresentationManager.SelectedEmployeeID
                };

                // Saved before returning, so the local copy exists whenever the tuple's flag is
                // true.
                DataContext.InsertJobLocationTrackingModel(val);

                return new Tuple<bool, JobLocationTrackingModel>(true, val);
            }

            else
            {
                // A false flag always comes with a null model; callers should check the flag
                // before using the second item.
                return new Tuple<bool, JobLocationTrackingModel>(false, null);
            }
        }

        public static async Task<GeocoderTypeModel> GetCurrentGeocoderType()
        {
            try
            {
                var results = await new ApiProxy().LocationTracking_GetCurrentGeocoderTypeAsync().ConfigureAwait(false);
                return results;
            }
            catch (Exception e)
            {
                fenceLogger.SaveException("JobLocationTrackingTasks.GetCurrentGeocoderType", e);
            }

            // Null means the lookup failed; the exception has already been logged.
            return null;
        }

        public static async Task<System.Collections.Generic.List<JobAndCoords>> GetJobCoordinates()
        {
            try
            {
                var results = await new ApiProxy().JobCoordinates_GetAsync().ConfigureAwait(false);
                return results;
            }
            catch (Exception e)
            {
                fenceLogger.SaveException("JobLocationTrackingTasks.GetJobCoordinates", e);
            }

            // Null means the lookup failed, which callers must tell apart from an empty list.
            return null;
        }

        static async Task<JobLocationTrackingResponse> GetJobTrackingParams(string jobCode)
        {
            try
            {
                fenceLogger.AddDebugRecord("JobLocationTrackingTasks", "GetJobTrackingParams", new { jobCode });
                var results = await new ApiProxy().JobLocationTracking_GetAsync(jobCode).ConfigureAwait(false);

                return results;
            }
            catch (Exception e)
            {
                fenceLogger.SaveException("JobLocationTrackingTasks.GetJobTrackingParams", e, new { jobCode });
                Console.WriteLine(e);
            }

            return null;
        }
    }
}
