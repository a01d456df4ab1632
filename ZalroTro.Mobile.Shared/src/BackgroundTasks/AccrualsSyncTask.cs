/*
 * Pulls the employee's accruals and absences from the server and mirrors them into local tables in
 * one pass. Accruals are fetched and stored first because their DivisionPTOAccrualId values scope
 * the absence request. Absences are then fetched incrementally from the Absence module's
 * LastUpdate, deleted IDs are removed, and the rest are written with the server's clock time. On
 * any exception the error is logged, the failed callback runs and false is returned; on success
 * the success callback runs and true is returned.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Resources;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.BackgroundTasks.Requests;
using Constants = ZalroTro.Mobile.Shared.Constants;


namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public class AccrualsSyncTask
    {
        public static async Task<bool>  SyncAccruals(Action success = null, Action failed = null)
        {
            try
            {
                // Task that gets accrual list and refreshes AccrualTable and gets absence list to refresh the table  
                SystemModule module;
                DateTime? lastUpdate;
                int[] deletedIDs;

                // Server time, not device time, is stamped onto both refreshed tables.
                var serverDateTmeStamp = await ServerTask.GetServerDateTime().ConfigureAwait(false);
                var serverTime = serverDateTmeStamp.DateTime;
                var accruals = DataContext.SwagToMobileEmployeeAccrualList(
                        await EmployeeTask.GetEmployeeAccrualList().ConfigureAwait(false));
                DataContext.RefreshAccrualsTable(accruals, serverTime);

                module = DataContext.GetSystemModule(SystemModuleType.Absence);

                // Without an Absence module record, the sync asks for every change since 1 January
                // 1990.
                lastUpdate = new DateTime(1990, 1, 1);
                if (module != null)
                    lastUpdate = module.LastUpdate;

                var abesenceSwagObject =
                    await AbsenceTask.GetEmployeeAbsenceList(accruals.Select(a => a.DivisionPTOAccrualId).ToList(), lastUpdate).ConfigureAwait(false);
                deletedIDs = (await AbsenceTask.GetDeleteAbsenceForEmplyeeByDate(lastUpdate).ConfigureAwait(false))
                    .ToArray<int>();

                var absenceList = DataContext.SwagToMobileEmployeeAbsenceList(abesenceSwagObject);

                // Deletions run before the refresh, so removed records leave the table before the
                // changed ones are written.
                DataContext.DeleteAbsenceRecords(deletedIDs);
                DataContext.RefreshAbsenceTable(absenceList, serverTime, true);

                success?.Invoke();
                return true;
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("AccrualsSyncTask.SyncAccruals", e);
                failed?.Invoke();
                return false;
            }
        }
    }
}
