/*
 * Shows one employee dependent's details and lets the user delete the dependent or open an edit
 * screen for it. OnCreate reads the employee id and calls Initialize. Initialize picks the view
 * mode and dependent from the launching intent, then finds the views, wires the buttons, fills the
 * values and sets the fonts, in that order. The edit screen's result comes back through
 * OnActivityResult, which loads the saved record by id and runs Initialize again. Deletion asks
 * for confirmation, runs on the thread pool behind a progress dialog, and closes the screen after
 * the success message.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using Newtonsoft.Json;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Label = "DependentDetailActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class DependentDetailActivity : Activity
    {
        #region Enums

        /// <summary>
        /// Sent as int intent extras. View is 0, so it is the mode when the extra is missing.
        /// </summary>
        public enum EmployeeDependentViewType
        {
            View,
            Add,
            Update
        }

        /// <summary>
        /// Set by Initialize: Edit in View mode, Save in any other mode.
        /// </summary>
        public enum RightButtonKind
        {
            Save,
            Edit
        }

        #endregion

        #region Declarations

        Button backButton, deleteButton;
        ImageButton rightButton;
        EmployeeDependentViewType dependentViewType;
        EmployeeDependent existingDependent;
        TextView SSNEditText, phoneNumberEditText, emailEditText, addressLine1EditText, addressLine2EditText, txtEmployeeDirectoryEmail1, TopBarTitle, relationshipTextView, DOBTextView, employeeName;
        /// <summary>
        /// Whether Initialize was last called with editFromView set, which forces Update mode.
        /// </summary>
        bool IsEditFromView = false;
        CustomMessageBox messageBox;
        CustomProgressDialog progressDialog;
        RightButtonKind rightButtonKind;
        /// <summary>
        /// Id of the record returned by the edit screen. While it is 0, Initialize deserializes the
        /// dependent from the intent instead.
        /// </summary>
        private int insertedDependentRecord = 0;
        /// <summary>
        /// Employee id from the launching intent, or 0 if absent; passed on to the edit screen.
        /// </summary>
        private int SVSelectedEmployeeId;
        /// <summary>
        /// Record loaded by id after the edit screen returns; Initialize shows it in place of the
        /// intent's JSON.
        /// </summary>
        private EmployeeDependent newDependentdata;
        #endregion

        #region Event Handlers

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DependentDetailView);
            // 0 is used when the extra is missing.
            SVSelectedEmployeeId = Intent.GetIntExtra("EmployeeID", 0);
            Initialize();
        }

        /// <summary>
        /// On Back Button View Actvity Result
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Finish does not end this method, so a cancelled result that still carries data also
            // reloads the record below.
            if (resultCode == Result.Canceled)
            {
                Finish();
            }

            if (data != null)
            {
               // The edit screen reports the saved record's id; 0 when the extra is absent.
               insertedDependentRecord = data.GetIntExtra("DependentRecordId", 0);
              newDependentdata = DataContext.GetDependantRecord(insertedDependentRecord);
            // Running Initialize again redraws the screen with the reloaded record. The -= steps
            // in SetupActions stop the buttons from gaining a second handler.
            RunOnUiThread(()=>
            {
                this.Initialize();
            });
            }
        }

        /// <summary>
        /// Event Handler For The Back Button On The Dependent Detail View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BackButton_Click(object sender, System.EventArgs e)
        {
            Helper.Debounce(() =>
            {
                this.Finish();
            });
        }
        /// <summary>
        /// Event Handler For The Delete Button On The Dependent Detail View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DeleteButton_Click(object sender, System.EventArgs e) {
            Helper.Debounce(() =>
            {
                // With no loaded dependent the tap does nothing. "No" only closes the box, while
                // "Yes" closes it and starts the deletion.
                if (existingDependent != null)
                {
                    messageBox = new CustomMessageBox(this, "Delete Dependent", "Would you like to delete <b>" + existingDependent.FirstName + " " + existingDependent.LastName + "</b> as a dependent?", CustomMessageBox.MessageType.Question, true, true, false, "No", "Yes", false, new Action(() => { messageBox.Close(); }), new Action(() => { messageBox.Close(); DeleteProcess(existingDependent); }));
                    messageBox.Show();
                }
            });
        }

        /// <summary>
        /// Shows the progress dialog on the UI thread and queues the delete on the thread pool. The
        /// first callback given to DependentsTasks.Delete dismisses the dialog and shows the
        /// success message; the second only dismisses the dialog. Both send their UI work through
        /// RunOnUiThread.
        /// </summary>
        private void DeleteProcess(EmployeeDependent dep)
        {
            RunOnUiThread(() => {
                progressDialog = new CustomProgressDialog(this, "Deleting Dependent In Progress...");
                progressDialog.Show();
            });
            ThreadPool.QueueUserWorkItem(async (o) =>
            {
                await DependentsTasks.Delete(dep.EmployeeDependedID, () =>
                {
                    RunOnUiThread(() => {
                        UITools.SafelyDismissDialog(this, progressDialog);
                    });
                    this.PostDeleteDependent();

                }, () =>
                {
                    RunOnUiThread(() => {
                        UITools.SafelyDismissDialog(this, progressDialog);
                    });
                });
            });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets Up Initial Data And Layout
        /// </summary>
        void Initialize(bool editFromView = false)
        {
            IsEditFromView = editFromView;
            if (editFromView)
            {
                dependentViewType = EmployeeDependentViewType.Update;
            }
            else
            {
                // Without editFromView the mode comes from the intent, and an absent extra gives
                // 0, which is View.
                dependentViewType = (EmployeeDependentViewType)Intent.GetIntExtra("EmployeeDependentViewType", 0);

                if (dependentViewType != EmployeeDependentViewType.Add)
                {
                    var serializedExistingDependent = Intent.GetStringExtra("EmployeeDependent");
                    // The intent's JSON must be present even when a reloaded record exists. With
                    // no JSON, existingDependent keeps its previous value, which is null on the
                    // first call.
                    if (!String.IsNullOrWhiteSpace(serializedExistingDependent))
                    {
                        if (insertedDependentRecord != 0)
                        {
                            existingDependent = newDependentdata;
                        }
                        else
                        {
                            existingDependent = JsonConvert.DeserializeObject<EmployeeDependent>(serializedExistingDependent);
                        }
                    }
                }
            }

            rightButtonKind = dependentViewType == EmployeeDependentViewType.View ? RightButtonKind.Edit : RightButtonKind.Save;
            // Order matters: SetupLayout assigns the view fields that SetupActions, SetupValues
            // and SetupFont use, so calling those first would dereference null fields.
            SetupLayout();
            SetupActions();
            SetupValues();
            SetupFont();
        }

        void SetupFont()
        {            
            // These three labels are looked up here only to set their font.
            TextView textView47 = FindViewById<TextView>(Resource.Id.textView47);
            TextView textView24 = FindViewById<TextView>(Resource.Id.textView24);
            TextView textView25 = FindViewById<TextView>(Resource.Id.textView25);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            relationshipTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            DOBTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            employeeName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            SSNEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            phoneNumberEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emailEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            // Both address lines are bold; every other text uses the normal style.
            addressLine1EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            addressLine2EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            deleteButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            textView47.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtEmployeeDirectoryEmail1.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            TopBarTitle.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            textView24.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            textView25.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        void PostDeleteDependent()
        {
            // Called from the delete task's callback, which can run off the UI thread, so the
            // dialog is built through RunOnUiThread. OK closes the box and finishes the activity.
            RunOnUiThread(() => {
                messageBox = new CustomMessageBox(this, "Success", "Dependent successfully deleted.", CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false, new Action(() => { messageBox.Close(); }), new Action(() => { messageBox.Close(); this.Finish(); }));
                messageBox.Show();
            });
        }
        /// <summary>
        /// Event Handler For The Edit Button On The Dependent Detail View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RightButton_Click(object sender, System.EventArgs e) {

            // Opens the edit screen in Update mode, passing the current dependent as JSON and the
            // employee id. Request code 0 brings the result back to OnActivityResult.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(UI.Activities.DependentEditActivity));
            intent.PutExtra("EmergencyContactViewType",(int)EmployeeDependentViewType.Update);
            intent.PutExtra("ExistingDependent", JsonConvert.SerializeObject(existingDependent));
            intent.PutExtra("EmployeeID", SVSelectedEmployeeId);
            StartActivityForResult(intent, 0);
           
        }


        /// <summary>
        /// Sets Up Actions For Various Events On The View
        /// Button Clicks
        /// </summary>
        void SetupActions()
        {
            // Initialize can run more than once, so each handler is detached before it is
            // attached, leaving one handler per button.
            backButton.Click -= BackButton_Click;
            backButton.Click += BackButton_Click;
            rightButton.Click -= RightButton_Click;
            rightButton.Click += RightButton_Click;
            deleteButton.Click -= DeleteButton_Click;
            deleteButton.Click += DeleteButton_Click;
        }

        /// <summary>
        /// Sets Up The Layout Of The View
        /// </summary>
        void SetupLayout()
        {
            backButton = FindViewById<Button>(Resource.Id.backButton1);
            rightButton = FindViewById<ImageButton>(Resource.Id.rightButton1);
            relationshipTextView = FindViewById<TextView>(Resource.Id.relationshipTextView1);
            DOBTextView = FindViewById<TextView>(Resource.Id.DOBTextView1);
            employeeName = FindViewById<TextView>(Resource.Id.employeeName);
            SSNEditText = FindViewById<TextView>(Resource.Id.SSNEditText1);
            phoneNumberEditText = FindViewById<TextView>(Resource.Id.phoneNumberEditText1);
            emailEditText = FindViewById<TextView>(Resource.Id.emailEditText1);
            addressLine1EditText = FindViewById<TextView>(Resource.Id.addressLine1EditText1);
            addressLine2EditText = FindViewById<TextView>(Resource.Id.addressLine2EditText1);
            deleteButton = FindViewById<Button>(Resource.Id.deleteButton1);
            txtEmployeeDirectoryEmail1 = FindViewById<TextView>(Resource.Id.txtEmployeeDirectoryEmail1);
            TopBarTitle = FindViewById<TextView>(Resource.Id.TopBarTitle1);
        }

        /// <summary>
        /// Sets Up The Initial Values With Existing Dependant If View Or Update
        /// </summary>
        void SetupValues()
        {
            // In Add mode, or when there is no dependent, the fields keep their layout values and
            // only the delete button is set.
            if (dependentViewType != EmployeeDependentViewType.Add && existingDependent != null)
            {
                employeeName.Text = existingDependent.LastName + ", " + existingDependent.FirstName;

                if (!String.IsNullOrWhiteSpace(existingDependent.SSN))
                {
                    if (dependentViewType == EmployeeDependentViewType.View)
                    {
                        // In View mode every digit but the last four becomes an asterisk, so
                        // "123456789" becomes "*****6789".
                        var hiddenSsn = new string('*', existingDependent.SSN.Length - 4) +
                                        existingDependent.SSN.Substring(existingDependent.SSN.Length - 4);
                        SSNEditText.Text = "SSN: " + hiddenSsn;
                    }
                    else
                    {
                        SSNEditText.Text = "SSN: " + existingDependent.SSN;
                    }

                    // Index 8 is three characters past the 5-character "SSN: " prefix, and index
                    // 11 comes after two more characters and the first dash. So "SSN: *****6789"
                    // becomes "SSN: ***-**6789" and then "SSN: ***-**-6789".
                    if (SSNEditText.Text.Length >= 7)
                    {
                        SSNEditText.Text = SSNEditText.Text.Insert(8, "-");
                        if (SSNEditText.Text.Length >= 9)
                        {
                            SSNEditText.Text = SSNEditText.Text.Insert(11, "-");
                        }
                    }
                }

                // Spaces are removed; a null phone leaves the field null.
                phoneNumberEditText.Text = existingDependent.Phone?.Replace(" ", "");
                txtEmployeeDirectoryEmail1.Text = existingDependent.Email;
                // Both address parts share one line, joined by a space.
                addressLine1EditText.Text = existingDependent.Address1 + " " + existingDependent.Address2;

                // The comma appears only when both city and state are present, giving "City, State
                // Zip"; otherwise the parts are joined by spaces.
                if (!String.IsNullOrEmpty(existingDependent.City) && !String.IsNullOrEmpty(existingDependent.State))
                {
                    addressLine2EditText.Text = existingDependent.City + ", " + existingDependent.State + " " + existingDependent.Zip;
                }
                else
                {
                    addressLine2EditText.Text = existingDependent.City + " " + existingDependent.State + " " + existingDependent.Zip;
                }
                // Empty when no relationship is set. DomesticPartner is shown as "Domestic
                // Partner" and every other value shows its enum name.
                relationshipTextView.Text = !existingDependent.Relationship.HasValue ? "" : (existingDependent.Relationship.Value == (int)DependentRelationShip.DomesticPartner ? "Domestic Partner" : ((DependentRelationShip)existingDependent.Relationship.Value).ToString());
                // ToShortDateString formats the date by the current culture.
                DOBTextView.Text = !existingDependent.DateOfBirth.HasValue ? "" : "DOB: " + existingDependent.DateOfBirth.Value.ToShortDateString();

            }
            // The delete button is hidden only in Add mode.
            if (dependentViewType == EmployeeDependentViewType.Add) {
                deleteButton.Visibility = global::Android.Views.ViewStates.Gone;
            }
            else {
                deleteButton.Visibility = global::Android.Views.ViewStates.Visible;
            }
        }

        /// <summary>
        /// Adds Social Security Formating To The Edit Text
        /// </summary>
        /// <param name="editText"></param>
        void SocialSecurityNumberFormatting(EditText editText)
        {
            // The two handlers share spaceDeleted: BeforeTextChanged records whether an edit
            // removes characters, and TextChanged adds a dash only when it did not. Typing "123"
            // becomes "123-", typing on to "123-45" becomes "123-45-", and the cursor moves to the
            // end. Setting Text inside TextChanged raises both events again, but the new lengths
            // of 4 and 7 add nothing. Deleting back to length 3 adds no dash.
            bool spaceDeleted = false;
            editText.TextChanged += (object sender, global::Android.Text.TextChangedEventArgs e) =>
            {
                if (!spaceDeleted) {
                    if (editText.Text.Length == 3 || editText.Text.Length == 6) {
                        editText.Text = editText.Text + "-";
                        editText.SetSelection(editText.Text.Length);
                    }
                }
            };
            editText.BeforeTextChanged += (object sender, global::Android.Text.TextChangedEventArgs e) =>
            {
                spaceDeleted = e.BeforeCount > e.AfterCount;
            };
        }

        #endregion
    }
}
