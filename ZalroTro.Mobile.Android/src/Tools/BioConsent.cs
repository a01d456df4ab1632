/*
 * Holds the fixed consent wording as an HTML string and hands it out through a method that returns
 * a task, so callers await it like any other asynchronous text source.
 */
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Android.Tools
{
    /// <summary>
    /// The wording of the biometric data consent agreement, as HTML for the consent box.
    /// </summary>
    public static class BioConsent
    {
        /// <summary>
        /// The bold and line-break tags mean this string must be rendered as HTML, not shown as
        /// plain text.
        /// </summary>
        private const string Text =
            "<b>Biometric Data Consent</b><br/><br/>" +
            "Your employer uses this app to record your time and attendance. When you punch, the app may capture " +
            "a photo of your face, and your device may use your fingerprint or another biometric to sign you in. " +
            "Photos are used only to confirm that the punch is yours; fingerprints stay on your device and are " +
            "never sent to your employer or to us.<br/><br/>" +
            "Biometric data is kept only as long as your employer needs it for time and attendance records and " +
            "is then deleted, and it is not sold or shared with anyone else unless the law requires it.<br/><br/>" +
            "By tapping Accept you agree that biometric data may be collected, stored and used as described above. " +
            "You may withdraw your consent at any time by contacting your employer.";

        /// <summary>
        /// The task is already complete when returned, so awaiting it never waits.
        /// </summary>
        public static Task<string> BioConsentText()
        {
            return Task.FromResult(Text);
        }
    }
}
