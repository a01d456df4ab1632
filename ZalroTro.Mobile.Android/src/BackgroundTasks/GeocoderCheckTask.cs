/*
 * Asks the server which geocoder to use and stores the answer, plus whether the check worked, in
 * DroidGlobalContext flags. The in-progress flag is set first and cleared in finally, so it goes
 * back to false whether the call succeeds or throws. A failure leaves GeocoderToUse unchanged and
 * sets GeocoderCheckSuccess to false.
 */
using ZalroTro.Mobile.Android.Tools;
using System;
using System.Threading.Tasks;
using WebService;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class GeocoderCheckTask
    {
        public async static Task DoInBackgroundAsync()
        {
            DroidGlobalContext.GeocoderCheckInProgess = true;

            try
            {

                using (MyTimeCardService timeCardService = new MyTimeCardService())
                {
                    var result = await Task.Run( () => timeCardService.GetCurrentGeocoderType()).ConfigureAwait(false);
                    DroidGlobalContext.GeocoderCheckSuccess = true;
                    DroidGlobalContext.GeocoderToUse = result.GeocoderType;
                }

                DroidGlobalContext.GeocoderCheckSuccess = true;

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                DroidGlobalContext.GeocoderCheckSuccess = false;
            }
            finally
            {
                DroidGlobalContext.GeocoderCheckInProgess = false;
            }
        }
    }
}
