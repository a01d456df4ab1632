/*
 * Shows one employee directory record in editable fields and sends the edited record to the time
 * card web service. OnCreate loads the record for the intent's EmployeeID through SetEmploytee,
 * fills the fields and wires the buttons. Save copies the fields back into the shared _employee
 * object. It then runs UpdateEmployeToServer on a pool thread, which reports Result.Ok and closes
 * the screen once the service accepts the update. A failure leaves the screen open with a toast,
 * and Back closes it without setting a result.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Views.InputMethods;
using WebService;
using System.Threading;
using ZalroTro.Mobile.Shared;
using Android.Content.PM;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "EmployeeDirectoryEdit", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EmployeeDirectoryEdit : Activity
    {
        /// <summary>
        /// The record being edited. SetEmploytee sets it once, OnCreate copies it into the fields,
        /// Save overwrites it field by field, and UpdateEmployeToServer serializes it; if it is
        /// still null after loading, OnCreate closes the screen.
        /// </summary>
        Presentation.Mobile.EmployeeDirectory _employee;
        /// <summary>
        /// Created lazily by whichever of SetEmploytee or UpdateEmployeToServer needs it first,
        /// then reused by the other.
        /// </summary>
        MyTimeCardService _timeCardService;

        TextView txtTopLable;
        TextView EmployeeDirectoryAddress2Label;
        TextView EmployeeDirectoryCityLabel;
        TextView EmployeeDirectoryStateLabel;
        TextView EmployeeDirectoryZipCodeLabel;
        TextView txtEmployeeDirectoryPhoneLable;
        TextView WorkPhoneNumberLabelTextView;
        TextView EmployeeDirectoryMobilePhoneLabel;
        TextView EmployeeDirectoryAddress1Label;
        TextView txtEmployeeDirectoryEmailLable;
        TextView EmployeeDirectoryWorkEmailLabel;
        TextView EmployeeDirectoryPersonalEmailLabel;
        TextView txtMainMenuHeaderTex;
        TextView txtEmployeeDirectoryAddressLable;
        EditText _employeeAddress1;
        EditText _employeeAddress2;
        EditText _employeeCity;
        EditText _employeeState;
        EditText _employeeZip;
        EditText _employeePhone1;
        EditText _employeePhone2;
        EditText _employeeEmail1;
        EditText _employeeEmail2;
        Button btnBack;

        /**
         * OnCreate function occur when this->Activity is first created so we're initializing the view element to be showned when we layed out or rendered from XML which is @layout/EmployeeDirectoryEdit in this case.
         */
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.EmployeeDirectoryEdit);

            // A missing extra gives -1, which loads a record only if a local row has ID -1 or
            // SelectedEmployeeID is also -1; otherwise _employee stays null.
            SetEmploytee(Intent.GetIntExtra("EmployeeID", -1));
            if (_employee == null)
            {
                // There is nothing to edit, so the screen closes before any view is looked up, and
                // the return keeps the code below from dereferencing the null record.
                Finish();
                return;
            }

            txtTopLable = FindViewById<TextView>(Resource.Id.txtTopLable);
            EmployeeDirectoryAddress2Label = FindViewById<TextView>(Resource.Id.EmployeeDirectoryAddress2Label);
            EmployeeDirectoryCityLabel = FindViewById<TextView>(Resource.Id.EmployeeDirectoryCityLabel);
            EmployeeDirectoryStateLabel = FindViewById<TextView>(Resource.Id.EmployeeDirectoryStateLabel);
            EmployeeDirectoryZipCodeLabel = FindViewById<TextView>(Resource.Id.EmployeeDirectoryZipCodeLabel);
            txtEmployeeDirectoryPhoneLable = FindViewById<TextView>(Resource.Id.txtEmployeeDirectoryPhoneLable);
            WorkPhoneNumberLabelTextView = FindViewById<TextView>(Resource.Id.WorkPhoneNumberLabelTextView);
            EmployeeDirectoryMobilePhoneLabel = FindViewById<TextView>(Resource.Id.EmployeeDirectoryMobilePhoneLabel);
            txtEmployeeDirectoryEmailLable = FindViewById<TextView>(Resource.Id.txtEmployeeDirectoryEmailLable);
            EmployeeDirectoryWorkEmailLabel = FindViewById<TextView>(Resource.Id.EmployeeDirectoryWorkEmailLabel);
            EmployeeDirectoryPersonalEmailLabel = FindViewById<TextView>(Resource.Id.EmployeeDirectoryPersonalEmailLabel);
            txtMainMenuHeaderTex = FindViewById<TextView>(Resource.Id.txtTopLable);
            txtEmployeeDirectoryAddressLable = FindViewById<TextView>(Resource.Id.txtEmployeeDirectoryAddressLable);
            EmployeeDirectoryAddress1Label = FindViewById<TextView>(Resource.Id.EmployeeDirectoryAddress1Label);
            btnBack = FindViewById<Button>(Resource.Id.EmployeeDirectoryEditBackButton);
            txtTopLable.Text = _employee.Name;
            // Back hides the keyboard opened by FocusAndOpenKeyboard and finishes without
            // SetResult, so the caller gets the default canceled result and no update is sent.
            btnBack.Click += (a, b) => Helper.Debounce(() =>
           {
               HideKeyboard();
               Finish();
           });

            // Phone1 and Email1 hold the work values and Phone2 and Email2 the mobile and personal
            // ones, the same pairing Save uses when it writes back.
            _employeeAddress1 = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryAddress1EditText); _employeeAddress1.Text = _employee.Address1;
            _employeeAddress2 = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryAddress2EditText); _employeeAddress2.Text = _employee.Address2;
            _employeeCity = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryCityEditText); _employeeCity.Text = _employee.City;
            _employeeState = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryStateEditText); _employeeState.Text = _employee.State;
            _employeeZip = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryZipEditText); _employeeZip.Text = _employee.Zip;
            _employeePhone1 = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryPhone1EditText); _employeePhone1.Text = _employee.WorkPhone;
            _employeePhone2 = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryPhone2EditText); _employeePhone2.Text = _employee.MobilePhone;
            _employeeEmail1 = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryEMail1EditText); _employeeEmail1.Text = _employee.WorkEmail;
            _employeeEmail2 = FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryEMail2EditText); _employeeEmail2.Text = _employee.PersonalEmail;

            ImageButton save = FindViewById<ImageButton>(Resource.Id.SaveButton);
            save.Click += (a, b) => Helper.Debounce(() =>
            {
                // The dialog stays up while the pool thread works; the catch below dismisses it on
                // failure, and on success the screen closes through Finish.
                CustomProgressDialog loadingDialog = new CustomProgressDialog(this, "Update In Progress");
                loadingDialog.Show();

                // The record is changed in memory before the server call, so after a failed update
                // _employee already holds the edited values, as do the fields.
                _employee.Address1 = _employeeAddress1.Text;
                _employee.Address2 = _employeeAddress2.Text;
                _employee.City = _employeeCity.Text;
                // State is upper-cased with the current culture, e.g. "ny" is stored as "NY".
                _employee.State = _employeeState.Text.ToUpper();
                _employee.Zip = _employeeZip.Text;
                _employee.WorkPhone = _employeePhone1.Text;
                _employee.MobilePhone = _employeePhone2.Text;
                _employee.WorkEmail = _employeeEmail1.Text;
                _employee.PersonalEmail = _employeeEmail2.Text;

                // The network call runs on a thread-pool thread so the UI thread stays free, and
                // anything it throws, including a false reply turned into an exception, lands in
                // the catch.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    try
                    {
                        UpdateEmployeToServer();
                    }
                    catch (Exception)
                    {
                        // The dialog and the toast are UI objects, so the catch posts them back to
                        // the UI thread.
                        RunOnUiThread(() =>
                        {
                            loadingDialog.Dismiss();
                            Toast.MakeText(this, "Update failed", ToastLength.Short).Show();
                        });
                    }
                });
            });

            // Runs after all fields are found, because it focuses the first address field.
            this.FocusAndOpenKeyboard();
            FontSetup();
        }

        /// <summary>
        /// Uses the first address field's window token to close the keyboard for this window.
        /// </summary>
        private void HideKeyboard()
        {
            InputMethodManager inputMethod = (InputMethodManager)GetSystemService(InputMethodService);
            inputMethod.HideSoftInputFromWindow(this._employeeAddress1.WindowToken, 0);
        }
        /**
         *  This function set the typeface of every textview to the applications default
         */
        private void FontSetup()
        {
            // Needs every field found by OnCreate; a view missing from the layout leaves its field
            // null and makes its line throw.
            txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryAddress2Label.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryCityLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryStateLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryZipCodeLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtEmployeeDirectoryPhoneLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            WorkPhoneNumberLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryMobilePhoneLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryAddress1Label.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtEmployeeDirectoryEmailLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryWorkEmailLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmployeeDirectoryPersonalEmailLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtMainMenuHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtEmployeeDirectoryAddressLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeAddress1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeAddress2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeCity.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeState.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeZip.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeePhone1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeePhone2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeEmail1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _employeeEmail2.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        /**
        * This function send new value of the employee rows that we changed in time card employee directory to the server by calling function from ZalroTroMobileTimeCardService.
        */
        private void UpdateEmployeToServer()
        {
            // Created here as well, because SetEmploytee only creates the service when it takes
            // the web fallback.
            if (this._timeCardService == null)
                this._timeCardService = new MyTimeCardService();

            // A false reply goes to the caller's catch, which shows "Update failed" and keeps the screen.
            if (!_timeCardService.UpdateEmployeeInfo(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, _employee.Serialize()))
                throw new InvalidOperationException("UpdateEmployeeInfo returned false");

            // Result.Ok is reported only after UpdateEmployeeInfo has returned true.
            SetResult(Result.Ok);
            // SetResult and Finish run on the pool thread that called this method.
            Finish();
        }

        /// <summary>
        /// OnCreate already runs on the UI thread, so the action runs at once: it focuses the first
        /// address field and toggles the soft keyboard with ShowFlags.Forced.
        /// </summary>
        private void FocusAndOpenKeyboard()
        {
            RunOnUiThread(() =>
            {
                FindViewById<EditText>(Resource.Id.txtEmployeeDirectoryAddress1EditText).RequestFocus();
                var inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            });
        }


        /// <summary>
        /// Looks the ID up in the local SQLite EmployeeDirectory table first. Only when no row
        /// matches and the ID equals the presentation manager's SelectedEmployeeID does it call
        /// GetEmployeeInfo, which takes only the logged-in credentials, and build the record with
        /// GetInstance. Any other unmatched ID leaves _employee null. All of this runs
        /// synchronously inside OnCreate.
        /// </summary>
        private void SetEmploytee(int employeeID)
        {
            // The connection is disposed when the block ends, and the web fallback runs while it
            // is still open.
            using (SQLite.SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                // FirstOrDefault gives null when no row matches and takes a single row if the ID
                // appears more than once.
                var temp = conn.Table<Presentation.Mobile.EmployeeDirectory>().Where(a => a.EmployeeID == employeeID).FirstOrDefault();
                if (temp == null && employeeID == GlobalContext.PresentationManager.SelectedEmployeeID)
                {
                    if (this._timeCardService == null)
                        this._timeCardService = new MyTimeCardService();

                    this._employee = Presentation.Mobile.EmployeeDirectory.GetInstance(_timeCardService.GetEmployeeInfo(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType));
                }
                else
                    this._employee = temp;
            }
        }
    }
}
