using System;

namespace WebService
{
    /// <summary>
    /// The one server setting: the environment variable ZALROTRO_SERVER, a base URL ending in '/'.
    /// When it is unset the proxies use the host the app names.
    /// </summary>
    public static class MyServices
    {
        public const string DefaultServerUrl = "https://webservice.timekeeping.example/ZalroTro/";

        public static string ServerUrl
        {
            get
            {
                var server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
                return string.IsNullOrWhiteSpace(server) ? DefaultServerUrl : server.Trim();
            }
        }
    }

    /// <summary>
    /// The app's TimeCardService; its address is {ServerUrl}TimeCardService.asmx.
    /// </summary>
    public class MyTimeCardService : ZalroTroMobileTimeCardService.TimeCardService
    {
    }

    /// <summary>
    /// The app's ClockService; its address is {ServerUrl}ClockService.asmx.
    /// </summary>
    public class MyClockService : ZalroTroMobileService.ClockService
    {
    }
}
