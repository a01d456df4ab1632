/*
 * Fetches, copies, deletes and saves work schedules through ApiProxy, creating a new proxy for
 * each call. Every method catches any exception and records it with DataContext.SaveException
 * under a tag naming the method. It then returns the type's default (0, false or null), so callers
 * check the return value instead of catching. Write calls and unconfirmed shifts always send
 * GlobalContext.SelectedDivisionId. Chunked reads, settings and policy times send that division
 * only for supervisors and null otherwise. Schedule times are shifted by the America/New_York
 * offset when read and when saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;

namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public static class ScheduleSyncTask
    {
        /// <summary>
        /// Returns the count reported by the copy endpoint, or 0 when the request throws.
        /// didSucceed runs only after the request completes. An exception thrown by didSucceed
        /// itself falls into the same catch, so didFail then runs too, while the count already
        /// received is still returned.
        /// </summary>
        public static async Task<int> CopySchedule(ScheduleCopierParameter schedule, Action didSucceed = null, Action didFail = null)
        {
            int results = 0;

            try
            {
                results = await new ApiProxy().ScheduleCopier_PostCopyAsync(schedule, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                didSucceed?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.CopySchedule", ex);

                didFail?.Invoke();
            }

            return results;
        }

        /// <summary>
        /// Same shape as CopySchedule: the result stays false when the request throws, and both
        /// callbacks are optional.
        /// </summary>
        public static async Task<bool> DeleteSchedule(DeleteSchedulesParameter schedule, Action didSucceed = null, Action didFail = null)
        {
            bool result = false;

            try
            {
                result = await new ApiProxy().Schedule_DeleteSchedulesAsync(schedule, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                didSucceed?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.DeleteSchedule", ex);

                didFail?.Invoke();
            }

            return result;
        }

        /// <summary>
        /// Returns schedules and their task results as a pair, or null if any step throws,
        /// including any chunk request or the open-shift lookup.
        /// </summary>
        public static async Task<Tuple<List<TimeClockSchedule>, List<ScheduleTaskResult>>> GetSchedule(DateTime? startDate, DateTime? endDate, ScheduleSearchFieldType? fieldType, IEnumerable<int> fieldValues = null, bool teamView = false)
        {
            try
            {
                DateTime? parsedStartDate = null;
                // Dates in the year 2000 or earlier are sent as null, so default or minimum
                // DateTime values act as an absent bound.
                if ((startDate.HasValue) && (startDate.Value.Year > 2000))
                {
                    parsedStartDate = startDate;
                }

                DateTime? parsedEndDate = null;
                if ((endDate.HasValue) && (endDate.Value.Year > 2000))
                {
                    parsedEndDate = endDate;
                }

                // The page type sent to the server is the SchedulePageType member whose number is
                // 4 on Android and 5 on other platforms.
                int allowedChunkCount = GlobalContext.Instance.GetSimpleHeader().IsAndroid ? 4 : 5;
                SchedulePageType pageType = (SchedulePageType)allowedChunkCount;

                // The first request passes 0 as the paging cursor. Later requests pass the last
                // schedule ID of the previous chunk.
                ScheduleChunkResult results = await new ApiProxy().ScheduleChunk_GetChunkAsync(parsedEndDate, fieldType, fieldValues, 0, pageType, parsedStartDate, null, ScheduleSearchFieldType.None, null, teamView, GlobalContext.IsSupervisor ? (int?)GlobalContext.SelectedDivisionId : null).ConfigureAwait(false);
                List<TimeClockSchedule> resultsSchedules = results?.Schedules?.ToList() ?? new List<TimeClockSchedule>();
                List<ScheduleTaskResult> resultsScheduleTaskResults = results?.ScheduleTaskResults?.ToList() ?? new List<ScheduleTaskResult>();

                // Loops while the server reports rows remaining. A null response ends the loop
                // because a null compared with 0 is false. Example: if the first chunk ends with
                // schedule ID 57 and RemainingCount is 3, the next call asks from 57 and its rows
                // are appended after the first chunk's.
                while (results?.RemainingCount > 0)
                {
                    // A null Schedules list sends a null cursor. An empty one makes Last() throw,
                    // which ends in the null return.
                    results = await new ApiProxy().ScheduleChunk_GetChunkAsync(parsedEndDate, fieldType, fieldValues, results.Schedules?.Last()?.TimeClockScheduleID, pageType, parsedStartDate, null, ScheduleSearchFieldType.None, null, teamView, GlobalContext.IsSupervisor ? (int?)GlobalContext.SelectedDivisionId : null).ConfigureAwait(false);
                    resultsSchedules = resultsSchedules.Concat(results?.Schedules ?? new List<TimeClockSchedule>()).ToList();
                    resultsScheduleTaskResults = resultsScheduleTaskResults.Concat(results?.ScheduleTaskResults ?? new List<ScheduleTaskResult>()).ToList();
                }

                // When fieldValues contains 1, schedules found in the selected employee's
                // open-shift requests are removed from both lists by TimeClockScheduleID. A null
                // Items collection leaves the lists unchanged.
                if (fieldValues?.Contains(1) == true)
                {
                    ContinuerListOfTimeClockScheduleOpenShiftRequest schedules = await ScheduleOpenShiftTask.GetScheduleOpenShifts(GlobalContext.PresentationManager.SelectedEmployeeID).ConfigureAwait(false);
                    if (schedules.Items != null)
                    {
                        List<int> idList = schedules.Items.Select(x => x.TimeClockScheduleID).ToList();

                        resultsSchedules = resultsSchedules.Where(y => !idList.Contains(y.TimeClockScheduleID)).ToList();
                        resultsScheduleTaskResults = resultsScheduleTaskResults.Where(y => !idList.Contains(y.TimeClockScheduleID)).ToList();
                    }
                }


                return new Tuple<List<TimeClockSchedule>, List<ScheduleTaskResult>>(resultsSchedules, resultsScheduleTaskResults);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetSchedule", ex);

                return null;
            }
        }

        /// <summary>
        /// Requests unconfirmed shifts for the selected division. A failed request also yields
        /// null, so callers cannot tell failure from a null reply.
        /// </summary>
        public static async Task<List<TimeClockSchedule>> GetUnconfirmedShifts()
        {
            try
            {
                return await new ApiProxy().ScheduleUnconfirmedShifts_GetAsync(GlobalContext.SelectedDivisionId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetUnconfirmedShifts", ex);

                return null;
            }
        }

        /// <summary>
        /// Requests the profile lookup list with no division argument, or returns null on failure.
        /// </summary>
        public static async Task<List<LookupEntity>> GetScheduleProfileList()
        {
            try
            {
                return await new ApiProxy().Profile_GetAllAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetScheduleProfileList", ex);

                return null;
            }
        }

        /// <summary>
        /// Asks the server for start and end times derived from schedule policy for the given time,
        /// employee and schedule. Supervisors scope the request to the selected division. Returns
        /// null on failure.
        /// </summary>
        public static async Task<StartTimeEndTimeReturnObject> GetStartTimeEndTimeFromScheudlePolicy(DateTime? timeOffset, int? employeeID, int? scheduleID)
        {
            try
            {
                int? divisionID = GlobalContext.IsSupervisor ? (int?)GlobalContext.SelectedDivisionId : null;
                return await new ApiProxy().ScheduleProfile_GetStartTimeEndTimeFromScheudlePolicyAsync(timeOffset, employeeID, scheduleID, divisionID).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetStartTimeEndTimeFromScheudlePolicy", ex);

                return null;
            }
        }

        public static async Task<ScheduleSettingsObject> GetScheduleSettings()
        {
            ScheduleSettingsObject result = null;

            try
            {
                // The result starts as null, so a failed request returns null after logging.
                result = await new ApiProxy().ScheduleSettings_GetAsync(GlobalContext.IsSupervisor ? (int?)GlobalContext.SelectedDivisionId : null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetScheduleSettings", ex);
            }

            return result;
        }

        public static async Task<TimeClockSchedule> GetTodaysSchedule()
        {
            try
            {
                // Reads today's schedule and shifts its times before returning it. Returns null on
                // failure.
                ScheduleResponse results = await new ApiProxy().Schedule_GetAsync().ConfigureAwait(false);

                if (results.Schedule != null)
                {
                    //Convert the end and start time to the correct timezone
                    //https://docs.microsoft.com/en-us/dotnet/api/system.timezoneinfo.isdaylightsavingtime?view=netframework-4.8
                    TimeZoneInfo easternZone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
                    // Start and end get separate offsets because they can fall on different sides
                    // of a daylight-saving change. Example: the base offset is -5 hours. A July
                    // start counts as daylight time, so its offset becomes -4 hours and 14:00
                    // becomes 10:00. A January time gets -5 hours.
                    TimeSpan easternOffset = easternZone.BaseUtcOffset.Add(TimeSpan.FromHours(easternZone.IsDaylightSavingTime(results.Schedule.StartTime) ? 1 : 0));
                    TimeSpan easternOffsetEndTime = easternZone.BaseUtcOffset.Add(TimeSpan.FromHours(easternZone.IsDaylightSavingTime(results.Schedule.EndTime) ? 1 : 0));
                    // SpecifyKind only labels the shifted value as Utc and does not move the clock
                    // time again.
                    results.Schedule.StartTime = DateTime.SpecifyKind(results.Schedule.StartTime.Add(easternOffset), DateTimeKind.Utc);
                    results.Schedule.EndTime = DateTime.SpecifyKind(results.Schedule.EndTime.Add(easternOffsetEndTime), DateTimeKind.Utc);


                }
                return results?.Schedule;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.GetTodaysSchedule", ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the value from the put endpoint, or 0 on failure. Callbacks behave as in
        /// CopySchedule, and the caller's schedule is left untouched because only the JSON
        /// round-tripped copy is shifted.
        /// </summary>
        public static async Task<int> SaveSchedule(TimeClockSchedule schedule, Action didSucceed = null, Action didFail = null)
        {
            int results = 0;

            try
            {
                //Work on a copy so the date values of the input stay unchanged

                var scheduleCopy = TimeClockSchedule.FromJson(schedule.ToJson());

                    //Convert the end and start time to the correct timezone
                    //https://docs.microsoft.com/en-us/dotnet/api/system.timezoneinfo.isdaylightsavingtime?view=netframework-4.8
                    TimeZoneInfo easternZone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
                    // Same per-time offset as in GetTodaysSchedule, added in the same direction. A
                    // July start of 14:00 becomes 10:00.
                    TimeSpan easternOffset = easternZone.BaseUtcOffset.Add(TimeSpan.FromHours(easternZone.IsDaylightSavingTime(scheduleCopy.StartTime) ? 1 : 0));
                    TimeSpan easternOffsetEndTime = easternZone.BaseUtcOffset.Add(TimeSpan.FromHours(easternZone.IsDaylightSavingTime(scheduleCopy.EndTime) ? 1 : 0));
                    // Unlike GetTodaysSchedule, the shifted times pass through
                    // SharedHelper.SetDateTimeKindUnspecified instead of being marked Utc.
                    scheduleCopy.StartTime = SharedHelper.SetDateTimeKindUnspecified(scheduleCopy.StartTime.Add(easternOffset));
                    scheduleCopy.EndTime = SharedHelper.SetDateTimeKindUnspecified(scheduleCopy.EndTime.Add(easternOffsetEndTime));


                // The shifted copy is what the server receives, with the selected division always
                // attached.
                results = await new ApiProxy().Schedule_PutAsync(scheduleCopy, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                didSucceed?.Invoke();
            }
            catch (Exception ex)
            {
                DataContext.SaveException("ScheduleSyncTask.SaveSchedule", ex);

                didFail?.Invoke();
            }

            return results;
        }
    }
}
