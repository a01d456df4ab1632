/*
 * Provides the Android form of the shared global context. Its static constructor registers a new
 * instance as GlobalContext.Instance, points DataContext at the app's personal folder and creates
 * the database, so the first use of this class triggers that setup. GetSimpleHeader describes the
 * device for log records, and the static properties hold app-wide state read elsewhere.
 */
using System;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.Tools;
using static ZalroTro.Presentation.Mobile.Enums;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

namespace ZalroTro.Mobile.Android.Tools
{
    public class DroidGlobalContext : GlobalContext
    {
        private string Serial;

        /// <summary>
        /// Runs once, before the first access to any static member or instance of this class;
        /// FolderPath is set before CreateDatabase is called.
        /// </summary>
        static DroidGlobalContext()
        {
            GlobalContext.Instance = new DroidGlobalContext();
            DataContext.FolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            DataContext.CreateDatabase();
        }

        public override SimpleLogHeader GetSimpleHeader()
        {
            // From Android 9 (API 28), Build.Serial cannot be read without phone-state permission,
            // so the Android ID plus a note is used instead and a debug record is written on each
            // call.
            if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.P)
            {
                var devId = global::Android.Provider.Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
                Serial = devId + " READ_PHONE_STATE or READ_PRIVILEGED_PHONE_STATE permission not enabled";
                DataContext.AddDebugRecord("DroidGlobalContext", "SimpleLogHeader", new { Message = "READ_PHONE_STATE or READ_PRIVILEGED_PHONE_STATE permission not enabled", Ids = new { devId, Serial } });
            }
            else
            {
                Serial = global::Android.OS.Build.Serial;
            }
            // DeviceId is the Android ID on every version; ModelInfo and GitVersion are JSON
            // strings.
            return new SimpleLogHeader
            {
                AppVersion = AppVersion,
                IsAndroid = true,
                DeviceId = global::Android.Provider.Settings.Secure.GetString(global::Android.App.Application.Context.ContentResolver,
                                                        global::Android.Provider.Settings.Secure.AndroidId),
                DeviceName = global::Android.OS.Build.Model,
                ModelInfo =  JsonConvert.SerializeObject(new
                {
                    global::Android.OS.Build.VERSION.Sdk,
                    global::Android.OS.Build.Device,
                    global::Android.OS.Build.Manufacturer,
                    global::Android.OS.Build.Brand,
                    global::Android.OS.Build.Hardware,
                    global::Android.OS.Build.Model,
                    global::Android.OS.Build.Id,
                    global::Android.OS.Build.Product,
                    Serial,
                }),
                GitVersion = JsonConvert.SerializeObject(Version.Current)
            };
        }

        public static string AppVersion { get; set; }

        public static bool GeocoderCheckInProgess { get; set; }

        public static bool GeocoderCheckSuccess { get; set; }

        public static GeocoderType GeocoderToUse { get; set; }

        /// <summary>
        /// Null when the stored value is not a LookupEntity array.
        /// </summary>
        public static LookupEntity[] PayrollList => Context[Constants.PayrollList] as LookupEntity[];
    }
}
