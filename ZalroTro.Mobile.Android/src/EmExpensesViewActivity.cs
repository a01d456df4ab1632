/*
 * Shows one employee expense and decides from its status and the user's supervisor flag which
 * fields and buttons are live. When the passed id finds no stored row, it builds a new expense in
 * memory instead. The expense field is the shared state: OnCreate loads or builds it, Save copies
 * the checked form into it, and Decide changes only its status. Both Save and Decide send it
 * serialized through EmExpensesUpdateTask with the signed-in credentials. The type is picked on
 * LookupEntityForm, whose returned code goes into txtExpenseType and is matched back to a lookup
 * entry by Save.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// One expense: a new one when no "ExistingExpense" id is passed, else the stored one. A
    /// pending expense can be changed by the employee who filed it; a supervisor approves or
    /// declines it. The screen closes with Ok once the server has the change.
    /// </summary>
    [Activity(Label = "EmExpensesViewActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class EmExpensesViewActivity : Activity
    {
        /// <summary>
        /// Used both to show the date and to parse it back in Save, each time with the invariant
        /// culture, so the text written into txtDate is text that TryParseExact accepts.
        /// </summary>
        private const string DateFormat = "MM/dd/yyyy";

        /// <summary>
        /// Set in OnCreate before any click handler is attached; Save and Decide change this same
        /// object and serialize it.
        /// </summary>
        private EmployeeExpense expense;
        private TextView txtTopLable, txtExpenseType, txtStatus;
        private EditText txtDate, txtAmount, txtMerchant, txtNote;
        private Button btnBack, btnSave, btnApprove, btnDecline;

        protected override void OnCreate(Bundle bundle)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.EmExpensesView);

                txtTopLable = FindViewById<TextView>(Resource.Id.txtTopLable);
                txtExpenseType = FindViewById<TextView>(Resource.Id.txtExpenseType);
                txtStatus = FindViewById<TextView>(Resource.Id.txtStatus);
                txtDate = FindViewById<EditText>(Resource.Id.txtDate);
                txtAmount = FindViewById<EditText>(Resource.Id.txtAmount);
                txtMerchant = FindViewById<EditText>(Resource.Id.txtMerchant);
                txtNote = FindViewById<EditText>(Resource.Id.txtNote);
                btnBack = FindViewById<Button>(Resource.Id.btnBack);
                btnSave = FindViewById<Button>(Resource.Id.btnSave);
                btnApprove = FindViewById<Button>(Resource.Id.btnApprove);
                btnDecline = FindViewById<Button>(Resource.Id.btnDecline);

                int expenseId;
                // A missing or non-numeric extra fails the parse and leaves expense null. A parsed
                // id with no matching row also leaves it null through FirstOrDefault. Both cases
                // open a new expense.
                if (int.TryParse(Intent.GetStringExtra("ExistingExpense"), out expenseId))
                {
                    using (var connection = new DataContext().GetDataContextConnection())
                        expense = connection.Table<EmployeeExpense>().Where(a => a.EmployeeExpenseId == expenseId).FirstOrDefault();
                }

                var isNew = expense == null;
                if (isNew)
                {
                    expense = new EmployeeExpense
                    {
                        EmployeeId = GlobalContext.PresentationManager.SelectedEmployeeID,
                        Date = DateTime.Today,
                        Status = (int)Enums.ExpenseRequestStatus.Pending
                    };
                }

                var isPending = expense.Status == (int)Enums.ExpenseRequestStatus.Pending;
                // Worked cases: a new expense is editable by anyone. A stored pending one is
                // editable only by a non-supervisor and approvable only by a supervisor. Once its
                // status is no longer Pending, neither flag is set and the screen is read-only
                // with no action buttons.
                var canEdit = isNew || (isPending && !GlobalContext.IsSupervisor);
                var canApprove = !isNew && isPending && GlobalContext.IsSupervisor;

                txtTopLable.Text = isNew ? "New Expense" : "Expense";
                // The text shown is the lookup Code, not the id; TypeCode gives an empty string
                // when the id matches no lookup entry.
                txtExpenseType.Text = isNew ? "Select" : TypeCode(expense.ExpenseTypeId);
                txtDate.Text = expense.Date.ToString(DateFormat, CultureInfo.InvariantCulture);
                // A null amount shows as an empty box. The invariant culture writes a decimal
                // point, which Save's invariant parse reads back.
                txtAmount.Text = expense.Amount?.ToString(CultureInfo.InvariantCulture) ?? "";
                txtMerchant.Text = expense.MerchantName ?? "";
                txtNote.Text = expense.Note ?? "";
                txtStatus.Text = Enum.GetName(typeof(Enums.ExpenseRequestStatus), expense.Status);

                txtExpenseType.Enabled = txtDate.Enabled = txtAmount.Enabled = txtMerchant.Enabled = txtNote.Enabled = canEdit;
                btnSave.Visibility = canEdit ? ViewStates.Visible : ViewStates.Gone;
                btnApprove.Visibility = btnDecline.Visibility = canApprove ? ViewStates.Visible : ViewStates.Gone;

                txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                btnBack.Click += (a, b) => Helper.Debounce(() => { SetResult(Result.Canceled); Finish(); });
                txtExpenseType.Click += (a, b) => Helper.Debounce(OpenExpenseTypes);
                btnSave.Click += (a, b) => Helper.Debounce(() => Helper.ActionWrapper(this, Save));
                btnApprove.Click += (a, b) => Helper.Debounce(() => Helper.ActionWrapper(this, () => Decide(Enums.ExpenseRequestStatus.Approved)));
                btnDecline.Click += (a, b) => Helper.Debounce(() => Helper.ActionWrapper(this, () => Decide(Enums.ExpenseRequestStatus.Declined)));
            });
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // No request code is checked because this screen starts only one kind of child
            // activity. A cancelled pick or missing data leaves the current type text as it was.
            if (resultCode == Result.Ok && data != null)
            {
                var code = data.GetStringExtra("Code");
                txtExpenseType.Text = string.IsNullOrEmpty(code) || code == "{none}" ? "Select" : code;
            }
        }

        private static string TypeCode(int expenseTypeId)
        {
            return DataContext.GetLookupByType(Enums.LookupType.ExpencePolicies).FirstOrDefault(l => l.Id == expenseTypeId)?.Code ?? "";
        }

        private void OpenExpenseTypes()
        {
            var intent = new Intent();
            intent.SetClass(this, typeof(LookupEntityForm));
            intent.PutExtra("TopLable", "Expenses");
            intent.PutExtra("Selected", txtExpenseType.Text == "Select" ? "" : txtExpenseType.Text);
            StartActivityForResult(intent, 0);
        }

        private void Save()
        {
            // The type is found by matching the shown text to a lookup Code, so text that matches
            // no Code leaves type null and stops the save before anything is changed.
            var type = DataContext.GetLookupByType(Enums.LookupType.ExpencePolicies).FirstOrDefault(l => l.Code == txtExpenseType.Text);
            DateTime date;
            decimal amount;
            if (type == null)
            {
                Helper.ShowErrorMessage(this, "Expense", "Please select the expense type.");
                return;
            }
            if (!DateTime.TryParseExact(txtDate.Text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                Helper.ShowErrorMessage(this, "Expense", "Please enter the date as " + DateFormat + ".");
                return;
            }
            // NumberStyles.Number with the invariant culture reads "1,234.50" as 1234.50. A
            // leading minus parses, but zero or below is rejected here, as is empty or unreadable
            // text.
            if (!decimal.TryParse(txtAmount.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out amount) || amount <= 0)
            {
                Helper.ShowErrorMessage(this, "Expense", "Please enter an amount greater than zero.");
                return;
            }

            // The form is copied into the expense only after all three checks pass, so a failed
            // check leaves the object as it was.
            expense.ExpenseTypeId = type.Id;
            expense.Date = date;
            expense.Amount = amount;
            expense.MerchantName = txtMerchant.Text;
            expense.Note = txtNote.Text;
            new EmExpensesUpdateTask(this).Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, expense.Serialize());
        }

        private void Decide(Enums.ExpenseRequestStatus status)
        {
            // Only the status changes; every other field is sent as loaded, since the inputs are
            // disabled for a supervisor on a pending expense.
            expense.Status = (int)status;
            new EmExpensesUpdateTask(this, true).Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, expense.Serialize());
        }
    }
}
