/*
 * Runs a one-click payroll on the server and routes the outcome to optional UI callbacks.
 * OneClickPayroll wraps ProcessOneClickPayroll, and the third tuple item picks the success or the
 * warning callback. Any exception is logged, fires the failure callback and yields null.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Payroll
{
    public class OneClickPayrollTask
    {
        public static async Task<TupleOfListOfCheckHeaderAndListOfPayrollValidationMessageAndBooleanAndStringAndDecimal> OneClickPayroll(int id, bool forceForWarnings, Action showSuccessScreen = null, Action showWarningScreen = null, Action failed = null)
        {
            try
            {
                var response = await ProcessOneClickPayroll(id, forceForWarnings).ConfigureAwait(false);

                // A null response throws here and lands in the catch, so failed runs and null is
                // returned.
                if (!response.Item3)
                {
                    showWarningScreen?.Invoke();
                }
                else
                {
                    showSuccessScreen?.Invoke();
                }

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(OneClickPayrollTask) + "." + nameof(OneClickPayroll), e);

                failed?.Invoke();

                return null;
            }
        }

        /// <summary>
        /// There is no try/catch here, so exceptions reach the caller. The division id is sent only
        /// for supervisors and is null otherwise.
        /// </summary>
        public static async Task<TupleOfListOfCheckHeaderAndListOfPayrollValidationMessageAndBooleanAndStringAndDecimal> ProcessOneClickPayroll(int id, bool forceForWarnings)
        {
            return await new ApiProxy().SupervisorAdminPayroll_ProcessOneClickPayrollAsync(id, forceForWarnings, GlobalContext.IsSupervisor ? GlobalContext.SelectedDivisionId : (int?)null).ConfigureAwait(false);
        }
    }
}
