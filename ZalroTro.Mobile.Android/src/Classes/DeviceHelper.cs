/*
 * Reports device facts for the Android app: whether a camera is present and can be opened, which
 * platform API level is running, and a readable device name. GetDeviceName first looks the device
 * up in a fixed table of display names. If nothing matches, it builds a name from the manufacturer
 * and model, with Capitalize upper-casing the first letter of each word.
 * IsGalaxyS4AndRunningLollipop relies on that built name.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Hardware;
using ZalroTro.Mobile.Shared.DataAccess;
using System.Globalization;

namespace ZalroTro.Mobile.Android.Classes
{
    public static partial class DeviceHelper
    {
        /// <summary>
        /// An entry is chosen when its text ends with the device's "Device|Model" string, and the
        /// text before the bar is then returned as the name.
        /// </summary>
        private static string[] SUPPORTED_DEVICES = new string[] {
            "D300 HHP|E500_KVM",
            "D320 HHP|G2TOUCHA",
            "D4000 HHP|D4001",
            "Honeywell MS7180-I|MS7180-I",
            "Honeywell MS7580-2|ms7580-20",
            "Honeywell MS5145-2|MS5145-2",
            "Honeywell EDA5X-2|EDA52",
            "Honeywell VM1A-2|VM1A",
            "Honeywell CT60-2|CT60",
            "Honeywell CT50-2|CT50",
            "Honeywell EDA51-2|EDA51",
            "Janus 320 HHP|S390",
            "Janus 420 HHP|S392",
            "Janus 600 HHP|S610",
            "Janus 640 HHP|S670",
            "Janus 660 HHP|S668"
        };

        public static global::Android.Hardware.Camera GetCameraInstance()
        {
            global::Android.Hardware.Camera c = null;
            try
            {
                c = global::Android.Hardware.Camera.Open();
            }
            catch (System.Exception e) {

                // A failed open is logged and null is returned, so callers must check for null
                // before using the camera.
                DataContext.SaveException(nameof(DeviceHelper) + "." + nameof(GetCameraInstance), e);
            }
            return c; 
        }

        public static bool CheckCameraHardware(global::Android.Content.Context context){
            // This only checks the declared system feature; it does not show whether the camera
            // can actually be opened, which GetCameraInstance tests.
            if (context.PackageManager.HasSystemFeature (global::Android.Content.PM.PackageManager.FeatureCamera))
            {
                // this device has a camera
                return true;
            }
            else
            {
                // no camera on this device
                return false;
            }
        }

        public static string GetDeviceName()
        {
            // For example, Device "HHP" and Model "E500_KVM" give "HHP|E500_KVM". The first entry
            // ends with that string, so "D300 HHP" is returned. The match is case-sensitive.
            string deviceAndModel = string.Format("{0}|{1}", Build.Device, Build.Model);

            foreach (var item in SUPPORTED_DEVICES)
            {
                if (item.EndsWith(deviceAndModel, StringComparison.Ordinal))
                    return item.Split('|')[0];
            }

            String manufacturer = Build.Manufacturer;
            String model = Build.Model;
            // The comparison is ordinal, so manufacturer "Foo" with model "Foo X1" yields "Foo
            // X1", while manufacturer "foo" with model "X1" yields "Foo X1".
            if (model.StartsWith(manufacturer, StringComparison.Ordinal))
            {
                return Capitalize(model);
            }
            else
            {
                //special case for HTC devices
                if (manufacturer.Equals("htc", StringComparison.OrdinalIgnoreCase))
                    manufacturer = manufacturer.ToUpper(CultureInfo.CreateSpecificCulture("en"));
                return Capitalize(manufacturer) + " " + model;
            }
        }

        public static bool IsGalaxyS4AndRunningLollipop()
        {
            // "Galaxy S4" is not in the table, so it can only come from the manufacturer and model
            // fallback.
            return GetDeviceName() == "Galaxy S4" && Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop;
        }

        public static bool API24andHigher()
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.N;
        }

        public static bool API26andHigher()
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.O;
        }

        public static bool API29andHigher()
        {
            return Build.VERSION.SdkInt >= BuildVersionCodes.Q;
        }

        /**
		 * Method copied from android.text.TextUtils since we don't want to have such a large dependency just for a simple string manipulation
		 */
        private static String Capitalize(String str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            char[] arr = str.ToCharArray();
            bool capitalizeNext = true;

            String phrase = "";
            foreach (char c in arr)
            {
                if (capitalizeNext && char.IsLetter(c))
                {
                    phrase += char.ToUpper(c).ToString();
                    capitalizeNext = false;
                }
                else
                {
                    // The flag stays set across non-letters and is set again after whitespace, so
                    // "1abc def" becomes "1Abc Def".
                    capitalizeNext |= char.IsWhiteSpace(c);
                    phrase += c.ToString();
                }
            }
            return phrase;
        }
    }
}
