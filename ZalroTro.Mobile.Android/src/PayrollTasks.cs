/*
 * Fetches the payroll preview report for a payroll id as raw bytes, calling the service on a
 * worker thread with the credentials held in GlobalContext. If any exception occurs, it logs the
 * exception, invokes didFail and returns an empty array instead of null.
 */
using System;
using ZalroTro.Mobile.Shared;
using WebService.ZalroTroMobileTimeCardService;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Android
{
    public static class PayrollTasks
    {
        public static async Task<byte[]> GetPayrollPreview(int payrollID, Action didFail)
        {
            try
            {
                Console.WriteLine("PayrollTasks - GetPayrollPreview");

                using (TimeCardService timeCardService = new TimeCardService())
                {
                    return await Task.Run(() => timeCardService.GetPreviewPayrollReport(GlobalContext.UserName, GlobalContext.Password,
                                                                                        GlobalContext.UserType, payrollID)).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                didFail();
                return new byte[0];
            }
        }
    }
}
