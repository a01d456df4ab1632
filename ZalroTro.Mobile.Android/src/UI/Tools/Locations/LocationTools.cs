/*
 * Decides from GPS coordinates whether to start the job location tracking service, and orders the
 * job lookup list with the nearest job first. CheckIfNeedsToTrackJobLocationAsync parses both
 * "lat,lon" strings with GetLocationFromCoordinates, measures them with GetDistanceInMiles and
 * compares the result to the job's perimeter. GetJobListWithFirstNearest fetches job coordinates
 * from the API into the shared jobAndCoordsList and ranks them against the listener's last known
 * address. IsHighAccuracyModeEnabled reads the device location settings, picking the settings key
 * by Android version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using static ZalroTro.Mobile.Android.UI.Tools.Locations.BestLocation;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;
namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
    public static class LocationTools
    {
        /// <summary>
        /// Shared static state that GetJobListWithFirstNearest resets to an empty list before each
        /// fetch, so after a failed API call it stays empty rather than holding the previous
        /// coordinates.
        /// </summary>
        public static List<JobAndCoords> jobAndCoordsList = new List<JobAndCoords>();

        public static async Task CheckIfNeedsToTrackJobLocationAsync(ContextWrapper context, string job, string coordinates)
        {
            var shouldStartTrackingTuple = await
                JobLocationTrackingTasks.SetupJobLocationTrackingParams(job)
                .ConfigureAwait(false);

            // Item1 says whether tracking applies to this job and Item2 holds its coordinates and
            // perimeter; when Item1 is false nothing is deleted or started.
            if (shouldStartTrackingTuple.Item1)
            {
                if (string.IsNullOrWhiteSpace(shouldStartTrackingTuple.Item2.JobCoordinates))
                {
                    // With no job coordinates no distance can be measured, so the stored tracking
                    // model is removed, and the anonymous object carries the reason and the
                    // inputs.
                    DataContext.DeleteJobLocationTrackingModel(new
                    {
                        Method = nameof(CheckIfNeedsToTrackJobLocationAsync),
                        Msg = "job coords == null/blank",
                        job,
                        coordinates,
                        model = shouldStartTrackingTuple.Item2
                    });
                    return;
                }

                var jobSiteLocation = GetLocationFromCoordinates(shouldStartTrackingTuple.Item2.JobCoordinates);
                var userLocation = GetLocationFromCoordinates(coordinates);
                var milesAwayFromLoc = GetDistanceInMiles(userLocation, jobSiteLocation);

                // A null distance, which GetDistanceInMiles returns when measuring throws, counts
                // as out of range. The test is strict and compares miles: at 0.5 miles with a
                // perimeter of 1 tracking starts, but at exactly 1 mile it does not.
                var shouldTrack = milesAwayFromLoc != null && milesAwayFromLoc < shouldStartTrackingTuple.Item2.Perimeter;
                if (!shouldTrack)
                {
                    DataContext.DeleteJobLocationTrackingModel(new
                    {
                        Method = nameof(CheckIfNeedsToTrackJobLocationAsync),
                        Msg = "shouldTrack == false",
                        job,
                        coordinates,
                        milesAwayFromLoc,
                        shouldStartTrackingParamsTupleModelPerimeter = shouldStartTrackingTuple.Item2.Perimeter,
                        model = shouldStartTrackingTuple.Item2
                    });
                    return;
                }

                else
                {
                    JobLocationTrackingService.StartServiceIfNeeded(context);
                }
            }
        }

        /// <summary>
        /// Any exception is logged and turned into null, which CheckIfNeedsToTrackJobLocationAsync
        /// treats as out of range.
        /// </summary>
        public static float? GetDistanceInMiles(Location p1, Location p2)
        {
            try
            {
                var getDistance = new float[1];
                global::Android.Locations.Location.DistanceBetween(p1.Latitude, p1.Longitude, p2.Latitude, p2.Longitude, getDistance);
                // DistanceBetween writes meters into the first array element, so 1000 m becomes
                // about 0.621 miles.
                return getDistance[0] * .000621371F; //converted from meters to miles
            }

            catch (Exception ex)
            {
                DataContext.SaveException(nameof(LocationTools) + "." + nameof(GetDistanceInMiles), ex);
                return null;
            }
        }

        public static async Task<List<LookupEntity>> GetJobListWithFirstNearest()
        {
            // Ranking is only attempted when online; offline, userLocation is null and the plain
            // alphabetical list of active jobs is returned.
            var userLocation = AppStatusTools.IsOnline() ? LocationListenerSingleton.GetInstance().LastKnownAddress : null;

            var jobList = GlobalContext.PresentationManager.JobLookup;

            if (userLocation != null)
            {
                jobAndCoordsList = new List<JobAndCoords>();

                try
                {
                    var client = new ApiProxy();
                    var response = await client.JobCoordinates_GetAsync().ConfigureAwait(false);
                    jobAndCoordsList = response.ToList();
                }

                catch (Exception ex)
                {
                    DataContext.SaveException(nameof(LocationTools) + "." + nameof(GetJobListWithFirstNearest), ex);
                }

                if (jobAndCoordsList.Any())
                {
                    JobAndCoords closestJob = null;
                    double? closestDistance = null;

                    foreach (var job in jobAndCoordsList)
                    {
                        // Straight-line distance in degrees, used only to rank jobs against each
                        // other. For example, user (10,10) and job (10.3,10.4) give sqrt(0.09 +
                        // 0.16) = 0.5. A later job replaces the current minimum only when it is
                        // strictly closer, so ties keep the earlier job.
                        var distanceBetweenLocations = Math.Sqrt(Math.Pow(userLocation.Latitude - job.Latitude.Value, 2) + Math.Pow(userLocation.Longitude - job.Longitude.Value, 2));
                        if (closestJob == null)
                        {
                            closestJob = job;
                            closestDistance = distanceBetweenLocations;
                        }
                        else
                        {
                            try
                            {
                                if (closestDistance > distanceBetweenLocations)
                                {
                                    closestJob = job;
                                    closestDistance = distanceBetweenLocations;
                                }
                            }

                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                            }
                        }
                    }

                    // The nearest job is matched to the lookup by DivisionJobID; if no entry
                    // matches, control falls through to the alphabetical list.
                    var closestJobEntity = jobList.FirstOrDefault(y => y.Id == closestJob.DivisionJobID);
                    if (closestJobEntity != null)
                    {
                        var newJobList = new List<LookupEntity>();
                        newJobList.Add(closestJobEntity);
                        // The nearest job goes first whether or not it is inactive, followed by
                        // the other active jobs sorted by trimmed description.
                        newJobList.AddRange((jobList.Where(x => x.Id != closestJobEntity.Id && !x.InActive)).OrderBy(d => d.Description.Trim()));
                        return newJobList;
                    }
                }
            }

            return jobList.Where(x => !x.InActive).OrderBy(d => d.Description.Trim()).ToList();
        }

        /// <summary>
        /// Expects "latitude,longitude", so "40.5,-74.2" gives Latitude 40.5 and Longitude -74.2.
        /// Parsing uses the current culture, and any parts after the second are ignored.
        /// </summary>
        public static Location GetLocationFromCoordinates(string coordinates)
        {
            var splits = coordinates.Split(',');
            var lat = Convert.ToDouble(splits[0]);
            var lon = Convert.ToDouble(splits[1]);
            var newLoc = new Location()
            {
                Latitude = lat,
                Longitude = lon
            };
            return newLoc;
        }

        public static bool IsHighAccuracyModeEnabled(Context context)
        {
            // Before KitKat there is no location mode setting, so any allowed provider counts as
            // enabled.
            if (global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.Kitkat)
            {
                var state = global::Android.Provider.Settings.Secure.GetString(context.ContentResolver, global::Android.Provider.Settings.Secure.LocationProvidersAllowed);
                return !global::Android.Text.TextUtils.IsEmpty(state);
            }
            else
            {
                try
                {
                    var locationMode = global::Android.Provider.Settings.Secure.GetInt(context.ContentResolver, global::Android.Provider.Settings.Secure.LocationMode);
                    // True only for HighAccuracy, which already implies not Off; a missing setting
                    // returns false.
                    return locationMode != (int)global::Android.Provider.SecurityLocationMode.Off && locationMode == (int)global::Android.Provider.SecurityLocationMode.HighAccuracy;
                }
                catch (global::Android.Provider.Settings.SettingNotFoundException)
                {
                    return false;
                }
            }
        }
    }
}
