/*
 * Runs a one-time security code check inside a full-screen dialog. Show starts SendCode, then
 * builds the dialog and wires its controls. SendCode asks MyClockService for a code on a
 * thread-pool thread and keeps the returned value in _generatedCode. The accept button compares
 * what the user typed in the six boxes against that value. On a match it dismisses the dialog and
 * invokes the success callback; all user-facing prompts are marshalled back through
 * Activity.RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using WebService;


namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// One instance drives one dialog, and Show is the only public entry point. The view fields
    /// stay null until SetupLayout fills them from the inflated layout.
    /// </summary>
    public class MulitFactor
    {
        /// <summary>
        /// Invoked once, and only after the entered code matches _generatedCode and the dialog has
        /// been dismissed.
        /// </summary>
        Action _callBack;
        Activity _context;
        /// <summary>
        /// Shared by every prompt, and each prompt's button lambdas close whatever box this field
        /// holds when they run. A newer prompt therefore replaces the one its buttons dismiss.
        /// </summary>
        CustomMessageBox messageBox;
        CustomProgressDialog progressDialog;
        Button btnClose;
        Button accept;
        Button txtLinkButton;
        EditText txtSecurityCode1;
        EditText txtSecurityCode2;
        EditText txtSecurityCode3;
        EditText txtSecurityCode4;
        EditText txtSecurityCode5;
        EditText txtSecurityCode6;
        TextView txtLable;
        TextView txtTitle;
        TextView trustDeviceTV;
        global::Android.Support.V7.Widget.SwitchCompat chkTrustDevice;

        /// <summary>
        /// Written on a thread-pool thread by SendCode and read on the UI thread by the accept
        /// handler. While it is null or empty, every entered code is rejected.
        /// </summary>
        string _generatedCode;
        Dialog dlgAlert;
        /// <summary>
        /// May be null at construction, in which case SendCode creates a MyClockService the first
        /// time it runs.
        /// </summary>
        WebService.MyClockService _loginService;
        MultiFactorType _type;

        public MulitFactor(
            Activity context,
            MultiFactorType type,
            Action successCallback,
            WebService.MyClockService loginService)
        {
            _context = context;
            _type = type;
            _callBack = successCallback;
            _loginService = loginService;
        }

        string GetSecureEmailAddress(string a)
        {
            // RemoveEmptyEntries drops empty segments, so input made only of '@' characters leaves
            // an empty array, and First would throw on it.
            string[] t = a.Split('@', StringSplitOptions.RemoveEmptyEntries);
            string u = t.First();
            string d = t.Last();

            // Builds the masked text as a lazy character sequence. Each character after the first
            // two of a part is mapped to '*', so the masked text keeps the original length.
            IEnumerable<char> favoriteDogs = u.Take(2)
              .Concat(u.Skip(2).Select(y => '*'))
              .Concat(new[] { '@' })
              .Concat(d.Take(2))
              .Concat(d.Skip(2).Select(y => '*'))
              ;

            StringBuilder sb = new StringBuilder();
            favoriteDogs.ToList().ForEach(y => sb.Append(y));
            return sb.ToString();
        }
        void HideKeyboard(EditText userInput)
        {
            InputMethodManager imm = (InputMethodManager)_context.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(userInput.WindowToken, 0);
        }
        /// <summary>
        /// Offers to retry. "Yes" calls SendCode again with the same resend flag, so a confirmation
        /// still appears only for user-requested resends.
        /// </summary>
        void NotConnectedToInternetPrompt(bool resend)
        {
            _context.RunOnUiThread(delegate
            {
                messageBox = new CustomMessageBox(_context, "Not Connected To Internet", "Please check your network connection. Would you like to try sending the code again?", CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, () =>
                {
                    messageBox.Close();
                }, () =>
                {
                    messageBox.Close();
                    SendCode(resend);
                }, null, false);
                messageBox.Show();
            });
        }
        /// <summary>
        /// Called from the worker thread once the service returns, so it hops to the UI thread
        /// before touching dialogs.
        /// </summary>
        void PostSendCode(bool resend)
        {
            _context.RunOnUiThread(delegate
            {
                UI.Tools.UITools.SafelyDismissDialog(_context, progressDialog);
                // The first automatic send when the dialog opens passes false and gets no
                // confirmation. Only the resend link passes true.
                if (resend)
                {
                    messageBox = new CustomMessageBox(_context, "Success", "Security code successfully sent.", CustomMessageBox.MessageType.Information, false, true, false, "", "OK", false, () =>
                    {
                        messageBox.Close();
                    }, () =>
                    {
                        messageBox.Close();
                    }, null, false);
                    messageBox.Show();
                }

            });
        }
        /// <summary>
        /// The resend flag only controls the feedback shown afterwards. The request sent to the
        /// service is the same in both cases.
        /// </summary>
        void SendCode(bool resend)
        {
            // Checked before any dialog is created, so an offline start shows only the retry
            // prompt and no progress spinner.
            if (!AppStatusTools.IsOnline())
            {
                NotConnectedToInternetPrompt(resend);
                return;
            }

            // The progress dialog is posted to the UI thread, while the network call below runs at
            // once on the pool. The two are not ordered against each other.
            _context.RunOnUiThread(delegate
            {
                progressDialog = new CustomProgressDialog(_context, "Sending Security Code...");
                progressDialog.Show();
            });

            // The service call is blocking, so it runs on a pool thread to keep the UI responsive.
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    if (_loginService == null)
                    {
                        _loginService = new MyClockService();
                    }

                    // Sends the stored user credentials, and the returned code becomes the value
                    // the accept handler compares against. A later resend overwrites it, so only
                    // the newest code is accepted.
                    _generatedCode = _loginService.Send2FactorCode(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);

                    PostSendCode(resend);
                }
                catch (Exception ex)
                {
                    // Logs the failure, then checks connectivity again so that a dropped
                    // connection gets the network prompt instead of the generic server error.
                    DataContext.SaveException(nameof(MulitFactor) + "." + nameof(SendCode), ex);
                    _context.RunOnUiThread(delegate
                    {

                        UI.Tools.UITools.SafelyDismissDialog(_context, progressDialog);

                        if (!AppStatusTools.IsOnline())
                        {
                            NotConnectedToInternetPrompt(resend);
                            return;
                        }

                        messageBox = new CustomMessageBox(_context, "Error", "There was an error when communicating with the server, would you like to try sending the code again?", CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, () =>
                        {
                            messageBox.Close();
                        }, () =>
                        {
                            messageBox.Close();
                            SendCode(resend);
                        }, null, false);
                        messageBox.Show();
                    });
                }
            });
        }
        /// <summary>
        /// Forced toggling makes the soft keyboard appear even though the dialog has just been
        /// shown and focus was set by code.
        /// </summary>
        void ShowKeyboard(EditText userInput)
        {
            userInput.RequestFocus();
            InputMethodManager imm = (InputMethodManager)_context.GetSystemService(Context.InputMethodService);
            imm.ToggleSoftInput(ShowFlags.Forced, 0);
        }

        /// <summary>
        /// SendCode runs first, so the request may still be in flight, or already answered, while
        /// the dialog is being built. Fonts and actions are wired after dlgAlert.Show, once
        /// SetupLayout has resolved every view.
        /// </summary>
        public void Show()
        {
            SendCode(false);

            dlgAlert = new Dialog(_context,Resource.Style.AppTheme);
            dlgAlert.SetCancelable(false);

            var viewAD = _context.LayoutInflater.Inflate(Resource.Layout.MulitFactor, null);
            SetupLayout(viewAD);

            string lbl = "";
            // For login, the close button is hidden and its weight set to 0, and accept gets zero
            // width with weight 2. Accept therefore fills the row.
            if (_type == MultiFactorType.Login)
            {
                btnClose.Visibility = ViewStates.Gone;
                var p = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                {
                    Weight = 0
                };
                btnClose.LayoutParameters = p;

                // Converts 50 dp to pixels so the accept button keeps the same physical height on
                // any screen density.
                var p1 = new LinearLayout.LayoutParams(0, Helper.ConvertDpToPixel(_context, 50))
                {
                    Weight = 2
                };
                accept.LayoutParameters = p1;


                // The address is masked only when present. A null or empty email goes into the
                // message unchanged, which also keeps GetSecureEmailAddress from being called on
                // it.
                string secEmail = GlobalContext.PresentationManager.Email;
                if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.Email))
                {
                    secEmail = GetSecureEmailAddress(GlobalContext.PresentationManager.Email);
                }
                lbl = string.Format(Constants.MulitFactorLableMessage, secEmail);
            }
            else if (_type == MultiFactorType.Registration)
            {
                // During registration the full address is shown unmasked.
                lbl = string.Format(Constants.MulitFactorLableMessage, GlobalContext.PresentationManager.Email);
            }
            txtLable.TextFormatted = Html.FromHtml(lbl);

            dlgAlert.SetContentView(viewAD);
            dlgAlert.Window.DecorView.Top = 100;
            dlgAlert.Show();

            // The event handlers are added here, after the view exists. Calling Show twice on one
            // instance would inflate a new view and attach a fresh set of handlers.
            SetupFonts();
            SetupActions();

            ShowKeyboard(txtSecurityCode1);
        }

        /// <summary>
        /// Each of the first five boxes moves focus to the next one when it becomes non-empty, so
        /// typing one digit per box flows from left to right. The sixth box has no handler, and
        /// entry ends with the accept button.
        /// </summary>
        void SetupActions()
        {
            txtSecurityCode1.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                if (!string.IsNullOrEmpty(txtSecurityCode1.Text))
                {
                    txtSecurityCode2.RequestFocus();
                }

            };
            txtSecurityCode2.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                if (!string.IsNullOrEmpty(txtSecurityCode2.Text))
                {
                    txtSecurityCode3.RequestFocus();
                }
            };
            txtSecurityCode3.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                if (!string.IsNullOrEmpty(txtSecurityCode3.Text))
                {
                    txtSecurityCode4.RequestFocus();
                }
            };
            txtSecurityCode4.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                if (!string.IsNullOrEmpty(txtSecurityCode4.Text))
                {
                    txtSecurityCode5.RequestFocus();
                }
            };
            txtSecurityCode5.TextChanged += delegate (object sender, TextChangedEventArgs e)
            {
                if (!string.IsNullOrEmpty(txtSecurityCode5.Text))
                {
                    txtSecurityCode6.RequestFocus();
                }
            };


            // A 350 ms debounce lets rapid taps send one request. SendCode(true) then shows a
            // confirmation when it succeeds.
            txtLinkButton.Click += delegate (object sender, EventArgs e)
            {
                Helper.Debounce(() =>
                {
                    SendCode(true);
                }, 350d);
            };

            btnClose.Click += delegate (object sender, EventArgs e)
           {
               Helper.Debounce(() =>
               {
                   UI.Tools.UITools.SafelyDismissDialog(_context,dlgAlert);
               }, 350d);

           };

            // Debounced like the other buttons, so a double tap checks the code only once.
            accept.Click += delegate (object sender, EventArgs e)
            {
                Helper.Debounce(() =>
                {
                    // The six box values are joined in order, and only spaces at the two ends are
                    // trimmed. For example, "1","2","3","4","5","6" gives "123456", which must
                    // equal _generatedCode exactly.
                    var s = ((txtSecurityCode1.Text) + (txtSecurityCode2.Text) + (txtSecurityCode3.Text) + (txtSecurityCode4.Text) + (txtSecurityCode5.Text) + (txtSecurityCode6.Text)).Trim(' ');
                    string enteredCode = s;

                    if (!string.IsNullOrEmpty(_generatedCode) && enteredCode == _generatedCode)
                    {
                        // Stores the user name under the trust-device setting only when the switch
                        // is on. An unchecked switch leaves any earlier stored value unchanged.
                        if (chkTrustDevice.Checked)
                        {
                            Helper.SaveSetting(_context, Constants.MultiFactorTrustDevice, GlobalContext.UserName);
                        }

                        // The keyboard is hidden before the dialog is dismissed, and the callback
                        // runs last, so it starts with the dialog already gone.
                        HideKeyboard(txtSecurityCode1);
                        UI.Tools.UITools.SafelyDismissDialog(_context, dlgAlert);
                        _callBack.Invoke();
                    }
                    else
                    {
                        // On a mismatch, the error is shown on the first box, all six boxes are
                        // cleared and focus returns to the start. Clearing does not trigger focus
                        // moves, because the handlers advance only on non-empty text.
                        txtSecurityCode1.Error = "Invalid Security Code";
                        txtSecurityCode1.Text = "";
                        txtSecurityCode2.Text = "";
                        txtSecurityCode3.Text = "";
                        txtSecurityCode4.Text = "";
                        txtSecurityCode5.Text = "";
                        txtSecurityCode6.Text = "";
                        txtSecurityCode1.RequestFocus();
                    }
                }, 350d);

            };

            chkTrustDevice.Click += delegate (object sender, EventArgs e)
            {
                chkTrustDevice.Selected = !chkTrustDevice.Selected;
            };
        }
        /// <summary>
        /// Every text view uses the Cera typeface, and only the title uses the medium weight.
        /// </summary>
        void SetupFonts()
        {
            txtLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            accept.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnClose.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtLinkButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            txtSecurityCode1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSecurityCode2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSecurityCode3.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSecurityCode4.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSecurityCode5.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSecurityCode6.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            trustDeviceTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        /// <summary>
        /// Resolves the view fields from the inflated layout. This must run before SetupFonts,
        /// SetupActions or the visibility changes in Show, since those use the fields directly.
        /// </summary>
        void SetupLayout(View viewAD)
        {
            btnClose = viewAD.FindViewById<Button>(Resource.Id.btnClose);
            accept = viewAD.FindViewById<Button>(Resource.Id.accept);
            txtLinkButton = viewAD.FindViewById<Button>(Resource.Id.txtLinkButton);

            txtSecurityCode1 = viewAD.FindViewById<EditText>(Resource.Id.txtSecurityCode1);
            txtSecurityCode2 = viewAD.FindViewById<EditText>(Resource.Id.txtSecurityCode2);
            txtSecurityCode3 = viewAD.FindViewById<EditText>(Resource.Id.txtSecurityCode3);
            txtSecurityCode4 = viewAD.FindViewById<EditText>(Resource.Id.txtSecurityCode4);
            txtSecurityCode5 = viewAD.FindViewById<EditText>(Resource.Id.txtSecurityCode5);
            txtSecurityCode6 = viewAD.FindViewById<EditText>(Resource.Id.txtSecurityCode6);

            txtLable = viewAD.FindViewById<TextView>(Resource.Id.txtLable);
            txtTitle = viewAD.FindViewById<TextView>(Resource.Id.txtTitle);
            trustDeviceTV = viewAD.FindViewById<TextView>(Resource.Id.trustDeviceTV);

            chkTrustDevice = viewAD.FindViewById<global::Android.Support.V7.Widget.SwitchCompat>(Resource.Id.chkTrustDevice);


            // Replaces the switch's thumb and track images with the app's own drawables.
            chkTrustDevice.ThumbDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.custom_thumb);
            chkTrustDevice.TrackDrawable = global::Android.Support.V4.Content.ContextCompat.GetDrawable(_context, Resource.Drawable.custom_track);
        }

        /// <summary>
        /// Selects the dialog variant. Login hides the close button and masks the email, while
        /// Registration keeps the close button and shows the full address.
        /// </summary>
        public enum MultiFactorType
        {
            Registration,
            Login
        }
    }


}
