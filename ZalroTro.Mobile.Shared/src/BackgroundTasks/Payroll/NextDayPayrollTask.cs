/*
 * Wraps the next-day payroll server calls and two local helpers. Each async method creates a new
 * ApiProxy and sends the selected division id from GlobalContext. Any exception is logged and
 * turned into a null result, so callers must check for null. GetBusinessDays counts weekdays
 * between two dates, and Has360Plus reads the plan type held by the presentation manager; neither
 * of them calls the server.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.BackgroundTasks.Payroll
{
    public class NextDayPayrollTask
    {
        /// <summary>
        /// Null means the call failed and was logged, not that no issue exists.
        /// </summary>
        public static async Task<TupleOfBooleanAndNullableOfDateTimeAndBoolean> HasNextdayPayrollIssue(int payrollID)
        {
            try
            {
                var response = await new ApiProxy().SVAPayroll_HasNextDayPayrollIssueAsync(payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(NextDayPayrollTask) + "." + nameof(HasNextdayPayrollIssue), e);

                return null;
            }
        }

        public static async Task<FileResponse> ChangePayrollCheckDate(NextDayOverrideParam overrideParams, int payrollID)
        {
            try
            {
                var response = await new ApiProxy().SVAPayroll_ChangePayrollCheckDateAsync(overrideParams, payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);
                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(NextDayPayrollTask) + "." + nameof(ChangePayrollCheckDate), e);

                return null;
            }
        }

        public static async Task<FileResponse> OverridePayrollNextDay(NextDayOverrideParam overrideParams, int payrollID)
        {
            try
            {
                var response = await new ApiProxy().SVAPayroll_OverridePayrollNextDayAsync(overrideParams, payrollID, GlobalContext.SelectedDivisionId).ConfigureAwait(false);

                return response;
            }
            catch (Exception e)
            {
                DataContext.SaveException(nameof(NextDayPayrollTask) + "." + nameof(OverridePayrollNextDay), e);

                return null;
            }
        }

        /// <summary>
        /// Counts Monday to Friday days with both ends included, using double arithmetic. Example:
        /// Monday to Friday of one week gives 1 + (4*5 - (1-5)*2)/7 = 1 + 28/7 = 5, and Monday to
        /// the next Monday gives 1 + 35/7 = 6.
        /// </summary>
        public static double GetBusinessDays(DateTime startD, DateTime endD)
        {
            double calcBusinessDays =
                1 + ((endD - startD).TotalDays * 5 -
                ((int)startD.DayOfWeek - (int)endD.DayOfWeek) * 2) / 7;

            // The formula still counts a Saturday end or a Sunday start, so one day is taken off
            // for each. Example: Monday to Saturday gives 1 + (25 + 10)/7 = 6 before this line and
            // 5 after it.
            if (endD.DayOfWeek == DayOfWeek.Saturday) calcBusinessDays--;
            if (startD.DayOfWeek == DayOfWeek.Sunday) calcBusinessDays--;

            return calcBusinessDays;
        }

        /// <summary>
        /// A null plan type gives false, and only the values 2 and 3 give true.
        /// </summary>
        public static bool Has360Plus()
        {
            if (GlobalContext.PresentationManager.PlanType == null)
                return false;

            return GlobalContext.PresentationManager.PlanType == 2 || GlobalContext.PresentationManager.PlanType == 3;
        }
    }
}
