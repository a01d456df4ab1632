/*
 * Downloads the text at a given URI and returns it. It returns null when the download throws, and
 * the error is saved through DataContext instead of being rethrown.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Presentation.Mobile;
using Android.Locations;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net;
using Android.Support.V7.Widget;

using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class GooglePlacesSelectedAddressTask
    {
        /// <summary>
        /// strUri must parse as an absolute URI. A malformed one throws from the Uri constructor
        /// inside the try, so it also yields null.
        /// </summary>
        public static async Task<string> DownloadSelectedAddressString(string strUri)
        {

            WebClient webclient = new WebClient();
            string strResultData = null;

            try
            {
                strResultData = await webclient.DownloadStringTaskAsync(new Uri(strUri));
               
            }
            catch (Exception error)
            {
                DataContext.SaveException(nameof(GooglePlacesSelectedAddressTask) + "." + nameof(DownloadSelectedAddressString), error);
            }
            finally
            {
                // Disposed in finally so the client is released on both the success path and the
                // error path.
                webclient.Dispose();
            }
            return strResultData;


        }
    }
}
