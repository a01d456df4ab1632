/*
 * Runs a preferences screen: it inflates the settings layout, fills switches and radio buttons
 * from stored settings, and writes each user change back through Helper.SaveSetting. OnCreateView
 * sets up in order: find views, wire handlers, set fonts, build the Google sign-in client, then
 * load the phone number in the background. Turning the Google switch either unlinks a stored
 * account or launches the sign-in activity. OnActivityResult then checks the returned email
 * against the app user's email and, on a match, links the account on a worker thread and updates
 * the stored Google user list. The fingerprint switch hands off to FingerprintSignInContext, and a
 * flag makes it ignore repeated change events while that flow runs.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using Android.Content;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.Tools;
using System.Threading;
using System.Threading.Tasks;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Tools;
using System.Linq;
using ZalroTro.Mobile.Android.Models;
using ZalroTro.Mobile.Android.Classes;
using Android.Graphics;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V7.Widget;
using Android.Gms.Common.Apis;
using static Android.Gms.Common.Apis.GoogleApiClient;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using static ZalroTro.Mobile.Shared.Constants;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;

namespace ZalroTro.Mobile.Android
{
    [Obsolete]
    public class EmSettingsFragment : global::Android.App.Fragment
    {
        /// <summary>
        /// Set in OnAttach; every helper call and UI-thread callback below uses it, so the fragment
        /// must be attached before OnCreateView runs.
        /// </summary>
        Activity mActivity;
        View mView;
        RadioButton _radio12;
        RadioButton _radio24;
        RadioButton _radioMinutes;
        RadioButton _radioDecimal;
        string presManagerUser;
        string userCompany;
        /// <summary>
        /// Filled by splitting GlobalContext.UserName on '@': element 0 becomes presManagerUser and
        /// element 1 becomes userCompany. Both are compared against the stored Google and
        /// fingerprint users to decide whether those belong to the current account.
        /// </summary>
        string[] presManagerUserArr;
        GoogleApiClient mGoogleApiClient;
        /// <summary>
        /// Request codes passed to StartActivityForResult; OnActivityResult uses them to tell a
        /// Google sign-in result from a phone edit result.
        /// </summary>
        const int RC_SIGN_IN = 9001;
        const int PhoneEdit = 250;
        SwitchCompat _chkEnableQuickPunch;
        SwitchCompat _googleSignInCheckCheckbox;
        TextView _phoneTV;
        TextView _phoneValueTV;
        TextView _mobilePhoneTV;
        TextView _countryCodeTV;
        RelativeLayout _phoneSectionRL;
        /// <summary>
        /// Set to true just before control passes to FingerprintSignInContext, and cleared only by
        /// that flow's completion callback.
        /// </summary>
        bool fingerprintSignInTaskInProgress;
        /// <summary>
        /// Records the Google switch state right after it is loaded from storage.
        /// </summary>
        bool onLoadGSignInVal;
        CountryCodes _sharedCountryCodes;
        ImageView _flagIV;
        /// <summary>
        /// Replaced on every successful RC_SIGN_IN result and handed to
        /// GoogleSignInTask.SetupNewSignIn.
        /// </summary>
        public static SwagProxy.SignInArg args;
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            mActivity = activity;
        }


        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only a successful sign-in result for RC_SIGN_IN links the account, and only a
            // successful result for PhoneEdit reloads the number. Any other RC_SIGN_IN result
            // resets the Google switch to off; a cancelled phone edit leaves it as it is.
            if (resultCode == global::Android.App.Result.Ok && requestCode == RC_SIGN_IN)
            {
                global::Android.Gms.Auth.Api.SignIn.GoogleSignInResult result = global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                string email = GlobalContext.PresentationManager.Email;
                if (email != result.SignInAccount.Email)
                {
                    // Declared as null before it is assigned so the OK callback lambda can close
                    // the same instance it is built with.
                    CustomMessageBox messageBox = null;
                    messageBox = new CustomMessageBox(mActivity, "Error", "This Google email address is not associated with your account", CustomMessageBox.MessageType.Error,
                        false, true, false, null, "OK", true, null, () =>
                        {
                            messageBox.Close();
                        }, null);
                    messageBox.Show();
                    global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.SignOut(mGoogleApiClient); /// toggle off
                    // Puts the switch back to off without re-running GoogleSignIn_CheckedChange.
                    UpdteGoogleSwitchAfterError();
                }
                else
                {
                    // Expects UserName in "user@company" form. For example, "jdoe@acme" gives user
                    // "jdoe" and company "acme"; a name without '@' makes index [1] throw
                    // IndexOutOfRangeException.
                    var user = GlobalContext.UserName.Split('@')[0];
                    var userType = GlobalContext.UserType;
                    var pwd = GlobalContext.Password;
                    var company = GlobalContext.UserName.Split('@')[1];
                    args = new SwagProxy.SignInArg();
                    var credentials = new SwagProxy.JwtCredentials();
                    credentials.Password = pwd;
                    // The stored user type string must match a SwagProxy.UserType member name, or
                    // Enum.Parse throws ArgumentException.
                    credentials.UserType = (SwagProxy.UserType)Enum.Parse(typeof(SwagProxy.UserType), userType);
                    credentials.UserName = user;
                    args.Email = result.SignInAccount.Email;
                    args.Id = result.SignInAccount.Id;
                    args.Credentials = credentials;
                    // The linking call runs on the thread pool so the UI thread is not blocked.
                    // The Success and Failed callbacks move back to the UI thread themselves.
                    ThreadPool.QueueUserWorkItem(async delegate
                 {

                     // Because of ConfigureAwait(false), the list update below carries on off the
                     // UI thread. It touches only stored data, not views.
                     bool res = await GoogleSignInTask.SetupNewSignIn(args, new Action(Success), new Action(Failed)).ConfigureAwait(false);
                     if (res)
                     {
                         var googleUserList = Helper.RetrieveGoogleUser(mActivity);
                         // Any entry already holding the app email is removed before the new entry
                         // is added with Enabled set to true, so the list keeps one entry for that
                         // email.
                         var wasAlreadylinkedEmail = googleUserList.Where(x => x.GoogleLinkedEmail == email).FirstOrDefault();
                         if (wasAlreadylinkedEmail != null)
                             googleUserList.Remove(wasAlreadylinkedEmail);
                         googleUserList.Add(new GoogleSignInUser(user, company, pwd, userType, args.Email, true));
                         Helper.SaveGoogleUser(mActivity, googleUserList);
                     }
                 });
                }
            }
            else if (resultCode == global::Android.App.Result.Ok && requestCode == PhoneEdit)
            {
                // A successful edit in ProfilePreferenceEditActivity may have changed the number,
                // so the number is fetched again.
                LoadPhoneNumber();
            }
            else if (requestCode == RC_SIGN_IN)
            {
                // Covers a cancelled or failed sign-in.
                UpdteGoogleSwitchAfterError();
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            // Reconnects the client and asks for a silent sign-in; the pending result is kept only
            // in a local variable.
            if (mGoogleApiClient != null)
            {
                mGoogleApiClient.Connect();
                global::Android.Gms.Common.Apis.OptionalPendingResult opr =
                    global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.SilentSignIn(mGoogleApiClient);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // Pairs with the Connect in OnStart.
            mGoogleApiClient.Disconnect();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // All setup runs inside Helper.ActionWrapper, and the method returns whatever mView
            // holds afterwards.
            Helper.ActionWrapper(mActivity, () =>
            {
                base.OnCreateView(inflater, container, savedInstanceState);
                mView = inflater.Inflate(Resource.Layout.EmSettingsFragment, container, false);

                presManagerUserArr = GlobalContext.UserName.Split('@');
                presManagerUser = presManagerUserArr[0];
                userCompany = presManagerUserArr[1];
                _sharedCountryCodes = new CountryCodes();

                // When the main activity's selectedFragment is not "PREFERENCES", the left menu is
                // switched over. The profile row is dimmed to alpha 0.5 with its arrow hidden, and
                // the preferences row is tinted #45C3F4 at alpha 1 with its arrow shown.
                if (!((EmMainActivity)mActivity).selectedFragment.Equals("PREFERENCES"))
                {
                    LeftMenuListAdapter adapter = ((EmMainActivity)mActivity).adapter;
                    Helper.ChangeLeftMenuSelection("PREFERENCES", adapter.listViews);
                    adapter.profileLinearLayout.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
                    adapter.profileImageView.Alpha = 0.5f;
                    adapter.profileArrow.Visibility = ViewStates.Gone;
                    adapter.preferencesLinearLayout.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#45C3F4"));
                    adapter.preferencesImageView.Alpha = 1f;
                    adapter.preferencesArrow.Visibility = ViewStates.Visible;
                }

                // Order matters. SetupLayoutAndValues finds the views that the later steps use,
                // and it sets the checked states before SetupActions attaches the handlers, so
                // loading stored values does not trigger saves or a sign-in. LoadPhoneNumber
                // relies on _sharedCountryCodes created above.
                SetupLayoutAndValues();
                SetupActions();
                SetupFonts();
                BuildGoogleClient();
                LoadPhoneNumber();

            });
            return mView;
        }

        private void LoadPhoneNumber()
        {
            // Fetches the number on a pool thread, then writes the views on the UI thread.
            ThreadPool.QueueUserWorkItem(async (o) => {
                var phone = await SecurityUserTask.GetMobilePhone().ConfigureAwait(false);

                mActivity.RunOnUiThread(() => {
                    // A null or empty number leaves the phone fields as they are.
                    if (!string.IsNullOrEmpty(phone))
                    {
                        var country = _sharedCountryCodes.GetCountry(phone);
                        // Splits the stored number into a dial code and a local part. For example,
                        // "+441234567" with dial code "+44" shows "1234567" next to "+44".
                        _phoneValueTV.Text = phone.Replace(country.InternationalDialCode, "");
                        _countryCodeTV.Text = country.InternationalDialCode;
                        var bitmap = ImageHelper.ByteArrayToBitmap(country.Image);
                        ImageHelper.SetImageBitmap(mActivity, bitmap, _flagIV);
                    }
                });
            });
        }

        void UpdteGoogleSwitchAfterError()
        {
            // The handler is removed before Checked is set and added back after, so this change
            // does not re-run GoogleSignIn_CheckedChange and open the sign-in screen again.
            _googleSignInCheckCheckbox.CheckedChange -= GoogleSignIn_CheckedChange;
            _googleSignInCheckCheckbox.Checked = false;
            _googleSignInCheckCheckbox.CheckedChange += GoogleSignIn_CheckedChange;
        }

        private void SetupLayoutAndValues()
        {
            #region setup controls
            _radio12 = mView.FindViewById<RadioButton>(Resource.Id.radio12);
            _radio24 = mView.FindViewById<RadioButton>(Resource.Id.radio24);
            _radioMinutes = mView.FindViewById<RadioButton>(Resource.Id.radioMinutes);
            _radioDecimal = mView.FindViewById<RadioButton>(Resource.Id.radioDecimal);
            _chkEnableQuickPunch = mView.FindViewById<SwitchCompat>(Resource.Id.chkEnableQuickPunch);
            _googleSignInCheckCheckbox = mView.FindViewById<SwitchCompat>(Resource.Id.googleSignInCheckBox);
            _phoneTV = mView.FindViewById<TextView>(Resource.Id.phoneTV);
            _phoneValueTV = mView.FindViewById<TextView>(Resource.Id.phoneValueTV);
            _mobilePhoneTV = mView.FindViewById<TextView>(Resource.Id.mobilePhoneTV);
            _phoneSectionRL = mView.FindViewById<RelativeLayout>(Resource.Id.phoneSectionRL);
            _flagIV = mView.FindViewById<ImageView>(Resource.Id.flagIV);
            _countryCodeTV = mView.FindViewById<TextView>(Resource.Id.countryCodeTV);

            _chkEnableQuickPunch.ThumbDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(mActivity, Resource.Drawable.thumb_selector);
            _chkEnableQuickPunch.TrackDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(mActivity, Resource.Drawable.track_selector);
            _googleSignInCheckCheckbox.ThumbDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(mActivity, Resource.Drawable.thumb_selector);
            _googleSignInCheckCheckbox.TrackDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(mActivity, Resource.Drawable.track_selector);

            // The list may be null, hence the ?. operator. The switch starts checked only if the
            // entry for this username is enabled and its company and user type also match.
            var googleUserList = Helper.RetrieveGoogleUser(mActivity);
            var user = googleUserList?.Where(x => x.Username == presManagerUser).FirstOrDefault(); //Username here is the app account username
            if (user != null && user.Enabled && user.Username == presManagerUser && user.Company == userCompany && user.UserType == GlobalContext.UserType)
            {
                _googleSignInCheckCheckbox.Checked = user.Enabled;
            }

            onLoadGSignInVal = _googleSignInCheckCheckbox.Checked;

            // The fingerprint row is shown only when fingerprint hardware is detected; otherwise
            // it is hidden. The using block disposes the manager afterwards.
            using (var fingerprintManagerCompat = FingerprintManagerCompat.From(mActivity))
            {
                if (fingerprintManagerCompat.IsHardwareDetected)
                {
                    var fingerprintSignInCheckBox = mView.FindViewById<SwitchCompat>(Resource.Id.fingerprintSignInCheckBox);
                    fingerprintSignInCheckBox.ThumbDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(mActivity, Resource.Drawable.thumb_selector);
                    fingerprintSignInCheckBox.TrackDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(mActivity, Resource.Drawable.track_selector);
                    var fingerprintUser = Helper.RetrieveFingerprintUser(mActivity);
                    var fingerprintEnabled = fingerprintUser.Enabled;
                    // A stored fingerprint user that is enabled but belongs to another username,
                    // company or user type makes the switch show as off.
                    if (fingerprintUser.Enabled && ((fingerprintUser.Username != presManagerUser || fingerprintUser.Company != userCompany) || fingerprintUser.UserType != GlobalContext.UserType))
                    {
                        fingerprintEnabled = false;
                    }

                    // Click only flips Selected, which is separate from Checked; the saving is
                    // done in the CheckedChange handler.
                    fingerprintSignInCheckBox.Click += (object sender, EventArgs e) =>
                    {
                        fingerprintSignInCheckBox.Selected = !fingerprintSignInCheckBox.Selected;
                    };

                    // Checked is set before the handler is attached so loading does not start a
                    // fingerprint flow. The -= before += keeps the handler attached only once if
                    // this runs again.
                    fingerprintSignInCheckBox.Checked = fingerprintEnabled;
                    fingerprintSignInCheckBox.CheckedChange -= FingerprintSignInCheckBox_CheckedChange;
                    fingerprintSignInCheckBox.CheckedChange += FingerprintSignInCheckBox_CheckedChange;
                }
                else
                {
                    var row = mView.FindViewById<TableRow>(Resource.Id.tableRowFingerprintSignIn);
                    row.Visibility = ViewStates.Gone;
                }
            }

            string hourFormat = Helper.RetrieveSettings(mActivity, SettingHourFormat);
            string minutesFormat = Helper.RetrieveSettings(mActivity, SettingMinutesFormat);
            string quickPunch = Helper.RetrieveSettings(mActivity, SettingQuickPunch);

            // The value is written by bool.ToString, so it reads "True" or "False".
            // Convert.ToBoolean throws FormatException on any other text, and an empty value
            // leaves the switch at its layout default.
            if (!string.IsNullOrEmpty(quickPunch))
            {
                if (Convert.ToBoolean(quickPunch))
                {
                    _chkEnableQuickPunch.Checked = true;
                }
                else
                {
                    _chkEnableQuickPunch.Checked = false;
                }
            }

            if (!string.IsNullOrEmpty(minutesFormat))
            {
                // "0" selects Minutes and "1" selects Decimal, matching RadioMinutesButtonClick.
                // Any other value leaves both buttons unchecked.
                if (minutesFormat == "0") { _radioMinutes.Checked = true; }
                if (minutesFormat == "1") { _radioDecimal.Checked = true; }
            }

            if (!string.IsNullOrEmpty(hourFormat))
            {
                // These values match the two characters that RadioButtonClick saves.
                if (hourFormat == "24") { _radio24.Checked = true; }
                if (hourFormat == "12") { _radio12.Checked = true; }
            }
            #endregion
        }

        /// <summary>
        /// Passed to SetupNewSignIn and called from a pool thread, so the message box is shown
        /// through RunOnUiThread. Success does the same.
        /// </summary>
        void Failed()
        {
            mActivity.RunOnUiThread(() =>
            {
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(mActivity, "Error", "There was an error linking your google account to zalrotro account. Please make sure the google email and zalrotro email match to associate your account.", CustomMessageBox.MessageType.Error,
                    false, true, false, null, "OK", false, null, () =>
                    {
                        messageBox.Close();
                    }, null);
                messageBox.Show();
            });
        }

        void Success()
        {
            mActivity.RunOnUiThread(() =>
            {
                CustomMessageBox messageBox = null;
                messageBox = new CustomMessageBox(mActivity, "Success", "You have successfully linked your Google account!", CustomMessageBox.MessageType.Success,
                    false, true, false, null, "OK", false, null, () =>
                    {
                        messageBox.Close();
                    }, null);
                messageBox.Show();
            });

        }

        /// <summary>
        /// Runs on every checked change, and chooses its branch from the stored list rather than
        /// from e.IsChecked. If the entry for the app email belongs to the current user, the
        /// account is unlinked. If it belongs to another user, the client signs out and is rebuilt
        /// before sign-in is started. With no entry, sign-in starts directly.
        /// </summary>
        private void GoogleSignIn_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            SwitchCompat switchCompat = (SwitchCompat)sender;
            var googleUserList = Helper.RetrieveGoogleUser(mActivity);
            var user = googleUserList.Where(x => x.GoogleLinkedEmail == GlobalContext.PresentationManager.Email).FirstOrDefault();
            if (user != null && user.Enabled && user.Username == presManagerUser && user.Company == userCompany && user.UserType == GlobalContext.UserType)
            {
                global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.SignOut(mGoogleApiClient);
                // Removing the entry and saving the list means SetupLayoutAndValues will show the
                // switch as off next time.
                googleUserList.Remove(user);
                Helper.SaveGoogleUser(mActivity, googleUserList);
            }
            else if (user != null && user.Enabled && ((user.Username != presManagerUser || user.Company != userCompany) || user.UserType != GlobalContext.UserType))
            {
                global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.SignOut(mGoogleApiClient);
                // A new client is built before the sign-in intent is taken from it.
                BuildGoogleClient();
                Intent signInIntent = global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInIntent(mGoogleApiClient);
                StartActivityForResult(signInIntent, RC_SIGN_IN);
            }
            else // first time logging in
            {
                Intent signInIntent = global::Android.Gms.Auth.Api.Auth.GoogleSignInApi.GetSignInIntent(mGoogleApiClient);
                StartActivityForResult(signInIntent, RC_SIGN_IN);
            }
        }

        void BuildGoogleClient()
        {
            // Asking for the email is what fills SignInAccount.Email, which OnActivityResult
            // compares with the app email.
            var gso = new global::Android.Gms.Auth.Api.SignIn.GoogleSignInOptions.Builder(global::Android.Gms.Auth.Api.SignIn.GoogleSignInOptions.DefaultSignIn)
                .RequestEmail()
                .Build();
            mGoogleApiClient = new GoogleApiClient.Builder(mActivity)
                .AddApi(global::Android.Gms.Auth.Api.Auth.GOOGLE_SIGN_IN_API, gso)
                .Build();
            mGoogleApiClient.Connect();
        }

        private void SetupFonts()
        {
            TextView settingsTextView = mView.FindViewById<TextView>(Resource.Id.settingsTextView);
            TextView hourFormatTextView = mView.FindViewById<TextView>(Resource.Id.hourFormatTextView);
            TextView timeFormatTextView = mView.FindViewById<TextView>(Resource.Id.timeFormatTextView);
            TextView enableQuickPunchTextView = mView.FindViewById<TextView>(Resource.Id.enableQuickPunchTextView);
            TextView googleSignInTextView = mView.FindViewById<TextView>(Resource.Id.googleSignInTextView);
            TextView fingerprintSignInTextView = mView.FindViewById<TextView>(Resource.Id.fingerprintSignInTextView);
            TextView labelTaskTextView = mView.FindViewById<TextView>(Resource.Id.labelTaskTextView);
            TextView label12HourFormatTextView = mView.FindViewById<TextView>(Resource.Id.label12HourFormatTextView);
            TextView label24HourFormatTextView = mView.FindViewById<TextView>(Resource.Id.label24HourFormatTextView);
            TextView labelHourMinutesTextView = mView.FindViewById<TextView>(Resource.Id.labelHourMinutesTextView);
            TextView labelHourMinutesFormatDecimalTextView = mView.FindViewById<TextView>(Resource.Id.labelHourMinutesFormatDecimalTextView);

            settingsTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            hourFormatTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            timeFormatTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            enableQuickPunchTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            googleSignInTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            fingerprintSignInTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            labelTaskTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            _radio12.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _radio24.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _radioMinutes.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _radioDecimal.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            label12HourFormatTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            label24HourFormatTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            labelHourMinutesTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            labelHourMinutesFormatDecimalTextView.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // Only the phone heading uses the bold face; every other label uses the regular one.
            _phoneTV.SetTypeface(Tools.ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
            _phoneValueTV.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _mobilePhoneTV.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _countryCodeTV.SetTypeface(Tools.ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            var backBtn = mView.FindViewById<Button>(Resource.Id.backBarBtn);
            // Helper.Debounce wraps the call that opens the side menu, as with the other click
            // actions.
            backBtn.Click += (object sender, EventArgs e) => {
                Helper.Debounce(() => {
                    ((EmMainActivity)(Activity)).OpenSideMenu();
                });
            };

            _radio12.Click += RadioButtonClick;
            _radio24.Click += RadioButtonClick;
            _radioMinutes.Click += RadioMinutesButtonClick;
            _radioDecimal.Click += RadioMinutesButtonClick;
            // Quick punch is saved both here and in the Click handler below; both write the
            // switch's current Checked value.
            _chkEnableQuickPunch.CheckedChange += this.chkEnableQuickPunch_CheckedChange;
            _chkEnableQuickPunch.Click += (object sender, EventArgs e) =>
            {
                _chkEnableQuickPunch.Selected = !_chkEnableQuickPunch.Selected;
                Helper.SaveSetting(mActivity, Constants.SettingQuickPunch, _chkEnableQuickPunch.Checked.ToString());
            };

            _googleSignInCheckCheckbox.CheckedChange += GoogleSignIn_CheckedChange;
            _googleSignInCheckCheckbox.Click += (object sender, EventArgs e) =>
            {
                _googleSignInCheckCheckbox.Selected = !_googleSignInCheckCheckbox.Selected;
            };

            // Passes the displayed number and dial code to the edit screen. Its result comes back
            // to OnActivityResult under PhoneEdit.
            _phoneSectionRL.Click += (object sender, EventArgs e) => {
                Helper.Debounce(() => 
                {
                 Intent intent = new Intent();
                 intent.SetClass(mActivity, typeof(ProfilePreferenceEditActivity));
                 intent.PutExtra("phoneNumber", _phoneValueTV.Text);
                 intent.PutExtra("countryCode", _countryCodeTV.Text);
                    
                    StartActivityForResult(intent, PhoneEdit);
                });
            };
        }

        private void FingerprintSignInCheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The flag is checked first so the event raised by setting Checked further down
            // returns here at once.
            if (fingerprintSignInTaskInProgress)
            {
                return;  /// prevent multiple event fires with user interaction prior to processses complete.
            }

            SwitchCompat switchCompat = (SwitchCompat)sender;
            FingerprintUser fingerprintUser = Helper.RetrieveFingerprintUser(mActivity);
            if (fingerprintUser.Enabled && switchCompat.Checked && ((fingerprintUser.Username != presManagerUser || fingerprintUser.Company != userCompany) || fingerprintUser.UserType != GlobalContext.UserType))
            {
                //// different user/company or not fingerprint credentials not enrolled for current user.
                this.fingerprintSignInTaskInProgress = true;
                // The flag is set before this line, so the change event it raises is ignored.
                switchCompat.Checked = false;

                // ChangeUser receives the switch and the stored user, and its completion callback
                // clears the flag.
                FingerprintSignInContext.ChangeUser(this.mActivity, switchCompat, fingerprintUser, () => {
                    this.fingerprintSignInTaskInProgress = false;
                });
            }
            else
            {
                // Turning the switch on when no other user's fingerprint entry is enabled starts
                // the enrolment flow through OnSettingChange.
                if (switchCompat.Checked)
                {
                    this.fingerprintSignInTaskInProgress = true;
                    FingerprintSignInContext.OnSettingChange(mActivity, switchCompat, () => {
                        this.fingerprintSignInTaskInProgress = false;
                    });
                }
                else
                {
                    // Turning the switch off overwrites the stored fingerprint user with empty
                    // fields and Enabled set to false.
                    Helper.SaveFingerprintUser(mActivity, new FingerprintUser("", "", "", "", switchCompat.Checked));
                }
            }
        }

        private void chkEnableQuickPunch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Looks the switch up by ID instead of using sender; it is the same view as
            // _chkEnableQuickPunch. The value is saved as "True" or "False".
            var chkEnableQuickPunch = mView.FindViewById<SwitchCompat>(Resource.Id.chkEnableQuickPunch);
            Helper.SaveSetting(mActivity, Constants.SettingQuickPunch, chkEnableQuickPunch.Checked.ToString());
        }

        private void RadioButtonClick(object sender, EventArgs e)
        {
            /// prevent multiple event fires with user interaction.
            Helper.Debounce(() => {
                RadioButton radioButton = (RadioButton)sender;
                // Saves the first two characters of the button label, so a label starting with
                // "24" saves "24". A label shorter than two characters makes Substring throw
                // ArgumentOutOfRangeException.
                Helper.SaveSetting(mActivity, SettingHourFormat, radioButton.Text.Substring(0, 2));
            });
        }

        private void RadioMinutesButtonClick(object sender, EventArgs e)
        {
            /// prevent multiple event fires with user interaction.
            Helper.Debounce(() => {
                RadioButton radioButton = (RadioButton)sender;
                // Matches the exact button label. Any other label falls to the default case and
                // saves nothing.
                switch (radioButton.Text)
                {
                    case "Minutes":
                        Helper.SaveSetting(mActivity, SettingMinutesFormat, "0");
                        break;
                    case "Decimal":
                        Helper.SaveSetting(mActivity, SettingMinutesFormat, "1");
                        break;
                    default:
                        break;
                }
            });
        }

    }
}
