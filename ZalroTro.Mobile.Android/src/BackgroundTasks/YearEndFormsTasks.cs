/*
 * Fetches year-end payroll forms from the time-card web service, using the user name, password and
 * user type held in GlobalContext. The blocking service calls run through Task.Run and are awaited
 * with ConfigureAwait(false), so the callbacks may run off the UI thread. Sync reads the module's
 * last update time, asks the service for the forms list as of that time, deserializes it, and
 * stores it together with the server time it fetched first.
 */
using System;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using GlobalContext = ZalroTro.Mobile.Shared.GlobalContext;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class YearEndFormsTasks
    {
        /// <summary>
        /// The file name arrives through the out parameter and is paired with the returned bytes.
        /// On any exception, didFail runs and the method returns an empty name with an empty array,
        /// for example ("", byte[0]), so the caller always receives a tuple.
        /// </summary>
        public static async Task<Tuple<string, byte[]>> GetFormAttachment(int employeeID, int payrollFormID, Action didFail)
        {
            try
            {
                System.Console.WriteLine("YearEndFormsTasks - GetFormByteArray");
                using (var timeCardService = new TimeCardService())
                {
                    string fileName = "";
                    var bytes = await Task.Run(() => timeCardService.GetPayrollForm(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, employeeID, payrollFormID, out fileName)).ConfigureAwait(false);

                    return new Tuple<string, byte[]>(fileName, bytes);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                didFail();

                return new Tuple<string, byte[]>("", new Byte[] { });
            }
        }

        public static async Task Sync(Action didSucceed, Action didFail)
        {
            try
            {
                System.Console.WriteLine("YearEndFormsTasks - Sync");
                using (var timeCardService = new TimeCardService())
                {
                    var serverTime = await Task.Run(() => timeCardService.GetServerDateTime()).ConfigureAwait(false);

                    // When no module record exists yet, lastUpdate stays null and is passed to the
                    // service unchanged.
                    var m = DataContext.GetSystemModule(SystemModuleType.YearEndPayrollForms);
                    DateTime? lastUpdate = null;
                    if (m != null) { lastUpdate = m.LastUpdate; }

                    var yearEndFormsStr = await Task.Run(() => timeCardService.GetEmployeeAnnualPayrollFormsList(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastUpdate)).ConfigureAwait(false);
                    var yearEndForms = Helper.DeSerializeGenericList<YearEndPayrollForm>(yearEndFormsStr);

                    DataContext.RefreshYearEndFormsTable(yearEndForms, serverTime);
                }

                // didSucceed runs only after the table refresh returns. Any exception before that
                // point runs didFail instead.
                didSucceed();
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
                didFail();
            }
        }
    }
}
