/*
 * Wraps the server calls behind absence requests and PTO accrual. Delete and Sync use
 * TimeCardService with the stored user name, password and user type; the other methods go through
 * ApiProxy. Each method catches every exception and logs it with DataContext.SaveException.
 * Instead of throwing, it reports through didSucceed/didFail callbacks or returns null or false.
 * Delete and Sync also keep the local absence table in step with the server after the remote call
 * returns.
 */
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TimeCardService = WebService.ZalroTroMobileTimeCardService.TimeCardService;
using EmployeeAbsence = ZalroTro.Presentation.Mobile.EmployeeAbsence;

namespace ZalroTro.Mobile.Android
{
    public static class AbsenceRequestsTasks
    {
        /// <summary>
        /// Both callbacks run after an await with ConfigureAwait(false), so they may run on a
        /// thread-pool thread; a caller that touches views from them has to marshal back to the UI
        /// thread.
        /// </summary>
        public async static Task Delete(int absenceRequestId, Action didSucceed, Action didFail)
        {
            try
            {
                // The local records are removed only after the server delete returns without
                // error or an "Error" reply. If the server call fails, the local copy is kept and didFail runs.
                using (var timeCardService = new TimeCardService())
                {
                    // The blocking service call is pushed onto the thread pool with Task.Run. A
                    // null response passes the check below and counts as success.
                    string response = await Task.Run(() => timeCardService.DeleteAbsenceRequest(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, absenceRequestId)).ConfigureAwait(false);
                    if (response != null && response.StartsWith("Error"))
                        throw new InvalidOperationException(response);
                    DataContext.DeleteAbsenceRecords(new[] { absenceRequestId });
                }

                didSucceed();
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(AbsenceRequestsTasks) + "." + nameof(Delete), e);
                didFail();
            }
        }
        /// <summary>
        /// Incremental download: it asks for absences changed and deleted since the module's last
        /// update timestamp, removes the deleted ones locally, then refreshes the local table with
        /// the changed ones.
        /// </summary>
        public async static Task Sync(Action didSucceed, Action didFail)
        {
            try
            {
                System.Console.WriteLine(nameof(AbsenceRequestsTasks) + " - " + nameof(Sync));
                using (var timeCardService = new TimeCardService())
                {
                    // Server time is read before the changed-list and deleted-list queries and is
                    // handed to RefreshAbsenceTable together with the downloaded records.
                    var serverTime = await Task.Run(() => timeCardService.GetServerDateTime()).ConfigureAwait(false);

                    var module = DataContext.GetSystemModule(SystemModuleType.EmployeeAbsence);
                    // With no stored module row the cutoff defaults to 1 Jan 1990, so a first sync
                    // asks for everything changed since then.
                    var lastUpdate = new DateTime(1990, 1, 1) as DateTime?;

                    if (module != null) lastUpdate = module.LastUpdate;

                    string byDateActivity = await Task.Run(() => timeCardService.GetSupervisorEmployeeAbsenceList(GlobalContext.UserName,
                        GlobalContext.Password, GlobalContext.UserType, null, null, null, lastUpdate)).ConfigureAwait(false);

                    // The same lastUpdate cutoff is sent to both queries, so the changed and
                    // deleted sets cover the same window.
                    int[] deletedRecords = await Task.Run(() =>
                        timeCardService.GetSupervisortDeleteAbsenceForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastUpdate)).ConfigureAwait(false);
                    // Deletions are applied before RefreshAbsenceTable writes the changed records.
                    DataContext.DeleteAbsenceRecords(deletedRecords);


                    DataContext.RefreshAbsenceTable(Helper.DeSerializeGenericList<EmployeeAbsence>(byDateActivity), serverTime, true);

                }
                didSucceed();
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(AbsenceRequestsTasks) + "." + nameof(Sync), e);
                Console.WriteLine(e);
                didFail();
            }
        }

        /// <summary>
        /// Returns the server's TimeClockEmployeeAbsence, or null when the put throws; on failure
        /// didFail runs before the exception is logged.
        /// </summary>
        public async static Task<TimeClockEmployeeAbsence> EmployeeAbsencePut(EmployeeAbsencePutModel employeeAbsencePutModel, int? employeeID, Action didSucceed, Action didFail)
        {
            TimeClockEmployeeAbsence result = null;
            try
            {
                var proxy = new ApiProxy();

                string data = employeeAbsencePutModel.ToJson();

                result = await proxy.EmployeeAbsence_PutAsync(employeeAbsencePutModel, employeeID).ConfigureAwait(false);
                didSucceed();
            }
            catch (Exception e)
            {
                didFail();
                DataContext.SaveException(nameof(AbsenceRequestsTasks) + "." + nameof(EmployeeAbsencePut), e);
            }

            return result;
        }

        /// <summary>
        /// Returns null on any failure and has no callbacks, so callers must null-check the result.
        /// </summary>
        public async static Task<TimeClockEmployeeAbsence> EmployeeAbsenceGet(int absenceID)
        {
            TimeClockEmployeeAbsence result = null;
            try
            {
                var proxy = new ApiProxy();

                result = await proxy.EmployeeAbsence_GetAsync(absenceID).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(AbsenceRequestsTasks) + "." + nameof(EmployeeAbsencePut), e);
            }
            return result;
        }

        /// <summary>
        /// There is no ConfigureAwait here, so the continuation resumes on the caller's context if
        /// it has one; null comes back on failure.
        /// </summary>
        public async static Task<AccrualBalance> GetEmployeePTOAccrualBalance(int employeeID, int absencePolicyId)
        {
            AccrualBalance results = null;
            try
            {
                var proxy = new ApiProxy();

                results = await proxy.EmployeePTOAccrual_GetBalanceForEmployeeAsync(employeeID, absencePolicyId);
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(AbsenceRequestsTasks) + "." + nameof(GetEmployeePTOAccrualBalance), e);
            }

            return results;
        }

        /// <summary>
        /// Both callbacks are optional. The bool is whatever the post reports, or false when it
        /// throws, so false alone does not separate a failed request from a server-side false.
        /// </summary>
        public async static Task<bool> EmployeePTOAccrualPost(List<AbsenceRequestEntity> absences, Action didSucceed, Action didFail)
        {
            bool results = false;

            try
            {
                var proxy = new ApiProxy();

                results = await proxy.EmployeePTOAccrual_PostAsync(absences);

                didSucceed?.Invoke();
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(AbsenceRequestsTasks) + "." + nameof(EmployeePTOAccrualPost), e);
                didFail?.Invoke();
            }
            return results;
        }
    }
}
