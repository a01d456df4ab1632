using System;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using System.Threading.Tasks;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Wraps the general-request service calls; failures never reach the caller as exceptions and
    /// are reported only through the didFail callback.
    /// </summary>
    public static class GeneralRequestsTasks
    {
        /// <summary>
        /// Calls on a webservice method to delete a general query on the database. Once the result is successful
        /// the requests record is deleted from the database also. Action Did Succeed is executed when the delete
        /// process was successful and Action Did Fail is executed if something happened in the way of the process.
        /// </summary>
        /// <param name="generalRequestId"> The unique identifier for the request record </param>
        /// <param name="didSucceed"> Action to be executed when the request was deleted successfully </param>
        /// <param name="didFail"> Action to be executed if there was an error performing the delete process </param>
        public static async Task Delete(int generalRequestId, Action didSucceed, Action didFail)
        {
            try
            {
                Console.WriteLine("GeneralRequestsTasks - Delete");

                using (TimeCardService timeCardService = new TimeCardService())
                {
                    // The service call runs on a thread-pool thread, and with
                    // ConfigureAwait(false) didSucceed or didFail may also run off the UI thread,
                    // so callbacks that touch views must marshal back.
                    string response = await Task.Run(() => timeCardService.DeleteGeneralRequest(GlobalContext.UserName, GlobalContext.Password,
                                                                              GlobalContext.UserType, generalRequestId)).ConfigureAwait(false);
                    if (response != null && response.StartsWith("Error"))
                        throw new InvalidOperationException(response);

                    // The local row is removed only after the server call returned without
                    // throwing or an "Error" reply, so a failed delete leaves the local record in place.
                    DataContext.DeleteRequestRecords(new int[] { generalRequestId });
                }

                // didSucceed sits inside the try, so an exception thrown by it is caught and
                // didFail runs as well.
                didSucceed();
            }
            catch(Exception e)
            {
                Console.WriteLine(e);
                didFail();
            }
        }

        /// <summary>
        /// Calls on service to retrieve all of the employees general query requests data and then replaces it in the database.
        /// Action Did Succeed is executed when the the operation was successful and Action Did Fail is executed if something
        /// happened in the way of the process.
        /// </summary>
        /// <param name="didSucceed"> Action to be executed when the process did successfully complete </param>
        /// <param name="didFail"> Action to be executed if we encountered a error performing the operation </param>
        public static async Task Sync(Action didSucceed, Action didFail)
        {
            try
            {
                Console.WriteLine("GeneralRequestsTasks - Sync");

                using (TimeCardService timeCardService = new TimeCardService())
                {
                    // Read before the lists are fetched, so the time handed to
                    // RefreshRequestsTable is never later than the data it is stored with.
                    DateTime serverTime = await Task.Run(() => timeCardService.GetServerDateTime()).ConfigureAwait(false);
                    SystemModule m = DataContext.GetSystemModule(SystemModuleType.GeneralQueries);
                    // With no module row, lastUpdate stays null and the service receives null
                    // instead of a date.
                    DateTime? lastUpdate = null;
                    if (m != null)
                        lastUpdate = m.LastUpdate;

                    string requestsString = await Task.Run(() => timeCardService.GetSupervisorEmployeeRequestList(GlobalContext.UserName, GlobalContext.Password,
                                                                                                                  GlobalContext.UserType, null, null, null, lastUpdate)).ConfigureAwait(false);

                    int[] requestsDeletedRecords = await Task.Run(() => timeCardService.GetSupervisortDeleteRequestForEmplyeeByDate(GlobalContext.UserName, GlobalContext.Password,
                                                                                                                                    GlobalContext.UserType, lastUpdate)).ConfigureAwait(false);

                    // Both local writes happen only after both service calls returned, so a
                    // failure in either call leaves the local table as it was.
                    DataContext.DeleteRequestRecords(requestsDeletedRecords);
                    DataContext.RefreshRequestsTable(Helper.DeSerializeGenericList<EmployeeRequest>(requestsString), serverTime);
                }

                didSucceed();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                didFail();
            }
        }
    }
}
