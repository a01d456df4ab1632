/*
 * Provides the Android screen for viewing, adding, editing and deleting one employee dependent,
 * and returns the saved record id to the screen that started it. OnCreate reads the dependent as
 * JSON, a view type and an employee id from the Intent, then Initialize finds the views, attaches
 * handlers, fills the fields from the dependent and applies the font. Saving runs
 * ValidateDependent, copies the fields into an EmployeeDependent and sends it to DependentsTasks
 * on a thread-pool thread. Deleting asks for confirmation first. The shared messageBox and
 * progressDialog fields hold whichever dialog is current, and background callbacks go back to the
 * UI thread through RunOnUiThread.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content.Res;
using Android.Telephony;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.SwagProxy;
using static ZalroTro.Presentation.Mobile.Enums;
using Java.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using EmployeeDependent = ZalroTro.Presentation.Mobile.EmployeeDependent;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Label = "DependentEditActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DependentEditActivity : Activity
    {
        private Button backButton;
        private Button deleteButton;
        private ImageButton rightButton;

        /// <summary>
        /// Null when no "ExistingDependent" extra was passed, as when adding. When it is set,
        /// Save_Invoked writes the edited values into this same object and does not build a new
        /// one.
        /// </summary>
        private EmployeeDependent existingDependent;
        private EditText firstNameEditText;
        private EditText lastNameEditText;
        private EditText SSNEditText;
        private EditText phoneNumberEditText;
        private EditText emailEditText;
        private EditText addressLine1EditText;
        private EditText addressLine2EditText;
        private EditText cityEditText;
        private EditText stateEditText;
        private EditText zipEditText;
        private EditText genderEditText;
        private EditText DOBEditText;
        private EditText middleInitialEditText;
        private EditText relationshipEditText;

        /// <summary>
        /// Rebuilt from the Gender enum names on each touch of the gender field, so it never keeps
        /// entries from an earlier touch.
        /// </summary>
        private List<string> genderList = new List<string>();
        /// <summary>
        /// Rebuilt from the DependentRelationShip names on each prompt, with "DomesticPartner"
        /// swapped for the spaced "Domestic Partner".
        /// </summary>
        private List<string> relationshipsList = new List<string>();

        private TextView headerText;

        private TextView FirstNameLabelTextView;
        private TextView LastNameLabelTextView;
        private TextView RelationshipLabelTextView;
        private TextView DateOfBirthTextView;
        private TextView GenderTextView;
        private TextView SSNTextView;
        private TextView MobilePhoneNumberLabelTextView;
        private TextView EmailLabelTextView;
        private TextView AddressLineOneLabelTextView;
        private TextView AddressLineTwoLabelTextView;
        private TextView CityLabelTextView;
        private TextView StateLabelTextView;
        private TextView ZipCodeLabelTextView;
        private TextView MiddleInitialLabelTextView;
        /// <summary>
        /// Set by Initialize: true only when the right button's Edit branch calls Initialize(true).
        /// </summary>
        private bool IsEditFromView;

        /// <summary>
        /// Every dialog on this screen is stored here. The Close lambdas read the field when they
        /// run, so they close whichever box the field holds at that moment.
        /// </summary>
        private CustomMessageBox messageBox;
        private CustomProgressDialog progressDialog;

        /// <summary>
        /// Chooses what RightButton_Click does: Save validates and saves, Edit runs
        /// Initialize(true) again.
        /// </summary>
        private RightButtonKind rightButtonKind;

        public enum RightButtonKind
        {
            Save,
            Edit
        }

        /// <summary>
        /// Passed in the Intent as an int, so View is 0, Add is 1 and Update is 2; a missing extra
        /// reads as 0, which is View.
        /// </summary>
        public enum EmployeeDependentViewType
        {
            View,
            Add,
            Update
        }

        /// <summary>
        /// All setup runs inside Helper.ActionWrapper. The JSON extra is read here and again in
        /// Initialize; both reads produce the same dependent.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.DependentEdit);
                string depJson = Intent.GetStringExtra("ExistingDependent");
                EmployeeDependentViewType viewType = EmployeeDependentViewType.View;
                viewType = (EmployeeDependentViewType)Intent.GetIntExtra("EmployeeDependentViewType", 0);
                // The employee id used only on the supervisor save path. A missing extra gives 0.
                SVSelectedEmployeeId = Intent.GetIntExtra("EmployeeID", 0);
                if (depJson != null)
                {
                    existingDependent = JsonConvert.DeserializeObject<EmployeeDependent>(depJson);
                }

                // Initialize must run before the Add check below, because SetupValues always makes
                // the delete button visible, and only the later assignment can hide it again.
                Initialize();
                if (viewType == EmployeeDependentViewType.Add)
                {
                    deleteButton.Visibility = ViewStates.Gone;
                }
            });
        }
        /// <summary>
        /// Clears focus and hides the keyboard before Finish, so the soft keyboard does not stay
        /// open over the screen underneath.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                ClearFocus();
                HideKeyboard();
                Finish();
            }, 350);
        }
        /// <summary>
        /// Clears focus from the ten free-text fields. The relationship, date of birth, gender and
        /// middle initial fields are not included.
        /// </summary>
        private void ClearFocus()
        {
            firstNameEditText.ClearFocus();
            lastNameEditText.ClearFocus();
            SSNEditText.ClearFocus();
            phoneNumberEditText.ClearFocus();
            emailEditText.ClearFocus();
            addressLine1EditText.ClearFocus();
            addressLine2EditText.ClearFocus();
            cityEditText.ClearFocus();
            stateEditText.ClearFocus();
            zipEditText.ClearFocus();
        }

        /// <summary>
        /// Filled in OnCreate from the "EmployeeID" extra and passed to
        /// DependentsTasks.UpdateDependent when the user is a supervisor.
        /// </summary>
        int SVSelectedEmployeeId;

        /// <summary>
        /// Does nothing when existingDependent is null. Otherwise it shows a Yes/No box with the
        /// dependent's name in bold, and only "Yes" closes the box and starts DeleteProcess.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (existingDependent != null)
                {
                    {
                        messageBox = new CustomMessageBox(this, "Delete Dependent", "Would you like to delete <b>" + existingDependent.FirstName + " " + existingDependent.LastName + "</b> as a dependent?", CustomMessageBox.MessageType.Question, true, true, false, "No", "Yes", false, () => { messageBox.Close(); }, () =>
                        {
                            messageBox.Close();
                            DeleteProcess(existingDependent);
                        }, null);
                        messageBox.Show();
                    }
                }
            }, 350);
        }

        /// <summary>
        /// Creates the progress dialog on the UI thread, then calls DependentsTasks.Delete with the
        /// dependent's EmployeeDependedID on a thread-pool thread. Both callbacks dismiss the
        /// dialog. Only the success callback goes on to PostDeleteDependent.
        /// </summary>
        private void DeleteProcess(EmployeeDependent dep)
        {
            RunOnUiThread(() =>
            {
                progressDialog = new CustomProgressDialog(this, "Deleting Dependent In Progress...");
            });

            ThreadPool.QueueUserWorkItem(async _ =>
            {
                int ID = dep.EmployeeDependedID;
                await DependentsTasks.Delete(ID, () =>
                {
                    RunOnUiThread(() => { UITools.SafelyDismissDialog(this, progressDialog); });
                    PostDeleteDependent();
                }, () =>
                {
                    RunOnUiThread(() => { UITools.SafelyDismissDialog(this, progressDialog); });
                });
            });

        }
        /// <summary>
        /// Before API 11 a null raw input type keeps the soft keyboard from opening while the field
        /// can still take focus by touch. From API 11 on, the field uses normal text input and its
        /// text can be selected.
        /// </summary>
        private void DisableSoftInput(EditText editText)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Honeycomb)
            { // API 11 is HONEYCOMB
                editText.SetRawInputType(InputTypes.Null);
                editText.FocusableInTouchMode = true;
            }
            else
            {
                editText.SetRawInputType(InputTypes.ClassText | InputTypes.TextVariationNormal);
                editText.SetTextIsSelectable(true);
            }
        }

        /// <summary>
        /// Reacts only to the Down action, so a single touch opens one date picker; Up and Move
        /// events fall through the switch.
        /// </summary>
        private void DOBTextView_Touch(object sender, View.TouchEventArgs e)
        {
            Console.WriteLine("RelationshipTextView_Touch");
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    ShowDate(DOBEditText);
                    break;
            }
        }
        /// <summary>
        /// Gives each free-text field select-all-on-focus. A click on a field that is not yet
        /// focused clears its focus, requests it again and selects all, so the old value is
        /// replaced by whatever is typed next.
        /// </summary>
        private void EditTextSelectAllFunctionality()
        {

            firstNameEditText.SetSelectAllOnFocus(true);
            firstNameEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!firstNameEditText.IsFocused)
                    {
                        firstNameEditText.ClearFocus();
                        firstNameEditText.RequestFocus();
                        firstNameEditText.SelectAll();
                    }
                }, 350);
            };

            lastNameEditText.SetSelectAllOnFocus(true);
            lastNameEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!lastNameEditText.IsFocused)
                    {
                        lastNameEditText.ClearFocus();
                        lastNameEditText.RequestFocus();
                        lastNameEditText.SelectAll();
                    }
                }, 350);
            };

            SSNEditText.SetSelectAllOnFocus(true);
            SSNEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!SSNEditText.IsFocused)
                    {
                        SSNEditText.ClearFocus();
                        SSNEditText.RequestFocus();
                        SSNEditText.SelectAll();
                    }
                }, 350);
            };

            phoneNumberEditText.SetSelectAllOnFocus(true);
            phoneNumberEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!phoneNumberEditText.IsFocused)
                    {
                        phoneNumberEditText.ClearFocus();
                        phoneNumberEditText.RequestFocus();
                        phoneNumberEditText.SelectAll();
                    }
                }, 350);
            };

            emailEditText.SetSelectAllOnFocus(true);
            emailEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!emailEditText.IsFocused)
                    {
                        emailEditText.ClearFocus();
                        emailEditText.RequestFocus();
                        emailEditText.SelectAll();
                    }
                }, 350);
            };

            addressLine1EditText.SetSelectAllOnFocus(true);
            addressLine1EditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!addressLine1EditText.IsFocused)
                    {
                        addressLine1EditText.ClearFocus();
                        addressLine1EditText.RequestFocus();
                        addressLine1EditText.SelectAll();
                    }
                }, 350);
            };

            addressLine2EditText.SetSelectAllOnFocus(true);
            addressLine2EditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!addressLine2EditText.IsFocused)
                    {
                        addressLine2EditText.ClearFocus();
                        addressLine2EditText.RequestFocus();
                        addressLine2EditText.SelectAll();
                    }
                }, 350);
            };

            cityEditText.SetSelectAllOnFocus(true);
            cityEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!cityEditText.IsFocused)
                    {
                        cityEditText.ClearFocus();
                        cityEditText.RequestFocus();
                        cityEditText.SelectAll();
                    }
                }, 350);
            };

            stateEditText.SetSelectAllOnFocus(true);
            stateEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!stateEditText.IsFocused)
                    {
                        stateEditText.ClearFocus();
                        stateEditText.RequestFocus();
                        stateEditText.SelectAll();
                    }
                }, 350);
            };
            // The state field forces capitals and allows at most two characters, so typing "tx"
            // gives "TX".
            stateEditText.SetFilters(new IInputFilter[] { new InputFilterAllCaps(), new InputFilterLengthFilter(2) });


            zipEditText.SetSelectAllOnFocus(true);
            zipEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!zipEditText.IsFocused)
                    {
                        zipEditText.ClearFocus();
                        zipEditText.RequestFocus();
                        zipEditText.SelectAll();
                    }
                }, 350);
            };
        }

        /// <summary>
        /// Focuses the first name field and forces the soft keyboard open. Both steps run on the UI
        /// thread, so this can be called from any thread.
        /// </summary>
        private void FocusAndOpenKeyboard()
        {
            RunOnUiThread(() =>
            {
                firstNameEditText.RequestFocus();
                InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
            });
        }

        /// <summary>
        /// Adds a dash when the text reaches 3 or 6 characters, unless the last edit was a
        /// deletion. For example, ("123", false) gives "123-", ("123", true) gives "123", and any
        /// other length comes back unchanged.
        /// </summary>
        private string FormatText(bool spaceDeleted, string text)
        {
            if (text.Length == 3 || text.Length == 6)
            {
                StringBuilder stringText = new StringBuilder();
                if (!spaceDeleted)
                {
                    stringText.Append(text + "-");
                }
                else
                {
                    stringText.Append(text);
                }
                return stringText.ToString();
            }
            else
            {
                StringBuilder stringText = new StringBuilder();
                stringText.Append(text);
                return stringText.ToString();
            }
        }

        /// <summary>
        /// On Down, fills genderList from the Gender enum names and opens a CustomDialog titled
        /// "Select Gender" with genderEditText as its target. The dialog's close lambda refers to
        /// the dialog variable, which is assigned before the lambda can run.
        /// </summary>
        private void GenderTextView_Touch(object sender, View.TouchEventArgs e)
        {
            Console.WriteLine("RelationshipTextView_Touch");
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    genderList = Enum.GetNames(typeof(Gender)).ToList();
                    CustomDialog dialog = null;
                    dialog = new CustomDialog(this, () => { dialog.Close(); }, genderList.ToArray(), genderEditText, null, null, null, "Select Gender");

                    dialog.Show();
                    break;
            }
        }

        /// <summary>
        /// Uses the window token of the focused view. When nothing has focus, CurrentFocus is null
        /// and no hide request is made.
        /// </summary>
        private void HideKeyboard()
        {
            View view = this.CurrentFocus;
            if (view != null)
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(view.WindowToken, 0);
            }
        }

        /// <summary>
        /// Runs the setup in a fixed order: views are found first, because the actions, values and
        /// fonts all use the fields that SetupLayout assigns. A non-blank "ExistingDependent" extra
        /// replaces existingDependent on every call.
        /// </summary>
        private void Initialize(bool editFromView = false)
        {
            IsEditFromView = editFromView;
            if (!string.IsNullOrWhiteSpace(this.Intent.GetStringExtra("ExistingDependent")))
            {
                existingDependent = JsonConvert.DeserializeObject<EmployeeDependent>(Intent.GetStringExtra("ExistingDependent"));
            }
            SetupLayout();
            SetupActions();
            SetupValues();
            SetupFont();
        }

        /// <summary>
        /// Applies the Cera typeface in normal style to the header, buttons, inputs and labels.
        /// ZalroTroFonts.Cera() is called once for each view.
        /// </summary>
        private void SetupFont()
        {
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            headerText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            relationshipEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            DOBEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            genderEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            firstNameEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lastNameEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            SSNEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            phoneNumberEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emailEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            addressLine1EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            addressLine2EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cityEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            stateEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            zipEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            deleteButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            FirstNameLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            LastNameLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            RelationshipLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            DateOfBirthTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            GenderTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            SSNTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            MobilePhoneNumberLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmailLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            AddressLineOneLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            AddressLineTwoLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            CityLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            StateLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            ZipCodeLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            middleInitialEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            MiddleInitialLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);


        }
        /// <summary>
        /// Formats the field as a US number in place after each edit that inserted characters.
        /// Deletions, where the inserted count is 0, are left alone so the user can remove
        /// formatting characters.
        /// </summary>
        private void PhoneNumberFormatting(EditText phoneNumberEditText)
        {
            // Guard against re-entry: FormatNumber edits the Editable, which raises
            // AfterTextChanged again, and the flag makes that nested call do nothing.
            bool mFormatting = false;
            int mAfter = 0;
            phoneNumberEditText.BeforeTextChanged += (sender, e) => {
                mAfter = e.AfterCount;
            };
            phoneNumberEditText.AfterTextChanged += (sender, e) => {
                if (!mFormatting)
                {
                    mFormatting = true;
                    if (mAfter != 0)
                    {
                        PhoneNumberUtils.FormatNumber(e.Editable, PhoneNumberUtils.GetFormatTypeForLocale(Java.Util.Locale.Us));
                    }
                    mFormatting = false;
                }
            };
        }
        /// <summary>
        /// Shows a success box whose OK sets the result code 0 and finishes the activity. It runs
        /// on the UI thread because the delete callback arrives from a background thread.
        /// </summary>
        private void PostDeleteDependent()
        {
            RunOnUiThread(() =>
            {
                messageBox = new CustomMessageBox(this, "Success", "Dependent successfully deleted.", CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false, () => { messageBox.Close(); }, () =>
                {
                    messageBox.Close();
                    SetResult(0);
                    Finish();
                }, null);
                messageBox.Show();
            });
        }

        /// <summary>
        /// Opens the relationship prompt only on the Down action, so one touch shows one dialog.
        /// </summary>
        private void RelationshipTextView_Touch(object sender, View.TouchEventArgs e)
        {
            Console.WriteLine("RelationshipTextView_Touch");
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    ShowRelationshipPrompt();
                    break;
            }
        }

        /// <summary>
        /// In Save mode, clears focus and hides the keyboard before validating and saving.
        /// Otherwise it calls Initialize(true), which repeats the whole setup with IsEditFromView
        /// set.
        /// </summary>
        private void RightButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
              {
                  if (rightButtonKind == RightButtonKind.Save)
                  {
                      ClearFocus();
                      HideKeyboard();
                      Save_Invoked();
                  }
                  else
                  {
                      Initialize(true);
                  }
              }, 350);
        }

        /// <summary>
        /// ValidateDependent shows its own message box on failure, so the empty branch only stops
        /// the save.
        /// </summary>
        private void Save_Invoked()
        {
            if (!ValidateDependent())
            {
            }
            else
            {
                EmployeeDependent employeeDependent = new EmployeeDependent();
                if (existingDependent != null)
                {
                    // The existing object is reused, so fields not set below, such as its id, stay
                    // as they were and are sent back with the update.
                    employeeDependent = existingDependent;
                }

                employeeDependent.Address1 = addressLine1EditText.Text;
                employeeDependent.Address2 = addressLine2EditText.Text;
                employeeDependent.City = cityEditText.Text;
                // "Select" is the placeholder text that SetupValues shows for a missing date, so
                // it saves as null. Any other text goes through DateTime.Parse in the current
                // culture, the same culture ToShortDateString used to write it.
                if (!string.IsNullOrWhiteSpace(DOBEditText.Text) && DOBEditText.Text != "Select")
                {
                    employeeDependent.DateOfBirth = DateTime.Parse(DOBEditText.Text);
                }
                else
                {
                    employeeDependent.DateOfBirth = null;
                }
                employeeDependent.Email = emailEditText.Text;
                employeeDependent.EmployeeID = GlobalContext.PresentationManager.SelectedEmployeeID;
                employeeDependent.FirstName = firstNameEditText.Text;
                // An empty field is stored as a space. Otherwise Convert.ToChar needs exactly one
                // character and throws on longer text.
                employeeDependent.MiddleInitial = string.IsNullOrEmpty(middleInitialEditText.Text) ? ' ' : Convert.ToChar(middleInitialEditText.Text);
                employeeDependent.LastName = lastNameEditText.Text;
                employeeDependent.ModifiedOn = DateTime.UtcNow;
                employeeDependent.Phone = phoneNumberEditText.Text;
                // Spaces are removed before parsing, so "Domestic Partner" parses as
                // DomesticPartner. If TryParse fails, relationship keeps its default value 0 and
                // that is stored. For "Select" the Relationship property is not touched.
                if (!string.IsNullOrWhiteSpace(relationshipEditText.Text) && relationshipEditText.Text != "Select")
                {
                    DependentRelationShip relationship;
                    Enum.TryParse(relationshipEditText.Text.Replace(" ", ""), out relationship);
                    employeeDependent.Relationship = (int)relationship;
                }

                // The dashes added for display are removed, so "123-45-6789" is stored as
                // "123456789".
                employeeDependent.SSN = SSNEditText.Text.Replace("-", "");
                employeeDependent.State = stateEditText.Text;
                employeeDependent.Zip = zipEditText.Text;
                // Parses the same way as the relationship. "Male" or "Female" becomes the matching
                // Gender value, and "Select" or blank leaves Gender unchanged.
                if (!string.IsNullOrWhiteSpace(genderEditText.Text) && genderEditText.Text != "Select")
                {
                    Gender gender;
                    Enum.TryParse(genderEditText.Text.Replace(" ", ""), out gender);
                    employeeDependent.Gender = (int)gender;
                }
                SaveProcess(employeeDependent);
            }
        }

        /// <summary>
        /// Work runs on a thread-pool thread inside Helper.ActionWrapper. The progress dialog is
        /// created and shown through RunOnUiThread, because views can be touched only on the UI
        /// thread.
        /// </summary>
        private void SaveProcess(EmployeeDependent dep)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Helper.ActionWrapper(this, async () =>
                {
                    RunOnUiThread(() => {
                        progressDialog = new CustomProgressDialog(this, "Saving Dependent In Progress...");
                        progressDialog.Show();
                    });

                    // Non-supervisors call DependentsTasks.Update with the dependent alone.
                    // Supervisors call UpdateDependent and also pass SVSelectedEmployeeId from the
                    // Intent. Both paths share the same success and failure handlers.
                    if (!GlobalContext.IsSupervisor) { 
                    await DependentsTasks.Update(dep, () => {
                        SucceedMethod();
                    }, () =>
                    {
                        FailMethod(dep);
                    });
                    }
                    else
                    {
                        await DependentsTasks.UpdateDependent(dep, SVSelectedEmployeeId, () => {
                            SucceedMethod();
                        }, () =>
                        {
                            FailMethod(dep);
                        });
                    }
                });
            });
        }

        /// <summary>
        /// Dismisses the progress dialog and returns Result.Ok with the static
        /// DependentsTasks.dependentRecordId in the "DependentRecordId" extra, so the caller can
        /// find the saved record.
        /// </summary>
        private void SucceedMethod()
        {
            RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(this, progressDialog);
                int DependentRecordId = DependentsTasks.dependentRecordId;
                Intent intent = new Intent();
                intent.PutExtra("DependentRecordId", DependentRecordId);
                SetResult(Result.Ok, intent);
                Finish();
            });
        }
        /// <summary>
        /// Shows an error box whose OK calls SaveProcess again with the same dependent object, so a
        /// retry sends the values already read from the form.
        /// </summary>
        private void FailMethod(EmployeeDependent dep) {
            RunOnUiThread(delegate ()
            {
                UITools.SafelyDismissDialog(this, progressDialog);
                messageBox = new CustomMessageBox(this, "Error", "Unfortunately the dependent did not successfully save. Would you like to try again?", CustomMessageBox.MessageType.Error, true, true, false, "Cancel", "OK", false, () => { messageBox.Close(); }, () =>
                {
                    messageBox.Close();
                    SaveProcess(dep);
                }, null);
                messageBox.Show();
            });
        }

        /// <summary>
        /// The three button handlers are removed before being added, so calling Initialize again
        /// still leaves exactly one subscription for each button.
        /// </summary>
        private void SetupActions()
        {
            backButton.Click -= BackButton_Click;
            backButton.Click += BackButton_Click;
            rightButton.Click -= RightButton_Click;
            rightButton.Click += RightButton_Click;
            deleteButton.Click -= DeleteButton_Click;
            deleteButton.Click += DeleteButton_Click;
            relationshipEditText.Touch += RelationshipTextView_Touch;
            DOBEditText.Touch += DOBTextView_Touch;
            genderEditText.Touch += GenderTextView_Touch;

            // Same in-place US phone formatting as PhoneNumberFormatting, applied directly to
            // phoneNumberEditText. mAfter records how many characters the edit inserted, and
            // mFormatting stops the re-entry caused by FormatNumber's own edit.
            bool mFormatting = false;
            int mAfter = 0;
            phoneNumberEditText.TextChanged += (sender, e) => {

            };
            phoneNumberEditText.BeforeTextChanged += (sender, e) => {
                mAfter = e.AfterCount;
            };
            phoneNumberEditText.AfterTextChanged += (sender, e) => {
                if (!mFormatting)
                {
                    mFormatting = true;
                    if (mAfter != 0)
                    {
                        PhoneNumberUtils.FormatNumber(e.Editable, PhoneNumberUtils.GetFormatTypeForLocale(Java.Util.Locale.Us));
                    }
                    mFormatting = false;
                }
            };
        }

        /// <summary>
        /// Binds every field to its view in the DependentEdit layout. SetContentView must already
        /// have run, or FindViewById finds nothing.
        /// </summary>
        private void SetupLayout()
        {
            backButton = FindViewById<Button>(Resource.Id.backButton);
            rightButton = FindViewById<ImageButton>(Resource.Id.rightButton);
            headerText = FindViewById<TextView>(Resource.Id.headerText);

            relationshipEditText = FindViewById<EditText>(Resource.Id.relationshipEditText);
            DOBEditText = FindViewById<EditText>(Resource.Id.DOBEditText);
            genderEditText = FindViewById<EditText>(Resource.Id.genderEditText);
            firstNameEditText = FindViewById<EditText>(Resource.Id.firstNameEditText);
            middleInitialEditText = FindViewById<EditText>(Resource.Id.middleInitialEditText);
            lastNameEditText = FindViewById<EditText>(Resource.Id.lastNameEditText);
            SSNEditText = FindViewById<EditText>(Resource.Id.SSNEditText);
            phoneNumberEditText = FindViewById<EditText>(Resource.Id.phoneNumberEditText);
            MiddleInitialLabelTextView = FindViewById<TextView>(Resource.Id.MiddleInitialLabelTextView);
            emailEditText = FindViewById<EditText>(Resource.Id.emailEditText);
            addressLine1EditText = FindViewById<EditText>(Resource.Id.addressLine1EditText);
            addressLine2EditText = FindViewById<EditText>(Resource.Id.addressLine2EditText);
            cityEditText = FindViewById<EditText>(Resource.Id.cityEditText);
            stateEditText = FindViewById<EditText>(Resource.Id.stateEditText);
            zipEditText = FindViewById<EditText>(Resource.Id.zipEditText);
            deleteButton = FindViewById<Button>(Resource.Id.deleteButton);

            FirstNameLabelTextView = FindViewById<TextView>(Resource.Id.FirstNameLabelTextView);
            LastNameLabelTextView = FindViewById<TextView>(Resource.Id.LastNameLabelTextView);
            RelationshipLabelTextView = FindViewById<TextView>(Resource.Id.RelationshipLabelTextView);
            DateOfBirthTextView = FindViewById<TextView>(Resource.Id.DateOfBirthTextView);
            GenderTextView = FindViewById<TextView>(Resource.Id.GenderTextView);
            SSNTextView = FindViewById<TextView>(Resource.Id.SSNTextView);
            MobilePhoneNumberLabelTextView = FindViewById<TextView>(Resource.Id.MobilePhoneNumberLabelTextView);
            EmailLabelTextView = FindViewById<TextView>(Resource.Id.EmailLabelTextView);
            AddressLineOneLabelTextView = FindViewById<TextView>(Resource.Id.AddressLineOneLabelTextView);
            AddressLineTwoLabelTextView = FindViewById<TextView>(Resource.Id.AddressLineTwoLabelTextView);
            CityLabelTextView = FindViewById<TextView>(Resource.Id.CityLabelTextView);
            StateLabelTextView = FindViewById<TextView>(Resource.Id.StateLabelTextView);
            ZipCodeLabelTextView = FindViewById<TextView>(Resource.Id.ZipCodeLabelTextView);

            global::Android.Graphics.Drawables.Drawable dropdownImage = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.dropdown, null);
            // SetCompoundDrawables draws only within the bounds set on the drawable, so the
            // dropdown arrow is shown 40 px narrower and 25 px shorter than its natural size. The
            // same drawable instance is shared by all three picker fields.
            dropdownImage.SetBounds(0, 0, dropdownImage.IntrinsicWidth - 40, dropdownImage.IntrinsicHeight - 25);
            relationshipEditText.SetCompoundDrawables(null, null, dropdownImage, null);

            DOBEditText.SetCompoundDrawables(null, null, dropdownImage, null);
            genderEditText.SetCompoundDrawables(null, null, dropdownImage, null);
        }

        /// <summary>
        /// Fills the form only when a dependent exists. The delete button is made visible in every
        /// case, and OnCreate hides it afterwards for Add.
        /// </summary>
        private void SetupValues()
        {
            headerText.Text = "Dependent";
            if (existingDependent != null)
            {
                firstNameEditText.Text = existingDependent.FirstName;
                lastNameEditText.Text = existingDependent.LastName;
                middleInitialEditText.Text = existingDependent.MiddleInitial.ToString();
                if (!string.IsNullOrWhiteSpace(existingDependent.SSN))
                {

                    // Nine stored digits get dashes inserted at index 3 and then 6, so "123456789"
                    // becomes "123-456789" and then "123-45-6789".
                    SSNEditText.Text = existingDependent.SSN;
                    if (SSNEditText.Text.Length >= 3)
                    {
                        SSNEditText.Text = SSNEditText.Text.Insert(3, "-");
                        if (SSNEditText.Text.Length >= 6)
                        {
                            SSNEditText.Text = SSNEditText.Text.Insert(6, "-");
                        }
                    }
                }
                // Spaces are removed from the stored phone. Setting Text here also passes through
                // the phone formatting handlers that SetupActions attached.
                phoneNumberEditText.Text = existingDependent.Phone?.Replace(" ", "");
                emailEditText.Text = existingDependent.Email;
                addressLine1EditText.Text = existingDependent.Address1;
                addressLine2EditText.Text = existingDependent.Address2;
                cityEditText.Text = existingDependent.City;
                stateEditText.Text = existingDependent.State;
                zipEditText.Text = existingDependent.Zip;
                // Relationship value 2 is shown as "Domestic Partner" to match the spaced entry in
                // the prompt list. Other values show their enum name, and a missing value shows
                // the "Select" placeholder.
                relationshipEditText.Text = existingDependent.Relationship.HasValue ? existingDependent.Relationship.Value == 2 ? "Domestic Partner" : ((DependentRelationShip)existingDependent.Relationship.Value).ToString() : "Select";
                if (existingDependent.Gender.HasValue)
                {
                    // Gender 0 shows "Male" and any other value shows "Female". A missing gender
                    // leaves the field's text as it is.
                    if (existingDependent.Gender.Value == 0)
                    {
                        genderEditText.Text = "Male";
                    }
                    else
                    {
                        genderEditText.Text = "Female";
                    }
                }
                DOBEditText.Text = existingDependent.DateOfBirth.HasValue ? existingDependent.DateOfBirth.Value.ToShortDateString() : "Select";
            }
            deleteButton.Visibility = ViewStates.Visible;
            // Attached after the values are filled in, so the formatted SSN set above does not
            // pass through the dash handler.
            SocialSecurityNumberFormatting(SSNEditText);
        }

        /// <summary>
        /// Opens a date picker dialog starting on the field's date, or on today when the field is
        /// empty or shows "Select". Done writes the picked date back as a short date string.
        /// </summary>
        private void ShowDate(EditText textView)
        {
            DateTime dateToUseOnLoad = DateTime.Now;
            if (!string.IsNullOrEmpty(textView.Text) && textView.Text != "Select")
            {
                // If parsing fails, TryParse sets its out value to DateTime.MinValue, which
                // replaces the default of today.
                DateTime.TryParse(textView.Text, out dateToUseOnLoad);
            }

            Dialog dialog = new Dialog(this, Resource.Style.ThemeDialog);
            View scheduleDateView = LayoutInflater.Inflate(Resource.Layout.SchedulingDatePicker, null);
            ViewSwitcher viewSwitcher = (ViewSwitcher)scheduleDateView.FindViewById(Resource.Id.DateSelectViewSwitcher);
            View schedulingView = LayoutInflater.Inflate(Resource.Layout.SchedulingDatePickerPopup, null);
            DatePicker datePicker = (DatePicker)schedulingView.FindViewById(Resource.Id.datePicker);
            // DatePicker months run from 0 to 11, so the .NET month 1 to 12 is reduced by one here
            // and increased by one when read back on Done.
            datePicker.UpdateDate(dateToUseOnLoad.Year, dateToUseOnLoad.Month - 1, dateToUseOnLoad.Day);
            Button checkmarkButton = scheduleDateView.FindViewById<Button>(Resource.Id.checkmarkButton);
            Button backButton = scheduleDateView.FindViewById<Button>(Resource.Id.backButton);
            // The layout's own checkmark and back buttons are hidden; this dialog uses only the
            // Done and Cancel buttons.
            checkmarkButton.Visibility = ViewStates.Invisible;
            backButton.Visibility = ViewStates.Invisible;

            Button dateSelectCancelButton = scheduleDateView.FindViewById<Button>(Resource.Id.dateSelectCancelButton);
            Button dateSelectDoneButton = scheduleDateView.FindViewById<Button>(Resource.Id.dateSelectDoneButton);
            dateSelectDoneButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            dateSelectCancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            dateSelectDoneButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    textView.Text = new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth).ToShortDateString();
                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);
            };
            dateSelectCancelButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    UITools.SafelyDismissDialog(this, dialog);
                }, 350);
            };
            // The picker view is inserted as child 0 of the ViewSwitcher before the dialog is
            // given its content.
            viewSwitcher.AddView(schedulingView, 0);
            dialog.RequestWindowFeature(1);
            dialog.SetContentView(scheduleDateView);
            dialog.Window.DecorView.Top = 100;
            dialog.Show();
        }

        /// <summary>
        /// Builds the prompt from the DependentRelationShip enum names, moving "DomesticPartner" to
        /// the end as "Domestic Partner". Save_Invoked removes the space again before parsing.
        /// </summary>
        private void ShowRelationshipPrompt()
        {
            relationshipsList = Enum.GetNames(typeof(DependentRelationShip)).ToList();
            relationshipsList.Remove("DomesticPartner");
            relationshipsList.Add("Domestic Partner");
            CustomDialog dialog = null;
            dialog = new CustomDialog(this, () => { dialog.Close(); }, relationshipsList.ToArray(), relationshipEditText);

            dialog.Show();
        }

        /// <summary>
        /// Adds dashes while the SSN is typed. BeforeTextChanged records whether the edit removed
        /// characters, and TextChanged appends a dash when the length reaches 3 or 6, but only if
        /// the edit was not a deletion.
        /// </summary>
        private void SocialSecurityNumberFormatting(EditText editText)
        {
            bool spaceDeleted = false;
            editText.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                if (!spaceDeleted)
                {
                    if (editText.Text.Length == 3 || editText.Text.Length == 6)
                    {
                        // Setting Text raises TextChanged again, but the length is then 4 or 7, so
                        // no second dash is added. Typing "123" gives "123-", and later "123-45"
                        // gives "123-45-". The caret is then moved to the end.
                        editText.Text += "-";
                        editText.SetSelection(editText.Text.Length);
                    }
                }
            };
            editText.BeforeTextChanged += (object sender, TextChangedEventArgs e) =>
            {
                spaceDeleted = (e.BeforeCount > e.AfterCount);
            };
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, which shows one error box and returns
        /// false. First and last name are required. SSN, phone and email are checked only when they
        /// are not blank.
        /// </summary>
        private bool ValidateDependent()
        {
            if (string.IsNullOrWhiteSpace(firstNameEditText.Text))
            {
                messageBox = new CustomMessageBox(this, "Dependent Error", "No first name entered for dependent. Full name required for dependent.", CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () => { messageBox.Close(); }, () => { messageBox.Close(); }, null);
                messageBox.Show();
                return false;
            }
            else if (string.IsNullOrWhiteSpace(lastNameEditText.Text))
            {
                messageBox = new CustomMessageBox(this, "Dependent Error", "No last name entered for dependent. Full name required for dependent.", CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () => { messageBox.Close(); }, () => { messageBox.Close(); }, null);
                messageBox.Show();
                return false;
            }
            else if (!string.IsNullOrWhiteSpace(SSNEditText.Text) && SSNEditText.Text.Replace("-", "").Length < 9)
            {
                messageBox = new CustomMessageBox(this, "Dependent Error", "9 digits are required for SSN.", CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () => { messageBox.Close(); }, () => { messageBox.Close(); }, null);
                messageBox.Show();
                return false;
            }
            else if (!string.IsNullOrWhiteSpace(phoneNumberEditText.Text) && !Regex.IsMatch(phoneNumberEditText.Text, @"\(?\d{3}\)?-? *\d{3}-? *-?\d{4}"))
            {
                messageBox = new CustomMessageBox(this, "Dependent Error", "Invalid phone number entered. Please review, make appropriate changes, and try again.", CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () => { messageBox.Close(); }, () => { messageBox.Close(); }, null);
                messageBox.Show();
                return false;
            }
            else if (!string.IsNullOrWhiteSpace(emailEditText.Text) && !Regex.IsMatch(emailEditText.Text, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$"))
            {
                messageBox = new CustomMessageBox(this, "Dependent Error", "Invalid email adress entered. Please review, make appropriate changes, and try again.", CustomMessageBox.MessageType.Error, false, true, false, "", "OK", false, () => { messageBox.Close(); }, () => { messageBox.Close(); }, null);
                messageBox.Show();
                return false;
            }
            else return true;
        }

    }
}
