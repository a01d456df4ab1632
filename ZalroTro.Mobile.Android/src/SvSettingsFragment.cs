/*
 * Builds a preferences screen with four parts: the hour and minute display formats, kept as saved
 * settings; a fingerprint sign-in switch; a Google sign-in link switch; and the user's mobile
 * phone number. OnCreateView splits GlobalContext.UserName into user and company, finds the views
 * and wires their handlers, restores the saved formats and switch states, then builds the Google
 * API client and loads the phone number in the background. Turning the Google switch starts a
 * sign-in activity, and OnActivityResult checks the returned email, runs
 * GoogleSignInTask.SetupNewSignIn on the thread pool and saves the linked user. Both switches
 * treat a stored entry as the current user's only when its username, company and user type all
 * match. Editing the phone opens ProfilePreferenceEditActivity, and its result reloads the number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Hardware.Fingerprint;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Models;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.SwagProxy;
using System.Threading;
using Android.Support.V7.App;

namespace ZalroTro.Mobile.Android
{
  [Obsolete]
  public class SvSettingsFragment:Fragment
  {
        /// <summary>
        /// Set in OnAttach; every helper call and every cast to SvMainActivity relies on it, so the
        /// fragment must be attached before OnCreateView runs.
        /// </summary>
        Activity mActivity =null;
        View mView = null;
        RadioButton radio12;
        RadioButton radio24;
        RadioButton radioMinutes;
        RadioButton radioDecimal;
    /// <summary>
    /// Hold the parts of GlobalContext.UserName before and after the '@'; they are compared against
    /// stored fingerprint and Google users.
    /// </summary>
    string presManagerUser;
    string userCompany;
    string[] presManagerUserArr;
    SwitchCompat googleSignInCheckCheckbox;
    GoogleApiClient mGoogleApiClient;
    /// <summary>
    /// Request codes that let OnActivityResult tell a Google sign-in result from a phone edit
    /// result.
    /// </summary>
    const int RC_SIGN_IN = 9001;
    const int PhoneEdit = 250;
    /// <summary>
    /// Records the Google switch's Checked state as restored at load.
    /// </summary>
    bool onLoadGSignInVal;
    /// <summary>
    /// Guards FingerprintSignInCheckBox_CheckedChange against re-entry while a change flow runs,
    /// including the re-entry caused when the handler sets Checked itself.
    /// </summary>
    bool fingerprintSignInTaskInProgress = false;

    TextView _phoneTV;
    TextView _phoneValueTV;
    TextView _mobilePhoneTV;
    TextView _countryCodeTV;
    RelativeLayout _phoneSectionRL;
    CountryCodes _sharedCountryCodes;
    ImageView _flagIV;

    /// <summary>
    /// Static so the thread-pool work item queued in OnActivityResult reads the SignInArg built
    /// there.
    /// </summary>
    public static SignInArg args;

    public override void  OnAttach(Activity activity)
    {
      base.OnAttach(activity);
      this.mActivity = activity;
    }
    public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      // mView is assigned only inside this wrapped action and is returned after it.
      Helper.ActionWrapper(mActivity, () =>
      {

        View view = base.OnCreateView(inflater, container, savedInstanceState);
        mView = inflater.Inflate(Resource.Layout.SettingsView, container, false);
        // UserName must contain '@' here: for "jdoe@acme" the user is "jdoe" and the company is
        // "acme"; without it, index 1 throws IndexOutOfRangeException.
        presManagerUserArr = GlobalContext.UserName.Split("@");
        presManagerUser = presManagerUserArr[0];
        userCompany = presManagerUserArr[1];
        _sharedCountryCodes = new CountryCodes();


        // Updates the left menu's selection only when the activity does not already report
        // PREFERENCES as the selected fragment.
        if (!(((SvMainActivity)mActivity).selectedFragment.Equals("PREFERENCES")))
        {
          Helper.ChangeLeftMenuSelection("PREFERENCES", ((SvMainActivity)mActivity).adapter.listViews);
        }



        Button myButton = mView.FindViewById<Button>(Resource.Id.menu_button);
        myButton.Click += delegate
        {
          Helper.Debounce(() =>
          {
              ((SvMainActivity)mActivity).OpenSideMenu();
          });
        };

        radio12 = mView.FindViewById<RadioButton>(Resource.Id.radio12);
        radio24 = mView.FindViewById<RadioButton>(Resource.Id.radio24);
        radioMinutes = mView.FindViewById<RadioButton>(Resource.Id.radioMinutes);
        radioDecimal = mView.FindViewById<RadioButton>(Resource.Id.radioDecimal);

        _phoneTV = mView.FindViewById<TextView>(Resource.Id.phoneLabelValue);
        _phoneValueTV = mView.FindViewById<TextView>(Resource.Id.phoneValue);
        _mobilePhoneTV = mView.FindViewById<TextView>(Resource.Id.mobilePhone);
        _phoneSectionRL = mView.FindViewById<RelativeLayout>(Resource.Id.phoneSection);
        _flagIV = mView.FindViewById<ImageView>(Resource.Id.countryFlag);
        _countryCodeTV = mView.FindViewById<TextView>(Resource.Id.countryCodeValue);

        // Runs after the FindViewById calls because it attaches handlers to the radio buttons and
        // the phone section.
        SetupActions();

        // The manager is used only to test for fingerprint hardware and is disposed at the end of
        // the block; without hardware the whole fingerprint layout is hidden.
        using (FingerprintManagerCompat fingerprintManager = FingerprintManagerCompat.From(this.mActivity))
        {
          if (fingerprintManager.IsHardwareDetected)
          {
            SwitchCompat fingerprintSignInCheckBox = mView.FindViewById<SwitchCompat>(Resource.Id.fingerprintSignInCheck);

            fingerprintSignInCheckBox.ThumbDrawable = ContextCompat.GetDrawable(mActivity, Resource.Drawable.sel_switchthumb);
            fingerprintSignInCheckBox.TrackDrawable = ContextCompat.GetDrawable(mActivity, Resource.Drawable.sel_switchtrack);
            fingerprintSignInCheckBox.Click += delegate
            {
              // Toggles Selected, which is separate from Checked; only CheckedChange drives the
              // sign-in logic.
              fingerprintSignInCheckBox.Selected = !fingerprintSignInCheckBox.Selected;
            };

            FingerprintUser user = Helper.RetrieveFingerprintUser(this.mActivity);
            // Starts from the stored flag. For example, an enabled entry saved for "alice" while
            // "bob" is signed in shows the switch off, because credentials are tracked for one
            // user only.
            bool value = user.Enabled;

            // This is kinda confusing, but since we're only tracking credentials for one user per user type, we
            // need to first disable checkbox state if the cred's saved username is different than the current
            // user's and the user's userType is equal to the cred's.  Similarly, we need to disable checkbox
            // state if only their company is different.  Then lastly, we need to also disable the checkbox
            // state if the userTypes are different between the user and the cred.
            if (user.Enabled && ((user.Username != presManagerUser || user.Company != userCompany) || user.UserType != GlobalContext.UserType))
            {
              value = false;
            }
            fingerprintSignInCheckBox.Checked = value;
            // Checked is set before the handler is attached, so restoring the state does not start
            // a flow; removing the handler first keeps it attached only once.
            fingerprintSignInCheckBox.CheckedChange -= FingerprintSignInCheckBox_CheckedChange;
            fingerprintSignInCheckBox.CheckedChange += FingerprintSignInCheckBox_CheckedChange;
          }
          else
          {
            LinearLayout fingerprintHolder = mView.FindViewById<LinearLayout>(Resource.Id.linear_layout_fingerprint);
            fingerprintHolder.Visibility = ViewStates.Gone;
          }
        }

        // Stored values are "12" or "24" for hours and "0" (minutes) or "1" (decimal) for minutes,
        // as written by the radio click handlers; any other value leaves the layout's default
        // selection.
        var savedHourFormat = Helper.RetrieveSettings(this.mActivity, Constants.SettingHourFormat);
        var savedMinuteFormat = Helper.RetrieveSettings(this.mActivity, Constants.SettingMinutesFormat);

        if (!String.IsNullOrEmpty(savedMinuteFormat))
        {
          if (savedMinuteFormat == "0") { radioMinutes.Checked = true; }
          if (savedMinuteFormat == "1") { radioDecimal.Checked = true; }
        }

        if (!String.IsNullOrEmpty(savedHourFormat))
        {
          if (savedHourFormat == "24") { radio24.Checked = true; }
          if (savedHourFormat == "12") { radio12.Checked = true; }
        }

        googleSignInCheckCheckbox = mView.FindViewById<SwitchCompat>(Resource.Id.googleSignInCheck);

        googleSignInCheckCheckbox.ThumbDrawable = ContextCompat.GetDrawable(mActivity, Resource.Drawable.sel_switchthumb);
        googleSignInCheckCheckbox.TrackDrawable = ContextCompat.GetDrawable(mActivity, Resource.Drawable.sel_switchtrack);

        List<GoogleSignInUser> googleUserList = Helper.RetrieveGoogleUser(mActivity);
        // A null list gives a null googleUser through the null-conditional operators. The lookup
        // matches on username only, and the next condition also checks company and user type.
        var googleUser = googleUserList?.Where(x => x.Username == presManagerUser)?.FirstOrDefault();

        // The switch is turned on only for an enabled entry matching this user, company and user
        // type; otherwise it keeps its layout state.
        if(googleUser != null && googleUser.Enabled && googleUser.Username == presManagerUser && googleUser.Company == userCompany && googleUser.UserType == GlobalContext.UserType)
        googleSignInCheckCheckbox.Checked = googleUser.Enabled;
        

        onLoadGSignInVal = googleSignInCheckCheckbox.Checked;
        googleSignInCheckCheckbox.Click +=  delegate
        {
          googleSignInCheckCheckbox.Selected = !googleSignInCheckCheckbox.Selected;
        };
        // Attached after the restored state is set, so loading the screen does not start a sign-in
        // or an unlink.
        googleSignInCheckCheckbox.CheckedChange += GoogleSignIn_CheckedChange;


        SetupFonts();
        // Creates mGoogleApiClient, which the sign-in handlers, OnStart and OnStop all use.
        BuildGoogleClient();
        LoadPhoneNumber();
      });

      return mView;
    }

    /// <summary>
    /// Wires the format radios to the save handlers and makes the phone section open the edit
    /// activity.
    /// </summary>
    private void SetupActions()
    {
      radio12.Click += RadioButtonClick;
      radio24.Click += RadioButtonClick;
      radioMinutes.Click += RadioMinutesButtonClick;
      radioDecimal.Click += RadioMinutesButtonClick;
      _phoneSectionRL.Click += delegate
      {
        Helper.Debounce(() =>
        {
          Intent phoneEditIntent = new Intent();
          phoneEditIntent.SetClass(mActivity, typeof(ProfilePreferenceEditActivity));
          phoneEditIntent.PutExtra("phoneNumber", _phoneValueTV.Text);
          phoneEditIntent.PutExtra("countryCode", _countryCodeTV.Text);
          // The edit activity receives the number and dial code as shown; a Result.Ok under
          // PhoneEdit makes OnActivityResult reload the number.
          StartActivityForResult(phoneEditIntent, PhoneEdit);
        });
      };
    }
        /// <summary>
        /// Dispatches on the request code. An OK sign-in links the account, an OK phone edit
        /// reloads the number, and a sign-in that is not OK resets the switch; other results only
        /// reach the base class.
        /// </summary>
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // result from google sign-in
            if (resultCode == Result.Ok && requestCode == RC_SIGN_IN)
            {
                GoogleSignInResult result = Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                string email = GlobalContext.PresentationManager.Email;

                // since we're always passing the same credentials, we need to make sure they are checking the
                // correct email address
                if (email != result.SignInAccount.Email)
                {
                    CustomMessageBox messageBox = null;
                    messageBox = new CustomMessageBox(mActivity, "Error", "This Google email address is not associated with your account", CustomMessageBox.MessageType.Error, false, true, false, null, "OK", true, null, () =>
                    {
                        messageBox.Close();
                    });
                    messageBox.Show();
                    // don't linked google account
                    Auth.GoogleSignInApi.SignOut(mGoogleApiClient);

                    // Turns the switch off without firing its handler, so the rejected account
                    // does not start another flow.
                    UpdteGoogleSwitchAfterError();
                    return;
                }
                // User and company are taken again from UserName, split the same way as in
                // OnCreateView.
                string user = GlobalContext.UserName.Split("@")[0];
                string userType = GlobalContext.UserType;
                string pwd = GlobalContext.Password;
                string company = GlobalContext.UserName.Split("@")[1];

                args = new SignInArg();
                var credentials = new JwtCredentials();
                credentials.Password = pwd;
                // Enum.Parse throws ArgumentException when the stored user type is not a UserType
                // member name.
                credentials.UserType = (UserType)Enum.Parse(typeof(UserType), userType);
                credentials.UserName = user;

                args.Email = result.SignInAccount.Email;
                args.Id = result.SignInAccount.Id;
                args.Credentials = credentials;
                string asString = args.ToJson();
                string credsString = args.Credentials.ToJson();

                // The network call runs on a pool thread. Success and Failed are handed to
                // SetupNewSignIn, and each posts its dialog back to the UI thread.
                System.Threading.ThreadPool.QueueUserWorkItem(async (@_) => 
                {

                    bool res = await GoogleSignInTask.SetupNewSignIn(args, Success, Failed).ConfigureAwait(false);
                    if (res)
                    {
                    List<GoogleSignInUser> googleUserList = Helper.RetrieveGoogleUser(mActivity);

                    // The check above has already made the account email equal to the Google
                    // email, so this finds any earlier entry for the same Google account and
                    // replaces it rather than duplicating it.
                    GoogleSignInUser wasAlreadylinkedEmail =googleUserList?.Where(x => x.GoogleLinkedEmail == email)?.FirstOrDefault();
                    // in the case where the user is re-signing in, there may already be
                    // a user in the list with the same email, so remove it if that case was found
                    if (wasAlreadylinkedEmail != null)
                    {
                        googleUserList.Remove(wasAlreadylinkedEmail);
                    }
                    // The new entry is stored as enabled, and the whole list is saved back in
                    // place of the stored one.
                    googleUserList.Add(new GoogleSignInUser(user, company, pwd, userType, args.Email, true));
                    Helper.SaveGoogleUser(mActivity, googleUserList);
                    }
                });
            }
            // result from phone edit
            else if (resultCode == Result.Ok && requestCode == PhoneEdit)
            {
                LoadPhoneNumber();
            }
            else if (requestCode == RC_SIGN_IN)
            {
                UpdteGoogleSwitchAfterError();
            }
        }

        /// <summary>
        /// Connects and tries a silent sign-in only when the client has already been built.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();

            if (mGoogleApiClient != null)
            {
                mGoogleApiClient.Connect();
                Auth.GoogleSignInApi.SilentSignIn(mGoogleApiClient);

            }

        }

        public override void OnStop()
        {
            base.OnStop();
            // Releases the connection made in OnStart or BuildGoogleClient.
            mGoogleApiClient.Disconnect();
        }

        /// <summary>
        /// Fetches the number off the UI thread and updates the views on it. A null or empty result
        /// leaves the views unchanged; for "+15551234567" with dial code "+1", the value shows
        /// "5551234567" and the code shows "+1".
        /// </summary>
        private void LoadPhoneNumber()
        {
            System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
            {
                var phone = await SecurityUserTask.GetMobilePhone().ConfigureAwait(false);
                mActivity.RunOnUiThread(() =>
                {
                    if (!string.IsNullOrEmpty(phone))
                    {
                        var country = _sharedCountryCodes.GetCountry(phone);
                        _phoneValueTV.Text = phone.Replace(country.InternationalDialCode, "");
                        _countryCodeTV.Text = country.InternationalDialCode;
                        Bitmap countryImage = ImageHelper.ByteArrayToBitmap(country.Image);
                        ImageHelper.SetImageBitmap(mActivity, countryImage, _flagIV);
                    }
                });
            });
        }

    /// <summary>
    /// Applies Cera to every label and CeraBold to the phone label; it uses the _phone fields, so
    /// it must run after they are assigned.
    /// </summary>
    private void SetupFonts()
    {
      TextView presmanager = mView.FindViewById<TextView>(Resource.Id.presmanager);
      TextView zalroTro = mView.FindViewById<TextView>(Resource.Id.zalroTro);
      TextView usernamePassword = mView.FindViewById<TextView>(Resource.Id.usernamePassword);
      TextView locationServicesLabel = mView.FindViewById<TextView>(Resource.Id.locationServicesLabel);
      TextView fingerprintSignInStateTV = mView.FindViewById<TextView>(Resource.Id.fingerprintSignInState);

      TextView time12 = mView.FindViewById<TextView>(Resource.Id.time12);
      TextView time24 = mView.FindViewById<TextView>(Resource.Id.time24);

      TextView totalHours = mView.FindViewById<TextView>(Resource.Id.totalHours);
      TextView minutes = mView.FindViewById<TextView>(Resource.Id.minutes);
      TextView decimalView = mView.FindViewById<TextView>(Resource.Id.radioDecimalText);

      TextView googleSignInState = mView.FindViewById<TextView>(Resource.Id.googleSignInState);

      time12.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      time24.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      totalHours.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      minutes.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

      presmanager.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      zalroTro.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      usernamePassword.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      locationServicesLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      fingerprintSignInStateTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      decimalView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

      googleSignInState.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

      _phoneTV.SetTypeface(ZalroTroFonts.CeraBold(), TypefaceStyle.Normal);
      _phoneValueTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      _mobilePhoneTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
      _countryCodeTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);



    }

    /// <summary>
    /// Detaches the handler, unchecks the switch and reattaches it, so the reset is not treated as
    /// a user asking to link or unlink.
    /// </summary>
    private void UpdteGoogleSwitchAfterError()
    {
      googleSignInCheckCheckbox.CheckedChange -= GoogleSignIn_CheckedChange;
      googleSignInCheckCheckbox.Checked = false;
      googleSignInCheckCheckbox.CheckedChange += GoogleSignIn_CheckedChange;
    }

    /// <summary>
    /// Called by SetupNewSignIn from the pool thread, hence RunOnUiThread; messageBox is declared
    /// before it is built so the OK action can close it.
    /// </summary>
    private void Failed()
    {
        mActivity.RunOnUiThread(() =>
        {

            CustomMessageBox messageBox = null;
            messageBox = new CustomMessageBox(mActivity, "Error", "There was an error linking your google account to tormemex account. Please make sure the google email and tormemex email match to associate your account.", CustomMessageBox.MessageType.Error, false, true, false, null, "OK", false, null, () =>
            {
                messageBox.Close();
            });
            messageBox.Show();

        });
    }
    /// <summary>
    /// Success callback for SetupNewSignIn; it shows its dialog on the UI thread just as Failed
    /// does.
    /// </summary>
    private void Success()
    {
      mActivity.RunOnUiThread(() =>
      {

          CustomMessageBox messageBox = null;
          messageBox = new CustomMessageBox (mActivity, "Success", "You have successfully linked your Google account!",
                                                                         CustomMessageBox.MessageType.Success,
                                                                         false, true, false, null, "OK", false, null, () =>
          {
              messageBox.Close();
          });
          messageBox.Show();
      });
    }
    /// <summary>
    /// The branch depends on the stored entry for the account's email, not on the new Checked
    /// value. An enabled entry for this user, company and type is unlinked; an enabled entry for
    /// someone else makes it sign out and restart sign-in; otherwise sign-in starts.
    /// </summary>
    private void GoogleSignIn_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
      SwitchCompat switchCompat = (SwitchCompat)sender;
      List<GoogleSignInUser> googleUserList = Helper.RetrieveGoogleUser(mActivity);
      var googleUser = googleUserList?.Where(x => x.GoogleLinkedEmail == GlobalContext.PresentationManager.Email)?.FirstOrDefault();

      if (googleUser != null && googleUser.Enabled && googleUser.Username == presManagerUser && googleUser.Company == userCompany && googleUser.UserType == GlobalContext.UserType)
      {
        // unlink google sign in
        Auth.GoogleSignInApi.SignOut(mGoogleApiClient);
        googleUserList?.Remove(googleUser);
        Helper.SaveGoogleUser(mActivity, googleUserList);
      }
      else if (googleUser != null && googleUser.Enabled && ((googleUser.Username != presManagerUser || googleUser.Company != userCompany) || googleUser.UserType != GlobalContext.UserType))
      {
        Auth.GoogleSignInApi.SignOut(mGoogleApiClient);
        // Replaces mGoogleApiClient, so the sign-in intent below comes from the new client.
        BuildGoogleClient();
        Intent u = Auth.GoogleSignInApi.GetSignInIntent(mGoogleApiClient);
        StartActivityForResult(u, RC_SIGN_IN);
      }
      else
      {
        Intent signInIntent = Auth.GoogleSignInApi.GetSignInIntent(mGoogleApiClient);
        StartActivityForResult(signInIntent, RC_SIGN_IN);
      }
    }
    // need to build the google client after the users change
    private void BuildGoogleClient()
    {
      // Email is requested because OnActivityResult compares the signed-in email with the
      // account's email.
      GoogleSignInOptions gso = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                                                        .RequestEmail()
                                                        .Build();

            mGoogleApiClient = new GoogleApiClient.Builder(mActivity)
                                      .AddApi(Auth.GOOGLE_SIGN_IN_API, gso)
                                      .Build();
            // Connects at once; OnStart connects again when the fragment starts.
            mGoogleApiClient.Connect();
    }
    /// <summary>
    /// Checking for a different stored user hands off to ChangeUser, checking otherwise runs
    /// OnSettingChange, and unchecking saves the stored user as disabled.
    /// </summary>
    private void FingerprintSignInCheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
      if (fingerprintSignInTaskInProgress)
        return;

      SwitchCompat switchCompat = (SwitchCompat)sender;
      var user = Helper.RetrieveFingerprintUser(mActivity);

      // For example, an enabled entry saved for company "acme" while the current company is "beta"
      // takes this branch when the switch is turned on.
      if (user.Enabled && switchCompat.Checked && ((user.Username != presManagerUser || user.Company != userCompany) || user.UserType != GlobalContext.UserType))
      {
        fingerprintSignInTaskInProgress = true;
        // Setting Checked here fires this handler again, and the in-progress flag makes that call
        // return at once.
        switchCompat.Checked = false;
        // The callback clears the flag when ChangeUser finishes, which re-enables this handler.
        FingerprintSignInContext.ChangeUser(mActivity, switchCompat, user,
          new Action(() => { fingerprintSignInTaskInProgress = false; }));
      }
      else if (switchCompat.Checked)
      {
        // Force the fingerprint override confirmation view
        fingerprintSignInTaskInProgress = true;
        FingerprintSignInContext.OnSettingChange(mActivity, switchCompat,
          new Action(() => { fingerprintSignInTaskInProgress = false; }));
      }
      else
      {
        // Keeps the stored credentials but saves Enabled from the switch, which is false in this
        // branch.
        Helper.SaveFingerprintUser(mActivity, new FingerprintUser(user.Username, user.Company, user.Password, user.UserType, switchCompat.Checked));
      }
    }
    /// <summary>
    /// Saves the first two characters of the clicked button's text, for example "24 hour" gives
    /// "24", which matches what OnCreateView checks. Text shorter than two characters throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private void RadioButtonClick(object sender, EventArgs e)
    {
      Helper.Debounce(() =>
      {
      RadioButton rb = (RadioButton)sender;
      Helper.SaveSetting(mActivity, Constants.SettingHourFormat, rb.Text.Substring(0, 2));
      });
    }
    /// <summary>
    /// "Minutes" saves "0" and "Decimal" saves "1", the values OnCreateView restores; any other
    /// text saves nothing.
    /// </summary>
    private void RadioMinutesButtonClick(object sender, EventArgs e)
    {
      Helper.Debounce(() =>
      {
      RadioButton rb = (RadioButton)sender;
      switch (rb.Text)
      {
        case "Minutes":
          Helper.SaveSetting(mActivity, Constants.SettingMinutesFormat, "0");
          break;
        case "Decimal":
          Helper.SaveSetting(mActivity, Constants.SettingMinutesFormat, "1");
          break;
      }
      });
    }



  }
}
