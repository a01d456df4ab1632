/*
 * Runs the sign-in screen as a two-step flow. Next (or the username keyboard action) looks up the
 * username through the API on a worker thread, then switches the form to a password step: either a
 * single login button, or supervisor and employee buttons, with the company field filled, hidden
 * or shown from the response. Every login path ends in LoginExecute, which starts a new LoginTask.
 * The credentials come from the typed fields, the stored fingerprint user or a stored
 * Google-linked user. OnResume re-checks Google and fingerprint availability, applies the
 * remember-me setting and clears the password. The static fields and the LeftMenuListAdapter flags
 * are state shared with other screens.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Util;
using System;
using System.Threading.Tasks;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views.InputMethods;
using ZalroTro.Mobile.Android.Models;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using WebService;
using System.Threading;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Interfaces;
using Exception = System.Exception;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Support.V4.Hardware.Fingerprint;
using ZalroTro.Mobile.Android.Tools;
using Hardware = Android.Support.V4.Hardware;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Auth.Api;
using Android.Gms.Auth;
using System.Linq;
using AuditApp.Android;
using ZalroTro.Mobile.Android.UI.Tools.PushNotification;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.InternalApiProxy;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "Login", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.Login")]
    public class Login : MainActivity
    {
        /// <summary>
        /// Service instance handed to every LoginTask and used by ForgotPasswordTask, which creates
        /// a new one if this is null.
        /// </summary>
        private MyClockService _loginService;
        private EditText txtUserName;
        private EditText txtPassword;
        private EditText txtCompany;
        private SwitchCompat chkRembmerMe;
        private Button nextButton;
        private Button loginButton;
        private TextView forgotPasswordTextView;
        private TextView rememberMeTextView;
        private TextView notyouTextView;
        private TextView userTextView;
        private TextView logInAsTextView;
        private TextView legal;
        private TextView gsigninTV;
        /// <summary>
        /// Set from the lookup response: true when LoginAs is "Administrator" or "Supervisor".
        /// loginButton passes it to Login_Invoked, which turns it into the user type string.
        /// </summary>
        private bool adminBool;
        /// <summary>
        /// Becomes true on the first "not you" tap, and nothing in this class resets it. While it
        /// is true, the Next handler no longer refills the company from the remembered settings.
        /// </summary>
        private bool notYou = false;
        /// <summary>
        /// Set just before a Google-triggered login, so that the OnResume which follows skips its
        /// reset work once and clears the flag.
        /// </summary>
        private bool googleLoginInProgress = false;

        /// <summary>
        /// One shared message box field. Each OK callback closes whatever box this field holds when
        /// the callback runs.
        /// </summary>
        private CustomMessageBox message;

        /// <summary>
        /// Loading dialog owned by the Next handler. It is separate from the progress dialog held
        /// by LoginTask.
        /// </summary>
        private CustomProgressDialog _progressDialog;
        RelativeLayout passwordLayout;
        AppCompatImageButton fingerprintButton;

        static Login()
        {
            var token = MyFcmFirebaseInstanceIdService.Token;

            token = token ?? "";
        }
        /// <summary>
        /// Order matters here. SetupLayout must find the views before SetupActions attaches
        /// handlers to them. RememberMe must run after SetupActions, because its
        /// nextButton.PerformClick does nothing until the Click handler is attached.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Exposes this activity through a static field so other code can reach the current
            // login screen.
            loginContext = this;
            _loginService = new MyClockService();
            SetContentView(Resource.Layout.Login);
            AndroidAuditUtils.RealShow = ZalroTro.Mobile.Android.UI.Tools.RateUsHelper.Show;
            SetupLayout();
            SetupActions();
            RememberMe();
            ForgotPassword();
            // The Next handler triggered by RememberMe posts its UI changes from a worker thread.
            // Those changes run on the UI thread only after OnCreate returns, so this check sees
            // the visibility the view had before them.
            if (txtUserName.Visibility == ViewStates.Gone)
            {
                txtPassword.Focusable = true;
                txtPassword.FocusableInTouchMode = true;
                txtPassword.RequestFocus();
            }

            else
            {
                userTextView.Focusable = true;
            }

        }

        /// <summary>
        /// The most recent LoginTask, replaced on every LoginExecute call. OnResume dismisses its
        /// progress dialog.
        /// </summary>
        LoginTask task;
        Button btnSupervisor;
        Button btnLogin;
        RelativeLayout fieldsLayout;
        /// <summary>
        /// Resting top of fieldsLayout. ScrollContent shifts the layout up relative to this value,
        /// and OnPause puts it back.
        /// </summary>
        int topdefault;
        /// <summary>
        /// True until the first ScrollContent call, which reads topdefault again. The value read in
        /// SetupActions comes from OnCreate, before any layout pass has positioned the view.
        /// </summary>
        bool first;
        private ImageView zalrotroLogoIV;
        /// <summary>
        /// Request code passed to StartActivityForResult by the Google sign-in row and matched in
        /// OnActivityResult.
        /// </summary>
        const int RC_SIGN_IN = 9001;
        LinearLayout gSigninLL;
        GoogleApiClient mGoogleApiClient;

        public static Activity loginContext;
        /// <summary>
        /// Set by the StartActivity override and cleared at the end of OnResume. While it is true,
        /// OnResume does not start the automatic fingerprint prompt.
        /// </summary>
        public static bool resumeFromActivity = false;
        public static ZalroTro.Mobile.Shared.SwagProxy.SignInArg args;
        /// <summary>
        /// This class only ever sets this to true, when a login is started from a Google account.
        /// </summary>
        public static bool isGoogleSignIn = false;

        /// <summary>
        /// Handles only a successful Google sign-in result for RC_SIGN_IN. The chosen email is
        /// matched against the locally stored Google-linked users, and the stored username,
        /// company, password and user type are replayed through LoginExecute. The Google client is
        /// signed out in both branches, so no Google session remains from this attempt.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The stored list is read before the result checks, but it is used only in the sign-in
            // branch.
            var googleUsers = Helper.RetrieveGoogleUser(this); //List of accounts connected to Google

            if (resultCode == Result.Ok)
            {
                if (requestCode == RC_SIGN_IN)
                {
                    GoogleSignInResult result = Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                    var emailClicked = result.SignInAccount.Email;
                    // Plain string equality, so the match is case-sensitive. If several stored
                    // users share the email, the first one wins.
                    var userFromGoogle = googleUsers.Where(x => x.GoogleLinkedEmail == emailClicked).FirstOrDefault();
                    if (userFromGoogle == null)
                    {
                        // The variable is declared as null first so the OK lambda can capture it
                        // and close the box after it has been constructed.
                        CustomMessageBox messageBox = null;
                        messageBox = new CustomMessageBox(this, "Error", "This Google email address is not associated with any account", CustomMessageBox.MessageType.Error, false, true, false, null, "OK", true, null, () =>
                        {
                            messageBox.Close();
                        });
                        messageBox.Show();
                        Auth.GoogleSignInApi.SignOut(mGoogleApiClient);
                    }
                    else
                    {
                        // OnActivityResult runs before OnResume when the sign-in activity returns.
                        // This flag makes that OnResume skip the field reset and the fingerprint
                        // prompt while the login task is running.
                        googleLoginInProgress = true;
                        isGoogleSignIn = true;
                        // fingerprintSignInSuccess keeps its default of false, so a stored
                        // multi-factor trust setting still marks this task as trusted.
                        LoginExecute(userFromGoogle.Username, userFromGoogle.Company, userFromGoogle.Password, userFromGoogle.UserType, Helper.RetrieveSettings(this, Constants.Remember));
                        Auth.GoogleSignInApi.SignOut(mGoogleApiClient);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the keyboard and puts fieldsLayout back at topdefault, undoing any shift made by
        /// ScrollContent.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            var userType = GlobalContext.UserType;
            userType = userType ?? "";
            HideKeyboard();

            fieldsLayout.Layout(fieldsLayout.Left, topdefault, fieldsLayout.Right, fieldsLayout.Bottom);
        }

        /// <summary>
        /// Every activity launched through StartActivity (the legal notice, the sign-up browser
        /// intent) first sets resumeFromActivity. Returning from those screens therefore does not
        /// trigger the fingerprint prompt. A failed launch is written to the console and swallowed,
        /// so the debounced click handlers never see the exception.
        /// </summary>
        public override void StartActivity(Intent intent)
        {
            try
            {
                resumeFromActivity = true;
                base.StartActivity(intent);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Shows a connection error when offline. Otherwise it logs in with the typed fields and
        /// the switch state as "True" or "False" from bool.ToString. For example, btnSupervisor
        /// passes true, which becomes the user type "Supervisor".
        /// </summary>
        void Login_Invoked(bool supervisor)
        {

            if (!AppStatusTools.IsOnline())
            {
                message = new CustomMessageBox(this, "Internet Connection", "Please check your internet connection!", CustomMessageBox.MessageType.Error, false, true, false, null, okButtonText: "Ok", okEvent: () =>
                {
                    message.Close();
                });
                message.Show();
            }
            else
            {

                string userType = supervisor ? "Supervisor" : "Employee";

                LoginExecute(txtUserName.Text, txtCompany.Text, txtPassword.Text, userType, chkRembmerMe.Checked.ToString(), fingerprintSignInSuccess: false);
                txtPassword.FindFocus();
            }
        }

        /// <summary>
        /// Creates a new LoginTask on every call and hands it CheckFingerprintVisibility as a
        /// callback. The values are passed positionally in the array below: user, company,
        /// password, type, remember flag, fingerprint flag.
        /// </summary>
        private void LoginExecute(string userName, string company, string password, string userType, string rememberMe, bool fingerprintSignInSuccess = false)
        {
            task = new LoginTask(this, _loginService, CheckFingerprintVisibility);

            // The trust flag is set only when the MultiFactorTrustDevice setting is non-empty and
            // this is not a fingerprint login. Fingerprint logins therefore never get
            // IsDeviceTrustedFor2Factor set here.
            if (!string.IsNullOrEmpty(Helper.RetrieveSettings(this, Constants.MultiFactorTrustDevice)) && !fingerprintSignInSuccess)
            {
                task.IsDeviceTrustedFor2Factor = true;
            }

            task.Execute(new Java.Lang.Object[] { userName, company, password, userType, rememberMe, fingerprintSignInSuccess });
        }

        /// <summary>
        /// Takes one of three paths. Right after a Google login, it only clears the flag. While
        /// LeftMenuListAdapter.switchUser is set, it only dismisses the task's progress dialog.
        /// Otherwise it refreshes the Google and fingerprint buttons, finishes a pending logout,
        /// may prompt for a fingerprint, applies remember-me and clears the password.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (googleLoginInProgress)
            {
                googleLoginInProgress = false;
            }
            else
            {
                CheckGoogleUser();

                if (!LeftMenuListAdapter.switchUser)
                {
                    CheckFingerprintVisibility();

                    if (task != null)
                    {
                        task._progressDialog?.Dismiss();
                        // The logout request is handled once: the flag is reset here and the
                        // logout is queued on the thread pool, so OnResume does not wait for it.
                        if (LeftMenuListAdapter.logoutClicked == true)
                        {
                            LeftMenuListAdapter.switchUserDialog?.Dismiss();
                            LeftMenuListAdapter.logoutClicked = false;

                            ThreadPool.QueueUserWorkItem(async _ => await LogoutSessionTask.Logout().ConfigureAwait(false));
                        }
                    }

                    // Auto-prompts for a fingerprint only when the screen is coming back from
                    // something other than an activity it launched through StartActivity.
                    if (!resumeFromActivity)
                    {
                        FingerprintSignIn();
                    }

                    var rememberme = ZalroTro.Mobile.Android.Helper.RetrieveSettings(this, Constants.Remember);
                    // The setting is compared with the exact text "False", as written by
                    // bool.ToString. An empty setting leaves the fields alone. "False" clears them
                    // and simulates a "not you" tap to show the username step.
                    if (!string.IsNullOrEmpty(rememberme) && rememberme.Equals("False"))
                    {
                        txtUserName.Text = "";
                        txtCompany.Text = "";
                        notyouTextView.PerformClick();
                    }

                    txtPassword.Text = "";

                    // Reset so that the next resume from elsewhere prompts for a fingerprint
                    // again.
                    resumeFromActivity = false;
                }
                else
                {
                    if (task != null && task._progressDialog != null)
                    {
                        task._progressDialog.Dismiss();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the fingerprint button only when a stored fingerprint user has a username, is
        /// enabled and the hardware exists. Enrolled fingerprints are not checked here;
        /// FingerprintSignIn hides the button when none are enrolled. LoginTask also receives this
        /// method as a callback.
        /// </summary>
        private void CheckFingerprintVisibility()
        {
            var user = ZalroTro.Mobile.Android.Helper.RetrieveFingerprintUser(this);
            var fingerprintManager = FingerprintManagerCompat.From(this);

            if (!string.IsNullOrEmpty(user.Username) && fingerprintManager.IsHardwareDetected && user.Enabled)
            {
                fingerprintButton.Visibility = ViewStates.Visible;
            }
            else
            {
                fingerprintButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Signs out any Google client built earlier, then shows the Google row only when at least
        /// one Google-linked user is stored. A null or empty list hides it.
        /// </summary>
        private void CheckGoogleUser()
        {
            if (mGoogleApiClient != null)
            {
                Auth.GoogleSignInApi.SignOut(mGoogleApiClient);
            }

            var googleUsers = Helper.RetrieveGoogleUser(this); //List of accounts connected to Google
            if (googleUsers != null && googleUsers.Any())
            {
                gSigninLL.Visibility = ViewStates.Visible;
            }
            else
            {
                gSigninLL.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Cancels any fingerprint sign-in started by BeginLoginProcess, unless
        /// FingerprintSignInContext.UserNeedsSetup reports that the user still needs setup.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (!FingerprintSignInContext.UserNeedsSetup(this))
            {
                Tools.FingerprintSignInContext.CancelFingerprintSignIn();
            }
        }

        /// <summary>
        /// Below API 23 it uses the support-library compat manager. From API 23 it uses the
        /// platform FingerprintManager from the system service, null-checked because of the "as"
        /// cast. Either way it needs hardware and enrolled fingerprints, and otherwise hides the
        /// button. The using blocks dispose the managed wrappers.
        /// </summary>
        void FingerprintSignIn()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                using (var fingerprintManager = FingerprintManagerCompat.From(this))
                {
                    if (fingerprintManager.IsHardwareDetected && fingerprintManager.HasEnrolledFingerprints)
                    {
                        BeginLoginProcess();
                    }
                    else
                    {
                        fingerprintButton.Visibility = ViewStates.Gone;
                    }
                }
            }
            else
            {
                using (var fingerprintManager = GetSystemService(Service.FingerprintService) as global::Android.Hardware.Fingerprints.FingerprintManager)
                {
                    if (fingerprintManager != null && fingerprintManager.IsHardwareDetected && fingerprintManager.HasEnrolledFingerprints)
                    {
                        BeginLoginProcess();
                    }
                    else
                    {
                        fingerprintButton.Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the stored fingerprint user is enabled and complete and LoggedBefore
        /// parses as true. Convert.ToBoolean accepts "True" or "true" and throws FormatException on
        /// any other non-empty text. A successful touch logs in with fingerprintSignInSuccess set
        /// to true, which skips the trust flag in LoginExecute.
        /// </summary>
        private void BeginLoginProcess()
        {
            var fingerprintUser = ZalroTro.Mobile.Android.Helper.RetrieveFingerprintUser(this);
            var loggedBefore = ZalroTro.Mobile.Android.Helper.RetrieveSettings(this, Constants.LoggedBefore);

            if (fingerprintUser.Enabled && !string.IsNullOrEmpty(fingerprintUser.Username) && !string.IsNullOrEmpty(fingerprintUser.Company) && !string.IsNullOrEmpty(fingerprintUser.Password) && !string.IsNullOrEmpty(fingerprintUser.UserType) && !string.IsNullOrEmpty(loggedBefore) && Convert.ToBoolean(loggedBefore))
            {
                CheckFingerprintVisibility();

                FingerprintSignInContext.TouchLogin(this, () =>
                {
                    LoginExecute(fingerprintUser.Username, fingerprintUser.Company, fingerprintUser.Password, fingerprintUser.UserType, ZalroTro.Mobile.Android.Helper.RetrieveSettings(this, Constants.Remember), true);
                });
            }
        }

        /// <summary>
        /// Finds every view this class uses and applies the fonts. It must run before SetupActions
        /// and RememberMe, which dereference these fields.
        /// </summary>
        private void SetupLayout()
        {
            var pcmProgramLogo = FindViewById<TextView>(Resource.Id.pcm_program_logo);

            legal = FindViewById<TextView>(Resource.Id.legalTextView);
            txtUserName = FindViewById<EditText>(Resource.Id.editUserName);
            nextButton = FindViewById<Button>(Resource.Id.buttonNext);
            notyouTextView = FindViewById<TextView>(Resource.Id.notyouTextView);
            txtPassword = FindViewById<EditText>(Resource.Id.editUserPassword);
            txtCompany = FindViewById<EditText>(Resource.Id.CompanyEditText);
            btnSupervisor = FindViewById<Button>(Resource.Id.btnSupervisor);
            btnLogin = FindViewById<Button>(Resource.Id.btnLogin);
            loginButton = FindViewById<Button>(Resource.Id.login_button);
            userTextView = FindViewById<TextView>(Resource.Id.userTextView);
            fieldsLayout = FindViewById<RelativeLayout>(Resource.Id.loginfieldslayout);
            zalrotroLogoIV = FindViewById<ImageView>(Resource.Id.zalrotro_logo_iv);
            gSigninLL = FindViewById<LinearLayout>(Resource.Id.gsigninLL);
            gsigninTV = FindViewById<TextView>(Resource.Id.gsigninTV);

            AboutFragment.SetupCopyrightVersionButton(zalrotroLogoIV, pcmProgramLogo, this);

            chkRembmerMe = FindViewById<SwitchCompat>(Resource.Id.chk_rememberme);
            chkRembmerMe.ThumbDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.zalrotro_thumb_drawable);
            chkRembmerMe.TrackDrawable = ContextCompat.GetDrawable(this, Resource.Drawable.zalrotro_switch_track_drawable);
            // Flips Selected on each click, on top of the switch's own Checked change. The login
            // and remember logic only ever read Checked.
            chkRembmerMe.Click += (a, b) =>
            {
                chkRembmerMe.Selected = !chkRembmerMe.Selected;
            };
            logInAsTextView = FindViewById<TextView>(Resource.Id.logInAs);
            forgotPasswordTextView = FindViewById<TextView>(Resource.Id.forgotPassword);
            TextView dontHaveAccountTextView = FindViewById<TextView>(Resource.Id.dontHaveAccount);
            rememberMeTextView = FindViewById<TextView>(Resource.Id.remember_me_textview);
            passwordLayout = FindViewById<RelativeLayout>(Resource.Id.userPasswordLayout);
            fingerprintButton = FindViewById<AppCompatImageButton>(Resource.Id.fingerprintButton);


            txtUserName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtPassword.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtCompany.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            rememberMeTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            forgotPasswordTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            dontHaveAccountTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            logInAsTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            notyouTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            loginButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            userTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            nextButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            pcmProgramLogo.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            legal.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            gsigninTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Attaches all click and editor handlers. Only the two EditorAction handlers are removed
        /// before being added again; the lambda handlers would stack if this method ran twice.
        /// </summary>
        private void SetupActions()
        {
            var signUpButton = FindViewById<Button>(Resource.Id.btnSignUp);
            var forgotPasswordTextView = FindViewById<TextView>(Resource.Id.forgotPassword);

            txtUserName.EditorAction -= ClickNextButton;
            txtUserName.EditorAction += ClickNextButton;

            // Links open through Helper.Debounce and the StartActivity override, so
            // resumeFromActivity is set before the launch.
            legal.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    Intent legalNotice = new Intent();

                    legalNotice.SetClass(this, typeof(LegalNoticeActivity));

                    StartActivity(legalNotice);
                }, 350);
            };
            signUpButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    global::Android.Net.Uri uri = global::Android.Net.Uri.Parse("http://www.signup-portal.example/signup");

                    Intent intent = new Intent(Intent.ActionView, uri);

                    StartActivity(intent);
                }, 350);
            };
            // The online check runs on the UI thread. The lookup itself runs on a thread-pool
            // thread, and every view change is posted back with RunOnUiThread.
            nextButton.Click += (a, b) =>
            {
                if (!AppStatusTools.IsOnline())
                {
                    message = new CustomMessageBox(this, "Internet Connection", "Please check your internet connection!", CustomMessageBox.MessageType.Error, false, true, false, null, okButtonText: "Ok", okEvent: () =>
                    {
                        message.Close();
                    });
                    message.Show();
                    return;
                }

                ThreadPool.QueueUserWorkItem(async o =>
                {
                    try
                    {
                        // An empty username shows an error without calling the API and without
                        // showing the loading dialog.
                        if (string.IsNullOrEmpty(txtUserName.Text))
                        {
                            RunOnUiThread(() =>
                            {
                                message = new CustomMessageBox(this, "Login Error", "No username was entered. Please enter your username.", CustomMessageBox.MessageType.Error, false, true, false, null, okButtonText: "Ok", okEvent: () =>
                                {
                                    message.Close();
                                });
                                message.Show();
                            });
                        }
                        else
                        {
                            RunOnUiThread(() =>
                             {
                                 _progressDialog = new CustomProgressDialog(this, "Loading");
                                 _progressDialog.Show();
                             });

                            await Helper.Debounce(async () =>
                            {
                                var response = await LoginUser(false).ConfigureAwait(false);

                                RunOnUiThread(() =>
                                {
                                    if (response.Valid)
                                    {
                                        // An empty LoginAs offers both roles through btnSupervisor
                                        // and btnLogin, plus the company field. Otherwise a single
                                        // loginButton is used. For example, LoginAs
                                        // "Administrator" sets adminBool to true, and loginButton
                                        // then logs in as "Supervisor".
                                        if (response.LoginAs.Equals(""))
                                        {
                                            btnSupervisor.Visibility = ViewStates.Visible;
                                            btnLogin.Visibility = ViewStates.Visible;
                                            txtCompany.Visibility = ViewStates.Visible;
                                            txtCompany.Text = response.CompanyCode;
                                            FieldVisibility(response);
                                        }
                                        else
                                        {
                                            loginButton.Visibility = ViewStates.Visible;
                                            userTextView.Text = txtUserName.Text;
                                            adminBool = response.LoginAs.Equals("Administrator") || response.LoginAs.Equals("Supervisor") ? true : false;
                                            FieldVisibility(response);
                                        }

                                        // This block runs after the one above, so a non-empty
                                        // CompanyCode hides the company field even when that block
                                        // just made it visible. The password then becomes the last
                                        // field, hence the Done IME action. An empty code leaves
                                        // the company visible, refilled from the settings only
                                        // when remember-me is on and "not you" was never tapped.
                                        if (!response.CompanyCode.Equals(""))
                                        {
                                            txtCompany.Text = response.CompanyCode;
                                            txtCompany.Visibility = ViewStates.Gone;
                                            txtPassword.ImeOptions = global::Android.Views.InputMethods.ImeAction.Done;
                                        }
                                        else
                                        {
                                            if (!string.IsNullOrEmpty(Helper.RetrieveSettings(this, Constants.Remember)) && Convert.ToBoolean(Helper.RetrieveSettings(this, Constants.Remember)) && !notYou)
                                            {
                                                txtCompany.Text = Helper.RetrieveSettings(this, Constants.Company);
                                            }
                                            txtCompany.Visibility = ViewStates.Visible;
                                        }

                                        // The form has changed steps, so Google and fingerprint
                                        // visibility are evaluated again.
                                        CheckFingerprintVisibility();
                                        CheckGoogleUser();
                                    }
                                    else
                                    {

                                        // Valid being false means the lookup found no such user.
                                        // Both callbacks just close the box.
                                        message = new CustomMessageBox(this, "Error", "User Name / Email not found.", CustomMessageBox.MessageType.Error, false, true, false, "", okButtonText: "Ok", okEvent: () =>
                                        {
                                            message.Close();
                                        },
                                        cancelEvent: () =>
                                        {
                                            message.Close();
                                        });
                                        message.Show();
                                    }

                                    _progressDialog?.Dismiss();
                                    UITools.SafelyDismissDialog(this, _progressDialog);
                                });
                            }, 350);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception caught here dismisses the loading dialog on the UI thread,
                        // shows a generic error and is saved under the key "Login.nextButton".
                        RunOnUiThread(() =>
                        {
                            _progressDialog?.Dismiss();
                            UITools.SafelyDismissDialog(this, _progressDialog);

                            message = new CustomMessageBox(this, "Login Error", "Something went wrong, please try again.", CustomMessageBox.MessageType.Error, false, true, false, null, okButtonText: "Ok", okEvent: () =>
                            {
                                message.Close();
                            });
                            message.Show();
                        });

                        // log it
                        DataContext.SaveException(nameof(Login) + "." + nameof(nextButton), ex);
                    }
                });
            };

            // Each Login created replaces this handler, so forced logouts are routed to the most
            // recently set-up login screen.
            JwtHandler.HandleForceLogout = async () =>
            {
                await KilledSessionLogout().ConfigureAwait(false);
            };

            // Returns the form to the username step, mirroring FieldVisibility. It also hides the
            // role buttons and loginButton, clears all three fields and sets notYou, which stays
            // set.
            notyouTextView.Click += (a, b) =>
            {
                notYou = true;
                nextButton.Visibility = ViewStates.Visible;
                btnSupervisor.Visibility = ViewStates.Gone;
                btnLogin.Visibility = ViewStates.Gone;
                passwordLayout.Visibility = ViewStates.Gone;
                txtCompany.Visibility = ViewStates.Gone;
                notyouTextView.Visibility = ViewStates.Gone;
                txtUserName.Visibility = ViewStates.Visible;
                txtUserName.Text = "";
                txtPassword.Text = "";
                txtCompany.Text = "";
                txtUserName.RequestFocus();
                userTextView.Visibility = ViewStates.Gone;
                forgotPasswordTextView.Visibility = ViewStates.Gone;
                chkRembmerMe.Visibility = ViewStates.Visible;
                rememberMeTextView.Visibility = ViewStates.Visible;
                loginButton.Visibility = ViewStates.Gone;
                logInAsTextView.Visibility = ViewStates.Gone;
            };
            // Uses adminBool from the most recent lookup response.
            loginButton.Click += (a, b) =>
            {
                Login_Invoked(adminBool); ;
            };
            // The supervisor button is debounced and the employee button is not; both hide the
            // keyboard before logging in.
            btnSupervisor.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    HideKeyboard();
                    Login_Invoked(true);
                }, 350);

            };
            btnLogin.Click += (a, b) =>
            {
                HideKeyboard();
                Login_Invoked(false);
            };

            fingerprintButton.Click += (a, b) =>
            {
                FingerprintSignIn();
            };

            // Every tap builds a new GoogleApiClient into mGoogleApiClient before launching the
            // sign-in intent. The result comes back in OnActivityResult under RC_SIGN_IN.
            gSigninLL.Click += (a, b) =>
            {
                // Build GoogleSignInOptions to request the needed information from the user for sign in.
                BuildGoogleClient();
                Intent signInIntent = Auth.GoogleSignInApi.GetSignInIntent(mGoogleApiClient);
                StartActivityForResult(signInIntent, RC_SIGN_IN);
            };


            // Arms the one-time re-read of topdefault in ScrollContent. The value read here is
            // taken before any layout pass.
            first = true;
            topdefault = fieldsLayout.Top;

            // The username field asks for a larger upward shift (600) than the password and
            // company fields (200).
            txtUserName.Click += (a, b) =>
            {
                ScrollContent(txtUserName, 600);
            };

            txtPassword.FocusChange += (sender, e) =>
            {
                // No shift is made while the fingerprint popup is showing, so focus changes caused
                // by that popup leave the form where it is.
                if (!CustomMessageBox.fingerprintPopupShowing)
                {
                    ScrollContent(txtPassword, 200);
                }
            };

            txtPassword.Click += (a, b) =>
            {

                if (txtPassword.HasFocus)
                {
                    ScrollContent(txtPassword, 200);
                }
                else
                    ScrollContent(txtPassword, 200);

            };
            txtCompany.Click += (a, b) =>
            {
                ScrollContent(txtCompany, 200);
            };

            txtCompany.EditorAction -= HideKeyboardAction;
            txtCompany.EditorAction += HideKeyboardAction;
        }

        /// <summary>
        /// Posts FinishActivity on the UI thread with request code 600 for supervisors and 601
        /// otherwise. It then starts LogoutSessionTask.Logout without awaiting it and returns a
        /// task that is already complete, so the HandleForceLogout await finishes at once.
        /// </summary>
        private Task KilledSessionLogout()
        {
            RunOnUiThread(() =>
            {
                if (GlobalContext.IsSupervisor)
                {
                    FinishActivity(600);
                }
                else
                {
                    FinishActivity(601);
                }
            });

            var logoutTask = LogoutSessionTask.Logout();

            return Task.FromResult(0);
        }

        /// <summary>
        /// Uses the default sign-in options plus email. OnActivityResult needs that email to match
        /// a stored Google-linked user. The new client replaces mGoogleApiClient and connects
        /// immediately.
        /// </summary>
        private void BuildGoogleClient()
        {
            // Configure sign-in to request the user's ID, email address, and basic profile. ID and basic profile are included in DEFAULT_SIGN_IN.
            GoogleSignInOptions gso = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                .RequestEmail()
                .Build();

            // Build a GoogleApiClient with access to the GoogleSignIn.API and the options above.
            mGoogleApiClient = new GoogleApiClient.Builder(this)
                .AddApi(Auth.GOOGLE_SIGN_IN_API, gso)
                .Build();
            mGoogleApiClient.Connect();
        }

        private void HideKeyboardAction(object sender, TextView.EditorActionEventArgs e)
        {
            HideKeyboard();
        }
        /// <summary>
        /// Any editor action on the username field takes the same path as tapping Next, including
        /// the online check and the lookup.
        /// </summary>
        private void ClickNextButton(object sender, TextView.EditorActionEventArgs e)
        {
            nextButton.PerformClick();
        }

        /// <summary>
        /// Switches to the password step and moves focus to the password. The hidden username field
        /// keeps its text, and Login_Invoked still reads that text when the login starts.
        /// </summary>
        private void FieldVisibility(ZalroTro.Mobile.Shared.SwagProxy.UserLoginResponse response)
        {
            nextButton.Visibility = ViewStates.Gone;
            passwordLayout.Visibility = ViewStates.Visible;
            txtPassword.Focusable = true;
            txtPassword.FocusableInTouchMode = true;
            txtPassword.RequestFocus();
            notyouTextView.Visibility = ViewStates.Visible;
            txtUserName.Visibility = ViewStates.Gone;
            userTextView.Visibility = ViewStates.Visible;
            userTextView.Text = txtUserName.Text;
            forgotPasswordTextView.Visibility = ViewStates.Visible;
            chkRembmerMe.Visibility = ViewStates.Gone;
            rememberMeTextView.Visibility = ViewStates.Gone;
            logInAsTextView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Looks up login options for the typed username. ConfigureAwait(false) lets the
        /// continuation run on a pool thread, which is why the caller posts its view changes with
        /// RunOnUiThread.
        /// </summary>
        private async Task<ZalroTro.Mobile.Shared.SwagProxy.UserLoginResponse> LoginUser(bool v)
        {
            var api = new ApiProxy();

            var response = await api.UserMgr_GetLoginForUserAsync(txtUserName.Text).ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// When the stored Remember setting parses as true, it restores the username and company,
        /// checks the switch and clicks Next. The screen then goes straight to the password step
        /// without user input.
        /// </summary>
        private void RememberMe()
        {
            if (!string.IsNullOrEmpty(Helper.RetrieveSettings(this, Constants.Remember)) && Convert.ToBoolean(Helper.RetrieveSettings(this, Constants.Remember)))
            {
                txtUserName.Text = Helper.RetrieveSettings(this, Constants.UserName);
                txtCompany.Text = Helper.RetrieveSettings(this, Constants.Company);
                chkRembmerMe.Checked = true;
                nextButton.PerformClick();
            }
        }

        /// <summary>
        /// Shows the soft keyboard, waits 250 ms on a pool thread, then sets the top of
        /// fieldsLayout to topdefault minus adjustment with the bottom unchanged. Example: a
        /// topdefault of 400 with adjustment 200 gives a top of 200. Because the shift is always
        /// relative to topdefault, repeated taps do not accumulate.
        /// </summary>
        private void ScrollContent(EditText txtField, int adjustment)
        {
            if (first == true)
            {
                topdefault = fieldsLayout.Top;
                first = false;
            }

            InputMethodManager imm = (InputMethodManager)GetSystemService(Activity.InputMethodService);
            imm.ShowSoftInput(txtField, ShowFlags.Implicit);
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await Task.Delay(250).ConfigureAwait(false);
                RunOnUiThread(() => fieldsLayout.Layout(fieldsLayout.Left, topdefault - adjustment, fieldsLayout.Right, fieldsLayout.Bottom));
            });
        }

        private void ForgotPassword()
        {
            forgotPasswordTextView.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ForgotPasswordMessageBox(txtUserName, txtCompany);
                }, 350);
            };
        }

        /// <summary>
        /// The overlay is prefilled with the current username and company when they are non-empty.
        /// Its variable is declared as null first so both lambdas can capture it. Submitting hides
        /// the keyboard and starts the reset.
        /// </summary>
        private void ForgotPasswordMessageBox(EditText txtUserName, EditText txtCompany)
        {
            RunOnUiThread(() =>
            {
                ForgotPasswordOverlay forgotPasswordMessageBox = null;
                forgotPasswordMessageBox = new ForgotPasswordOverlay(this, () =>
                {
                    if (forgotPasswordMessageBox != null)
                    {
                        forgotPasswordMessageBox.Close();
                    }
                }, () =>
                {
                    HideKeyboard();
                    RunForgotPasswordTask(forgotPasswordMessageBox);
                });

                if (!string.IsNullOrEmpty(txtUserName.Text))
                {
                    forgotPasswordMessageBox.UserName = txtUserName.Text;
                }

                if (!string.IsNullOrEmpty(txtCompany.Text))
                {
                    forgotPasswordMessageBox.CompanyCode = txtCompany.Text;
                }

                forgotPasswordMessageBox.Show();
            });
        }

        /// <summary>
        /// The blocking service call runs on a pool thread; the overlay is closed and the result
        /// shown on the UI thread. The "Server Communication Error" text returned by
        /// ForgotPasswordTask opens a retry dialog: one callback just closes it, the other closes
        /// it and reruns with the same overlay values. Any other text comes from the service and is
        /// shown in bold.
        /// </summary>
        private void RunForgotPasswordTask(ForgotPasswordOverlay forgotPasswordMessageBox)
        {
            ThreadPool.QueueUserWorkItem(v =>
            {
                var returnMessage = ForgotPasswordTask(forgotPasswordMessageBox);

                RunOnUiThread(() =>
                {
                    CustomMessageBox messageBox = null;

                    forgotPasswordMessageBox.Close();
                    if (!returnMessage.StartsWith("Server Communication Error"))
                    {
                        var msgType = CustomMessageBox.MessageType.Information;

                        //the service writes the error to its response
                        if (!returnMessage.StartsWith("Reset Password"))
                        {
                            msgType = CustomMessageBox.MessageType.Error;
                        }

                        messageBox = new CustomMessageBox(this, "Reset Password", "<b>" + returnMessage + "</b>", msgType, false, true, false, "", okButtonText: "OK", okEvent: () =>
                        {
                            messageBox.Close();
                        });
                    }
                    else
                    {
                        messageBox = new CustomMessageBox(this, "Reset Password Error", "There was a server communication error while attempting to reset your password, would you like to try again?", CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, () =>
                        {
                            messageBox.Close();
                        }, () =>
                        {
                            messageBox.Close();
                            RunForgotPasswordTask(forgotPasswordMessageBox);
                        }
                       );
                    }

                    messageBox.Show();

                });
            });
        }

        /// <summary>
        /// The service call is synchronous and must stay off the UI thread. Any exception is saved
        /// together with the username and company, then mapped to the sentinel text that
        /// RunForgotPasswordTask checks for.
        /// </summary>
        private string ForgotPasswordTask(ForgotPasswordOverlay forgotPasswordMessageBox)
        {
            try
            {
                if (_loginService == null)
                {
                    _loginService = new MyClockService();
                }
                var returnString = _loginService.ResetPassword(forgotPasswordMessageBox.UserName, forgotPasswordMessageBox.CompanyCode);
                return returnString;
            }

            catch (Exception ex)
            {
                DataContext.SaveException(nameof(Login) + "." + nameof(ForgotPasswordTask), ex, new { UserName = forgotPasswordMessageBox.UserName, CompanyCode = forgotPasswordMessageBox.CompanyCode });

                return "Server Communication Error";
            }

        }

        /// <summary>
        /// Uses the username field's window token whatever field has focus; every view in the
        /// window shares the same token.
        /// </summary>
        private void HideKeyboard()
        {
            EditText m_email = FindViewById<EditText>(Resource.Id.editUserName);
            InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);

            imm.HideSoftInputFromWindow(m_email.WindowToken, HideSoftInputFlags.NotAlways);
        }
    }
}
