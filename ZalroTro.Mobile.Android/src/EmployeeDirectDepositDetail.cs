/*
 * Edits one direct deposit in a form whose fields are copied from the directDeposit object on open
 * and back into it on save. The view mode from the intent sets the title and whether the form
 * starts editable: View opens read-only until Edit is tapped, and other modes open editable. Save
 * checks the form, fills the same object and sends it through EmployeeDirectDepositsUpdateTask as
 * an Add or an Update, passing Finish to close the screen.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// One direct deposit. "EmployeeDirectDepositView" (a ViewHandler) says how it opens: View
    /// shows the deposit passed as JSON in "EmployeeDirectDeposit" with an Edit button, Add starts
    /// an empty one for "EmployeeID". Save sends it and closes the screen.
    /// </summary>
    [Activity(Label = "EmployeeDirectDepositDetail",
              Theme = "@android:style/Theme.NoTitleBar",
              ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait,
              WindowSoftInputMode = SoftInput.StateHidden)]
    public class EmployeeDirectDepositDetail : Activity
    {
        /// <summary>
        /// The one object shown and saved. For a new deposit it is built in OnCreate; otherwise it
        /// is the deserialized extra, so fields the form does not show keep the values it arrived
        /// with.
        /// </summary>
        private EmployeeDirectDeposit directDeposit;
        /// <summary>
        /// Fixed in OnCreate, with a missing extra counting as View. Only Add changes the title and
        /// the task type Save chooses.
        /// </summary>
        private ViewHandler viewHandler;
        private TextView titleHeader;
        private EditText txtNickName, txtBankName, txtRoutingNumber, txtAccountNumber, txtAmount;
        private RadioButton rbChecking, rbSavings, rbFlat, rbPercent, rbRemainOnCheck;
        private Button backButton, editButton, saveButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Helper.ActionWrapper(this, () =>
            {
                SetContentView(Resource.Layout.EmployeeDirectDepositDetail);

                titleHeader = FindViewById<TextView>(Resource.Id.titleHeader);
                txtNickName = FindViewById<EditText>(Resource.Id.txtNickName);
                txtBankName = FindViewById<EditText>(Resource.Id.txtBankName);
                txtRoutingNumber = FindViewById<EditText>(Resource.Id.txtRoutingNumber);
                txtAccountNumber = FindViewById<EditText>(Resource.Id.txtAccountNumber);
                txtAmount = FindViewById<EditText>(Resource.Id.txtAmount);
                rbChecking = FindViewById<RadioButton>(Resource.Id.rbChecking);
                rbSavings = FindViewById<RadioButton>(Resource.Id.rbSavings);
                rbFlat = FindViewById<RadioButton>(Resource.Id.rbFlat);
                rbPercent = FindViewById<RadioButton>(Resource.Id.rbPercent);
                rbRemainOnCheck = FindViewById<RadioButton>(Resource.Id.rbRemainOnCheck);
                backButton = FindViewById<Button>(Resource.Id.backButton);
                editButton = FindViewById<Button>(Resource.Id.editButton);
                saveButton = FindViewById<Button>(Resource.Id.saveButton);

                viewHandler = (ViewHandler)Intent.GetIntExtra("EmployeeDirectDepositView", (int)ViewHandler.View);
                var json = Intent.GetStringExtra("EmployeeDirectDeposit");
                // A new deposit starts as Checking with its amount at the decimal default, so the
                // amount box first shows "0".
                directDeposit = string.IsNullOrEmpty(json)
                    ? new EmployeeDirectDeposit { EmployeeID = Intent.GetIntExtra("EmployeeID", GlobalContext.PresentationManager.SelectedEmployeeID), AccountType = (int)Enums.AcountType.Checking }
                    : JsonConvert.DeserializeObject<EmployeeDirectDeposit>(json);

                txtNickName.Text = directDeposit.NickName;
                txtBankName.Text = directDeposit.BankName;
                txtRoutingNumber.Text = directDeposit.RoutingNumber;
                txtAccountNumber.Text = directDeposit.AccountNumber;
                // The invariant culture writes a decimal point, which Save's invariant parse reads
                // back.
                txtAmount.Text = directDeposit.Amount.ToString(CultureInfo.InvariantCulture);
                rbChecking.Checked = directDeposit.AccountType == (int)Enums.AcountType.Checking;
                rbSavings.Checked = directDeposit.AccountType == (int)Enums.AcountType.Savings;
                rbFlat.Checked = directDeposit.CalculationType == (int)Enums.DDCalculationType.Flat;
                rbPercent.Checked = directDeposit.CalculationType == (int)Enums.DDCalculationType.Percent;
                rbRemainOnCheck.Checked = directDeposit.CalculationType == (int)Enums.DDCalculationType.RemainOnCheck;

                titleHeader.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
                backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                backButton.Click += (a, b) => Helper.Debounce(Finish);
                editButton.Click += (a, b) => Helper.Debounce(() => SetEditable(true));
                saveButton.Click += (a, b) => Helper.Debounce(() => Helper.ActionWrapper(this, Save));

                // Called last so the title and buttons are set before the first draw. View starts
                // read-only; Add and any other value start editable.
                SetEditable(viewHandler != ViewHandler.View);
            });
        }

        private void SetEditable(bool editable)
        {
            // Add keeps its title even while editable; for other modes the title follows the
            // editable flag.
            titleHeader.Text = viewHandler == ViewHandler.Add ? "New Direct Deposit" : editable ? "Edit Direct Deposit" : "Direct Deposit";
            foreach (var view in new View[] { txtNickName, txtBankName, txtRoutingNumber, txtAccountNumber, txtAmount, rbChecking, rbSavings, rbFlat, rbPercent, rbRemainOnCheck })
                view.Enabled = editable;
            // Edit and Save swap places. Nothing here turns editing back off, so after Edit the
            // screen stays editable until it closes.
            editButton.Visibility = editable ? ViewStates.Gone : ViewStates.Visible;
            saveButton.Visibility = editable ? ViewStates.Visible : ViewStates.Gone;
        }

        private void Save()
        {
            decimal amount;
            var remainOnCheck = rbRemainOnCheck.Checked;
            // Only the routing and account numbers are required; nickname and bank name may be
            // blank.
            if (string.IsNullOrWhiteSpace(txtRoutingNumber.Text) || string.IsNullOrWhiteSpace(txtAccountNumber.Text))
            {
                Helper.ShowErrorMessage(this, "Direct Deposit", "Please enter the routing and account numbers.");
                return;
            }
            // Empty text is read as 0 only for Remain On Check: with that option an empty box
            // saves 0, while Flat or Percent with an empty box shows the error. Text such as
            // "12.5" parses the same way for all three options.
            if (!decimal.TryParse(string.IsNullOrWhiteSpace(txtAmount.Text) && remainOnCheck ? "0" : txtAmount.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
            {
                Helper.ShowErrorMessage(this, "Direct Deposit", "Please enter the amount.");
                return;
            }

            directDeposit.NickName = txtNickName.Text;
            directDeposit.BankName = txtBankName.Text;
            directDeposit.RoutingNumber = txtRoutingNumber.Text;
            directDeposit.AccountNumber = txtAccountNumber.Text;
            // Any state other than Savings checked, including neither button checked, saves
            // Checking.
            directDeposit.AccountType = (int)(rbSavings.Checked ? Enums.AcountType.Savings : Enums.AcountType.Checking);
            // Remain On Check wins over Percent, and Flat is the fallback when neither is checked.
            directDeposit.CalculationType = (int)(remainOnCheck ? Enums.DDCalculationType.RemainOnCheck : rbPercent.Checked ? Enums.DDCalculationType.Percent : Enums.DDCalculationType.Flat);
            directDeposit.Amount = amount;

            // A deposit opened in View and then edited is sent as an Update, since only Add
            // selects the Add task.
            var taskType = viewHandler == ViewHandler.Add ? EmployeeDirectDepositsUpdateTask.TaskType.Add : EmployeeDirectDepositsUpdateTask.TaskType.Update;
            new EmployeeDirectDepositsUpdateTask(this, taskType, Finish).Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, directDeposit.Serialize());
        }
    }
}
