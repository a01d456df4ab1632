/*
 * Runs the app's fingerprint sign-in flows: the first-use prompt, the scan that enables sign-in,
 * login by fingerprint, and the settings switch that turns it on. Every entry point writes the
 * same static fields, so a later call replaces the activity, scan and dialog of an earlier one.
 * Setup scans end in Success or Cancel. Each of these rebuilds the stored fingerprint record from
 * the saved UserName, Company, Password and UserType settings, with Enabled true or false. That
 * record is what UserNeedsSetup reads. ChangeUser first saves the current session into those
 * settings and then hands off to OnSettingChange.
 */
using System;

using Android.App;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V4.OS;
using Android.Support.V7.Widget;
using ZalroTro.Mobile.Android.Classes;

namespace ZalroTro.Mobile.Android.Tools
{
    public static class FingerprintSignInContext
    {
        /// <summary>
        /// The activity from the most recent entry point; every dialog, settings read and save uses
        /// it, so results of an older scan show on the newest activity.
        /// </summary>
        static Activity _activity;
        /// <summary>
        /// Signal of the pending Authenticate call, or null when no scan was started or it was
        /// cleared; cancelling it aborts that scan.
        /// </summary>
        static CancellationSignal _cancellationSignal;
        static FingerprintManagerCompat _fingerprintManager;
        /// <summary>
        /// The dialog most recently created; button lambdas close whatever this refers to when
        /// clicked, not necessarily the dialog that owns the button.
        /// </summary>
        static CustomMessageBox _overlay;

        /// <summary>
        /// Null-conditional calls make this a no-op when nothing is open, and clearing both fields
        /// makes a repeated call do nothing.
        /// </summary>
        public static void CancelFingerprintSignIn()
        {
            _overlay?.Close();
            _overlay = null;
            _cancellationSignal?.Cancel();
            _cancellationSignal = null;
        }
        /// <summary>
        /// Prompts only when UserNeedsSetup finds no stored record and hardware exists; otherwise
        /// it returns without showing anything.
        /// </summary>
        public static void Check(Activity activity)
        {
            _activity = activity;

            _fingerprintManager = FingerprintManagerCompat.From(_activity);

            // let's first check if user hasn't setup the app for fingerprint signin
            if (UserNeedsSetup(_activity) && (_fingerprintManager.IsHardwareDetected))
            {
                // The dialog is created on the UI thread so Check can be called from any thread.
                _activity.RunOnUiThread(() =>
                {
                    // "No Thanks" goes to Cancel, which stores Enabled false, so a later Check no
                    // longer prompts. "Enable" starts a scan only when fingerprints are enrolled.
                    _overlay = new CustomMessageBox(_activity, "Fingerprint Sign-in",
                        "Would you like to enable raltator fingerprint sign-in?",
                        CustomMessageBox.MessageType.Question, true, true, false, "No Thanks", "Enable", false,
                        () =>
                        {
                            _overlay.Close();
                            Cancel();
                        },
                        () =>
                        {
                            _overlay.Close();
                            if (_fingerprintManager.HasEnrolledFingerprints)
                            {
                                Initiate();
                            }
                            else
                            {
                                NoEnrolledFingerprints();
                            }
                        }, null, false);
                    _overlay.Show();
                });
            }
        }
        /// <summary>
        /// Starts a Login-purpose scan; onSuccess goes straight to the callback, and no record is
        /// saved on any outcome.
        /// </summary>
        public static void TouchLogin(Activity activity, Action onSuccess)
        {
            _activity = activity;

            _fingerprintManager = FingerprintManagerCompat.From(_activity);

            _cancellationSignal = new CancellationSignal();

            // The cancel lambda reads the field when it runs, so it cancels whichever signal is
            // current then, not only the one created here.
            var authenticationCallback = new FingprintAuthCallback(_activity, FingerprintAuthPurpose.Login, onSuccess, () =>
            {
                if (_cancellationSignal != null)
                    _cancellationSignal.Cancel();
            },
            RetryLimitExceeded);

            // Null crypto object, flags 0 and a null handler; the only control kept is the
            // cancellation signal.
            _fingerprintManager.Authenticate(null, 0, _cancellationSignal, authenticationCallback, null);
        }
        /// <summary>
        /// True only with hardware present and a record that is blank in Username, Company and
        /// UserType and has Enabled false. For example, after "No Thanks" with a saved username the
        /// record has a Username, so this returns false. It also overwrites the shared manager.
        /// </summary>
        public static bool UserNeedsSetup(Activity activity)
        {
            _fingerprintManager = FingerprintManagerCompat.From(activity);

            var fingerprintUser = Helper.RetrieveFingerprintUser(activity);

            return _fingerprintManager.IsHardwareDetected
                            && String.IsNullOrWhiteSpace(fingerprintUser.Username)
                            && String.IsNullOrWhiteSpace(fingerprintUser.Company)
                            && String.IsNullOrWhiteSpace(fingerprintUser.UserType)
                            && !fingerprintUser.Enabled;
        }
        /// <summary>
        /// Setup-purpose scan whose outcomes go to Success, Cancel and RetryLimitExceeded.
        /// </summary>
        static void Initiate()
        {
            _fingerprintManager = FingerprintManagerCompat.From(_activity);

            _cancellationSignal = new CancellationSignal();

            var authenticationCallback = new FingprintAuthCallback(_activity, FingerprintAuthPurpose.Setup, Success, Cancel, RetryLimitExceeded);

            _fingerprintManager.Authenticate(null, 0, _cancellationSignal, authenticationCallback, null);
        }
        /// <summary>
        /// Aborts any pending scan and stores the saved credentials with Enabled false, which stops
        /// the first-use prompt from returning.
        /// </summary>
        private static void Cancel()
        {
            if (_cancellationSignal != null)
                _cancellationSignal.Cancel();

            // The record is read back from settings, so whatever was last saved under these keys
            // becomes the fingerprint identity.
            Helper.SaveFingerprintUser(_activity, new Models.FingerprintUser(
                Helper.RetrieveSettings(_activity, Shared.Constants.UserName),
                Helper.RetrieveSettings(_activity, Shared.Constants.Company),
                Helper.RetrieveSettings(_activity, Shared.Constants.Password),
                Helper.RetrieveSettings(_activity, Shared.Constants.UserType), false));

            _activity.RunOnUiThread(() =>
            {
                _overlay = new CustomMessageBox(_activity, "Fingerprint Sign-in",
                    "You can always activate the Fingerprint Sign-in by going to your preferences.",
                    CustomMessageBox.MessageType.Information, false, true, false, "", "OK", false,
                    () =>
                    {
                        _overlay.Close();
                    },
                    () =>
                    {
                        _overlay.Close();
                    }, null, false);
                _overlay.Show();
            });
        }
        private static void NoEnrolledFingerprints()
        {
            _activity.RunOnUiThread(() =>
            {
                _overlay = new CustomMessageBox(_activity, "Fingerprint Sign-in Error",
                    "Cannot use <b>Fingerprint Sign-in</b> because there are no fingerprints enrolled on your device. Please enroll at least one fingerprint in your device settings.",
                    CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false,
                    () =>
                    {
                        _overlay.Close();
                    },
                    () =>
                    {
                        _overlay.Close();
                    }, null, false);
                _overlay.Show();
            });
        }
        /// <summary>
        /// Shows the lockout message only; it neither cancels the signal nor changes the stored
        /// record.
        /// </summary>
        private static void RetryLimitExceeded()
        {
            _activity.RunOnUiThread(() =>
            {
                _overlay = new CustomMessageBox(_activity, "Fingerprint Sign-in Error",
                    "Your fingerprint could not be verified, and your device has locked fingerprint validation for 30 seconds. Please double-check to ensure your fingerprint is already set up in your device, and try again later.",
                    CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false,
                    () =>
                    {
                        _overlay.Close();
                    },
                    () =>
                    {
                        _overlay.Close();
                    }, null, false);
                _overlay.Show();
            });
        }

        /// <summary>
        /// Same record as Cancel but with Enabled true, built from the settings at the moment the
        /// scan succeeds.
        /// </summary>
        private static void Success()
        {
            Helper.SaveFingerprintUser(_activity, new Models.FingerprintUser(
                Helper.RetrieveSettings(_activity, Shared.Constants.UserName),
                Helper.RetrieveSettings(_activity, Shared.Constants.Company),
                Helper.RetrieveSettings(_activity, Shared.Constants.Password),
                Helper.RetrieveSettings(_activity, Shared.Constants.UserType), true));

            _activity.RunOnUiThread(() =>
            {
                _overlay = new CustomMessageBox(_activity, "Fingerprint Sign-in",
                    "Fingerprint sign-in has been successfully enabled. You can disable this feature by going into Settings on the mobile app.",
                    CustomMessageBox.MessageType.Information, false, true, false, "", "OK", false,
                    () =>
                    {
                        _overlay.Close();
                    },
                    () =>
                    {
                        _overlay.Close();
                    }, null, false);
                _overlay.Show();
            });
        }
        /// <summary>
        /// Both answers update the switch, and "No" calls finish itself. "Yes" leaves finish to
        /// OnSettingChange, which calls it once the scan resolves.
        /// </summary>
        public static void ChangeUser(Activity activity, SwitchCompat chkbox, Models.FingerprintUser fingerprintUser, Action finish)
        {
            _activity = activity;

            string msg = "Fingerprint Sign-in is already enabled on this phone for "
                + "<b>" + fingerprintUser.Username + "</b>"
                + " at company "
                + "<b>" + fingerprintUser.Company + "</b>"
                + " with "
                + "<b>" + fingerprintUser.UserType + "</b>"
                + " role. Would you like to overwrite it and assign it to the user/role that you are currently logged into?";

            _activity.RunOnUiThread(() =>
            {
                _overlay = new CustomMessageBox(_activity, "Fingerprint Sign-in", msg,
                    CustomMessageBox.MessageType.Question, true, true, false, "No", "Yes", false,
                    () =>
                    {
                        chkbox.Checked = false;
                        _overlay.Close();
                        finish();
                    },
                    () =>
                    {
                        _overlay.Close();
                        chkbox.Checked = true;

                        var fullUserName = Shared.GlobalContext.UserName;
                        // The split is at the last '@', so "a@b@corp" gives user "a@b" and company
                        // "corp". The name is expected to contain at least one '@'.
                        var separatorIndex = fullUserName.LastIndexOf("@");
                        var userName = fullUserName.Substring(0, separatorIndex);
                        var company = fullUserName.Substring(separatorIndex + 1);
                        var password = Shared.GlobalContext.Password;
                        var userType = Shared.GlobalContext.UserType;

                        // These saves must come before OnSettingChange, because Success and Cancel
                        // rebuild the record from these settings.
                        Helper.SaveSetting(activity, Shared.Constants.UserName, userName);
                        Helper.SaveSetting(activity, Shared.Constants.Company, company);
                        Helper.SaveSetting(activity, Shared.Constants.Password, password);
                        Helper.SaveSetting(activity, Shared.Constants.UserType, userType);

                        OnSettingChange(_activity, chkbox, finish);
                    }, null, false);
                _overlay.Show();
            });
        }
        /// <summary>
        /// Calls finish exactly once on every path: scan success, cancel, retry limit, no enrolled
        /// fingerprints, or no hardware.
        /// </summary>
        public static void OnSettingChange(Activity activity, SwitchCompat chkbox, Action finish)
        {
            _activity = activity;

            _fingerprintManager = FingerprintManagerCompat.From(_activity);

            if (_fingerprintManager.IsHardwareDetected)
            {
                if (_fingerprintManager.HasEnrolledFingerprints)
                {
                    _cancellationSignal = new CancellationSignal();

                    // Each outcome sets the switch before showing its dialog, so the switch shows
                    // the result even if the dialog is dismissed.
                    var authenticationCallback = new FingprintAuthCallback(_activity, FingerprintAuthPurpose.Setup, () =>
                    {
                        chkbox.Checked = true;
                        Success();
                        finish();
                    },
                    () =>
                    {
                        chkbox.Checked = false;
                        Cancel();
                        finish();
                    },
                    () =>
                    {
                        chkbox.Checked = false;
                        RetryLimitExceeded();
                        finish();
                    });

                    _fingerprintManager.Authenticate(null, 0, _cancellationSignal, authenticationCallback, null);
                }
                else
                {
                    chkbox.Checked = false;
                    NoEnrolledFingerprints();
                    finish();
                }
            }
            else
            {
                // Without hardware the switch is left as the user set it and no dialog appears.
                finish();
            }
        }
    }
}
