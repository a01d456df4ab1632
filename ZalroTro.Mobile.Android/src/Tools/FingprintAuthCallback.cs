/*
 * Runs the fingerprint prompt overlay and turns fingerprint results into one of three callbacks.
 * The constructor shows a non-closable overlay on the UI thread whose Cancel button calls the
 * cancel callback. A canceled or lockout error closes the overlay and calls cancel or
 * tooManyAttempts, while a failed match only updates the message. On success a confirmation
 * overlay is shown for two seconds before success is called. The cancelInvoked flag keeps cancel
 * from running twice when the user's Cancel is followed by a canceled-error callback.
 */
using Android.Content;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using Android.Support.V4.Hardware.Fingerprint;
using System;
using System.Threading;
using System.Threading.Tasks;
using static ZalroTro.Mobile.Android.Classes.CustomMessageBox;

namespace ZalroTro.Mobile.Android.Tools
{
    internal class FingprintAuthCallback : FingerprintManagerCompat.AuthenticationCallback
    {
        /// <summary>
        /// These match the platform's FINGERPRINT_ERROR_CANCELED and FINGERPRINT_ERROR_LOCKOUT
        /// codes.
        /// </summary>
        private const int FingerprintErrorCanceled = 5;
        private const int FingerprintErrorLockout = 7;

        private global::Android.App.Activity _activity;
        private Classes.CustomMessageBox _overlay;
        private Action _success;
        private Action _cancel;
        private Action _tooManyAttempts;

        private bool cancelInvoked = false;

        public FingprintAuthCallback(
            global::Android.App.Activity activity,
            FingerprintAuthPurpose authKind,
            Action success,
            Action cancel,
            Action tooManyAttempts)
        {
            _activity = activity;
            _success = success;
            _cancel = cancel;
            _tooManyAttempts = tooManyAttempts;
            // Setup and sign-in differ only in this message.
            string message = authKind == FingerprintAuthPurpose.Setup
                        ? "Please place your fingerprint on the sensor to authenticate."
                        : "Sign in using your fingerprint.";

            _activity.RunOnUiThread(() =>
            {
                _overlay = new Classes.CustomMessageBox(
                    _activity,
                    "Fingerprint Sign-in",
                    message,
                    MessageType.Fingerprint,
                    showCancelButton: true,
                    showOkButton: false,
                    showNeutralButton: false,
                    cancelButtonText: "Cancel",
                    okButtonText: "Cancel",
                    allowClose: false,
                    cancelEvent: () => {
                        // Set before the cancel callback so a following canceled error does not
                        // call it again.
                        cancelInvoked = true;
                        _overlay.Close();
                        _cancel();
                    },
                    okEvent: () => {
                        _overlay.Close();
                    });
                _overlay.Show();
            });
        }

        public override void OnAuthenticationError(int errMsgId, Java.Lang.ICharSequence errString)
        {
            System.Console.WriteLine("OnAuthenticationError");
            // Other error codes are only logged and leave the overlay open.
            if (errMsgId == FingerprintErrorCanceled)
            {
                _overlay.Close();
                if (!cancelInvoked)
                {
                    _cancel();
                }
            }
            else if (errMsgId == FingerprintErrorLockout)
            {
                _overlay.Close();
                _tooManyAttempts();
            }
        }

        public override void OnAuthenticationFailed()
        {
            System.Console.WriteLine("OnAuthenticationFailed");
            // The overlay stays open so the user can try again.
            _overlay.UpdateMessage("Fingerprint not recognized.");
        }

        public override void OnAuthenticationHelp(int helpMsgId, Java.Lang.ICharSequence helpString)
        {
            System.Console.WriteLine("OnAuthenticationHelp");
        }

        public override void OnAuthenticationSucceeded(FingerprintManagerCompat.AuthenticationResult result)
        {
            System.Console.WriteLine("OnAuthenticationSucceeded");
            _activity.RunOnUiThread(() =>
            {
                _overlay.Close();
                _overlay = new Classes.CustomMessageBox(
                    _activity,
                    "Fingerprint recognized.",
                    "",
                    MessageType.FingerprintSuccess,
                    false,
                    false,
                    false);
                _overlay.Show();
                // After the delay, work resumes on a pool thread because of ConfigureAwait(false),
                // so closing the overlay and calling success are posted back to the UI thread.
                ThreadPool.QueueUserWorkItem(async (_) =>
                {
                    await Task.Delay(2000).ConfigureAwait(false);
                    _activity.RunOnUiThread(() =>
                    {
                        _overlay.Close();
                        _success();
                    });
                });
            });
        }
    }
}
