using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views.InputMethods;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Mobile.Shared.Logging;
using static ZalroTro.Mobile.Shared.GlobalContext;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using Android.Graphics;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Class to decribe edit profile preference activity
    /// </summary>
    [Activity(Label = "SvProfilePreferenceEditActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]
    public class ProfilePreferenceEditActivity : Activity
    {
        private readonly CatchLogger _logger = new CatchLogger("ProfilePreferenceEditActivity") { LogStart = false, LogFinish = false };

        #region PROPERTIES

        /// <summary>
        /// TextView to load the header text
        /// </summary>
        private TextView _header;

        /// <summary>
        /// TextView to load the phone text
        /// </summary>
        private TextView _phoneTV;

        /// <summary>
        /// TextView to load the mobile text
        /// </summary>
        private TextView _mobileTV;

        /// <summary>
        /// TextView to load the country code text
        /// </summary>
        private TextView _countryCodeTV;

        /// <summary>
        /// Edit text to hold the Mobile Phone number
        /// </summary>
        private EditText _mobilePhoneValueET;

        /// <summary>
        /// Back button to move to previous page
        /// </summary>
        private Button _backButton;

        /// <summary>
        ///  Edit button to load phone value for the business user
        /// </summary>
        private ImageButton _btnEdit;

        /// <summary>
        /// String to hold the mobile phone value
        /// </summary>
        private string _mobilePhone;

        /// <summary>
        /// String to hold the country code value
        /// </summary>
        private string _countryCode;

        /// <summary>
        /// Custom progress dialog
        /// </summary>
        private CustomProgressDialog _progressDialog;

        private LinearLayout _flagCountryCodeLL;

        /// <summary>
        /// Image view to hold flag image
        /// </summary>
        private ImageView _flagIV;

        /// <summary>
        /// Custom class object to load country code list in dialog
        /// </summary>
        private CountryCodes _sharedCountryCodes;

        #endregion PROPERTIES

        // Called when the activity is created
        protected override void OnCreate(Bundle bundle)
        {
            // SetupLayout must run before SetupValues, SetupActions and FontSetup, because those
            // steps use the views it looks up. Each step is logged under its own name and step
            // number.
            Helper.ActionWrapper(this, () =>
           {
               this._logger.CatchAndLog("ProfilePreferenceEditActivity.OnCreate", new { bundle = bundle?.Serializable(), step = 1 }, () =>
              {
                  base.OnCreate(bundle);
                  this.SetContentView(Resource.Layout.ProfilePreferenceEditScreen);
                  // GetStringExtra returns null when the extra is absent. C# concatenation then
                  // treats these values as empty text.
                  this._mobilePhone = this.Intent.GetStringExtra("phoneNumber");
                  this._countryCode = this.Intent.GetStringExtra("countryCode");
                  _sharedCountryCodes = new CountryCodes();

              });

               this._logger.CatchAndLog("ProfilePreferenceEditActivity.SetupLayout", new { bundle = bundle?.Serializable(), step = 2 }, this.SetupLayout);
               this._logger.CatchAndLog("ProfilePreferenceEditActivity.SetupValues", new { bundle = bundle?.Serializable(), step = 3 }, this.SetupValues);
               this._logger.CatchAndLog("ProfilePreferenceEditActivity.SetupActions", new { bundle = bundle?.Serializable(), step = 4 }, this.SetupActions);
               this._logger.CatchAndLog("ProfilePreferenceEditActivity.FontSetup", new { bundle = bundle?.Serializable(), step = 5 }, this.FontSetup);
           });
        }

        /// <summary>
        /// Method to setup all the values to all the views
        /// </summary>
        private void SetupValues()
        {
            // Set values
            this._header.Text = PresentationManager.UserFullName;
            this._mobilePhoneValueET.Text = this._mobilePhone;
            _countryCodeTV.Text = _countryCode;
            // The lookup uses the country code and number joined together. The flag image is set
            // only when a country matches; otherwise the layout's default image stays.
            var country = _sharedCountryCodes.GetCountry(_countryCodeTV.Text + _mobilePhoneValueET.Text);
            if (country != null)
            {
                Bitmap countryImage = ImageHelper.ByteArrayToBitmap(country.Image);
                ImageHelper.SetImageBitmap(this, countryImage, _flagIV);
            }
            // The formatter is attached after the initial text is set, so the starting value is
            // not reformatted. Only later edits trigger it.
            this.PhoneNumberFormatting(this._mobilePhoneValueET);
            this.HideKeyboard();
        }

        /// <summary>
        /// Method to setup all the actions to the views
        /// </summary>
        private void SetupActions()
        {
            this._backButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    this.HideKeyboard();
                    this.Finish();
                });
            };

            // Save click event
            this._btnEdit.Click += (a, b) =>
            {
                Helper.Debounce(() =>
               {
                   // Each save creates a new dialog in the field. Success and Failed receive this
                   // instance to close it.
                   _progressDialog = null;
                   _progressDialog = new CustomProgressDialog(this, "Update In Progress");
                   _progressDialog.Show();
                   this.UpdateEmployeToServer();
               });
            };

            _flagCountryCodeLL.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    FlagCustomDialog dialog = null;
                    // The variable is declared first so the close callback can capture it. It is
                    // assigned before the dialog can raise that callback.
                    dialog = new FlagCustomDialog(this, () => { dialog.Close(); }, _sharedCountryCodes, _flagIV, _countryCodeTV);
                    dialog.Show();
                });
            };
        }

        /// <summary>
        /// Method to setup the layout based on the UI design
        /// </summary>
        private void SetupLayout()
        {
            // Setup header
            this._header = this.FindViewById<TextView>(Resource.Id.txtHeader);

            // Setup phone label
            this._phoneTV = this.FindViewById<TextView>(Resource.Id.txtPhone);

            // Setup mobile phone label
            this._mobileTV = this.FindViewById<TextView>(Resource.Id.txtMobilePhoneLabel);

            // Back button
            this._backButton = this.FindViewById<Button>(Resource.Id.btnBackPreferenceEdit);


            _mobilePhoneValueET = this.FindViewById<EditText>(Resource.Id.txtMobilePhone);

            _btnEdit = this.FindViewById<ImageButton>(Resource.Id.btnPreferenceEditAdd);

            _flagCountryCodeLL = this.FindViewById<LinearLayout>(Resource.Id.flagCountryCodeLL);

            _flagIV = this.FindViewById<ImageView>(Resource.Id.flagCountryCodeIV);

            _countryCodeTV = this.FindViewById<TextView>(Resource.Id.txtCountryCode);

        }

        /// <summary>
        /// Method to close the keyboard on refreshig
        /// </summary>
        private void HideKeyboard()
        {
            InputMethodManager imm = (InputMethodManager)this.GetSystemService(global::Android.Content.Context.InputMethodService);
            // This uses the phone field's window token, so SetupLayout must have run.
            imm.HideSoftInputFromWindow(this._mobilePhoneValueET.WindowToken, 0);
        }

        /// <summary>
        /// Method to setup the fonts for individual views on UI
        /// </summary>
        private void FontSetup()
        {
            _header.SetTypeface(Mobile.Android.Tools.ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            _phoneTV.SetTypeface(Mobile.Android.Tools.ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            _mobileTV.SetTypeface(Mobile.Android.Tools.ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            _mobilePhoneValueET.SetTypeface(Mobile.Android.Tools.ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            _backButton.SetTypeface(Mobile.Android.Tools.ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
            _countryCodeTV.SetTypeface(Mobile.Android.Tools.ZalroTroFonts.Cera(), global::Android.Graphics.TypefaceStyle.Normal);
        }

        /// <summary>
        /// Method to update employee's data to server if there is any change in employee's mobile number or phone number
        /// </summary>
        private void UpdateEmployeToServer()
        {
            // The server call runs on a thread pool thread. The value sent is the country code
            // text followed directly by the field text, including any separators the formatter
            // inserted.
            System.Threading.ThreadPool.QueueUserWorkItem(async (o) =>
            {
                await SecurityUserTask.UpdateMobilePhone(_countryCodeTV.Text + _mobilePhoneValueET.Text, () =>
                 {
                     Helper.Success(this, ZalroTro.Mobile.Shared.Resources.Values.CommonStrings.UpdateSuccess, _progressDialog, () =>
                      {
                          this.SetResult(Result.Ok);
                          this.Finish();
                      });
                 }, () =>
                 {
                     // On failure, this method is passed again as the retry action, which starts a
                     // new queued update.
                     Helper.Failed(this, ZalroTro.Mobile.Shared.Resources.Values.CommonStrings.UpdateFailed, _progressDialog, UpdateEmployeToServer);
                 });
            });
        }

        /// <summary>
        /// Method to format phone number
        /// </summary>
        /// <param name="phoneNumberEditText">
        /// Edit text view which format the phone number
        /// </param>
        private void PhoneNumberFormatting(EditText phoneNumberEditText)
        {
            // FormatNumber edits the Editable in place, which raises AfterTextChanged again. The
            // mFormatting flag stops that nested call from formatting a second time.
            var mFormatting = false;
            var mAfter = 0;
            phoneNumberEditText.BeforeTextChanged += (object sender, global::Android.Text.TextChangedEventArgs e) =>
            {
                // AfterCount is the number of characters inserted by the change. It is zero for a
                // pure deletion, so backspacing over a separator is not immediately undone by
                // reformatting.
                mAfter = e.AfterCount;
            };

            phoneNumberEditText.AfterTextChanged += (object sender, global::Android.Text.AfterTextChangedEventArgs e) =>
            {
                if (!mFormatting)
                {
                    mFormatting = true;
                    if (mAfter != 0)
                    {
                        // US formatting rules apply whatever country code is selected.
                        global::Android.Telephony.PhoneNumberUtils.FormatNumber(e.Editable, global::Android.Telephony.PhoneNumberUtils.GetFormatTypeForLocale(Java.Util.Locale.Us));
                    }
                    mFormatting = false;
                }
            };
        }
    }
}
