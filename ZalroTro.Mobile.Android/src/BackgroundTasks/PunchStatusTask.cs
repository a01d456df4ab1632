using System;
using System.Threading.Tasks;

using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;

using WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public static class PunchStatusTask
    {

        /// <summary>
        /// Cached status is reused for one hour; a record entered at 10:00 UTC is still used at
        /// 11:00 and refreshed after.
        /// </summary>
        public static TimeSpan Threshold => TimeSpan.FromHours(1);

        /// <summary>
        /// Reads only the local record and never calls the server; UnKnown when nothing is stored.
        /// </summary>
        public static PunchStatusEnum GetPunchStatusFromDb()
        {
            var record = DataContext.GetPunchStatusRecord();
            if( record == null)
                return PunchStatusEnum.UnKnown;

            return (PunchStatusEnum)record.PunchStatusEnum;
        }

        /// <summary>
        /// Makes a call the Web Service to determine if the user is clocked in or clocked out.
        /// </summary>
        /// <param name="forceUpdateAttempt">
        ///   true will bypass the Threshold and attempt to update the status
        ///   false will use the Threshold and only attempt and update if status is outside threshold.
        /// </param>
        /// <returns></returns>
        public static Task<PunchStatusEnum> IsCurrentlyPunchedIn(bool forceUpdateAttempt)
        {
            return IsCurrentlyPunchedIn(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, GlobalContext.PresentationManager.SelectedEmployeeID, forceUpdateAttempt);
        }

        /// <summary>
        /// Makes a call the Web Service to determine if the user is clocked in or clocked out.
        /// </summary>
        /// <param name="id">EmployeeID of currently logged in user</param>
        /// <param name="forceUpdateAttempt">
        ///   true will bypass the Threshold and attempt to update the status
        ///   false will use the Threshold and only attempt and update if status is outside threshold.
        /// </param>
        /// <returns></returns>
        public static async Task<PunchStatusEnum> IsCurrentlyPunchedIn(string userName, string password, string userType, int id, bool forceUpdateAttempt)
        {
            var punchStatus = PunchStatusEnum.UnKnown;

            try
            {
                // Deleting first means the lookup below finds no record, so a forced call always
                // goes to the server.
                if( forceUpdateAttempt )
                {
                    //Only delete record if its a force update attempt.
                    DataContext.DeletePunchStatusRecord();
                }

                var existingRecord = DataContext.GetPunchStatusRecord();
                // The comparison is inclusive and uses UTC on both sides, matching the TimeEntered
                // written below.
                if( existingRecord != null && existingRecord.TimeEntered.Add(Threshold) >= DateTime.UtcNow )
                {
                    //Use Record we already have in Database
                    punchStatus = (PunchStatusEnum)existingRecord.PunchStatusEnum;
                }

                //Check If Status is UnNown. Meaning:
                //    1. ForceUpdate attempt.
                //    or
                //    2. Record was null or past threshold we need to make a call the server for updated status.
                if( punchStatus == PunchStatusEnum.UnKnown )
                {
                    using (var svc = new TimeCardService())
                    {
                        // The blocking service call runs on the thread pool so the caller's thread
                        // is not held.
                        var statusString = await Task.Run(()=> svc.GetLiveStausForEmloyeeDirectory(userName, password, userType, id)).ConfigureAwait(false);

                        // Any reply other than this exact text counts as valid, and anything but
                        // "Clocked In" becomes ClockedOut.
                        if (statusString != "Not Valid Credntials")
                        {
                            punchStatus = statusString == "Clocked In" ? PunchStatusEnum.ClockedIn : PunchStatusEnum.ClockedOut;

                            //Save the status received from the server to the database.
                            var newRecord = new PunchStatusRecord {
                                TimeEntered = DateTime.UtcNow,
                                PunchStatusEnum = (int)punchStatus,
                                Source = $"{nameof(IsCurrentlyPunchedIn)}.{forceUpdateAttempt}"
                            };

                            DataContext.InsertPunchStatusRecord(newRecord);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers see UnKnown rather than an
                // exception.
                DataContext.SaveException(nameof(PunchStatusTask), e, new { id, forceUpdateAttempt });
                Console.WriteLine(e);
            }

            return punchStatus;
        }

    }
}
