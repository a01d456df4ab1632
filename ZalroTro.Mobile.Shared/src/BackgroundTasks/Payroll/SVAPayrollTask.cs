/*
 * Fetches a full payroll for one employee in the selected division and hands it both to an
 * optional success callback and to the caller; on any exception it logs under
 * "SVAPayrollTask.GetPayrollFull", runs the failure callback and returns null.
 */
namespace ZalroTro.Mobile.Shared.BackgroundTasks.Payroll
{
    using ZalroTro.Mobile.Shared.DataAccess;
    using ZalroTro.Mobile.Shared.InternalApiProxy;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using System;
    using System.Threading.Tasks;

    public class SVAPayrollTask
    {
        public static async Task<Payroll> GetPayrollFull(int payrollID, int employeeID, Action<Payroll> success = null, Action failure = null)
        {
            try
            {
                var apiobj = new ApiProxy();
                var apipayroll = await apiobj.SVAPayroll_GetPayrollFullAsync(payrollID, employeeID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                success?.Invoke(apipayroll);
                return apipayroll;
            }
            catch (Exception ex)
            {
                DataContext.SaveException("SVAPayrollTask.GetPayrollFull", ex);
                failure?.Invoke();
                return null;
            }
        }
    }
}
