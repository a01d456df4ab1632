/*
 * Holds general English dialog text, such as button captions, warning and error titles, and update
 * result messages, as public static readonly strings.
 */
namespace ZalroTro.Mobile.Shared.Resources.Values
{
    public class CommonStrings
    {
        // Alerts and Dialogs
        public static readonly string TakeAPhoto = "Take a photo";
        public static readonly string UploadAFile = "Upload a file";
        /// <summary>
        /// The @ verbatim prefix yields the same value as a plain literal here, since the text has
        /// no backslashes or quotes.
        /// </summary>
        public static readonly string Warning = @"Warning";
        public static readonly string Error = @"Error";
        public static readonly string Cancel = @"Cancel";
        public static readonly string Ok = @"Ok";
        public static readonly string Select = @"Select";
        public static readonly string Yes = "Yes";
        public static readonly string CountryCode = "Country Code";
        public static readonly string UpdateSuccess = @"Your update was successfully processed";
        public static readonly string UpdateFailed = @"There was an issue while updating your request. Would you like to try again?";
    }
}
