/*
 * Shows one emergency contact read-only, in a portrait screen whose mode, contact JSON, employee
 * id and relationship list all come from the launching intent. Initialize picks the mode and loads
 * the contact, preferring a record returned by the edit screen over the intent copy. It then binds
 * the views, attaches click handlers, fills the values and applies fonts, in that order. Edit
 * opens the edit screen for a result, and OnActivityResult converts the returned record and reruns
 * Initialize. Delete asks for confirmation, runs a background delete, removes the local record and
 * shows a success box whose OK closes the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views.InputMethods;
using ZalroTro.Mobile.Shared.DataAccess;

namespace ZalroTro.Mobile.Android
{
    using global::Android.App;
    using global::Android.Views;
    using global::Android.Widget;
    using Newtonsoft.Json;
    using AuditApp.Android.UI.Activities.PhotoViewer;
    using ZalroTro.Mobile.Android.BackgroundTasks;
    using ZalroTro.Mobile.Android.Classes;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Shared;
    using ZalroTro.Mobile.Android.UI.Activities;
    using Mobile.Shared.Models;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using SQLite;

    [Activity(Label = "EmergencyContactDetailActivity", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class EmergencyContactDetailActivity : Activity
    {
        /// <summary>
        /// Read from the intent as an int and cast back, so the implicit values View=0, Add=1 and
        /// Update=2 must stay in this order for callers' integers to keep their meaning.
        /// </summary>
        public enum EmergencyContactViewType
        {
            View,
            Add,
            Update
        }

        /// <summary>
        /// Chosen in Initialize: Edit in View mode, Save in Add and Update modes.
        /// </summary>
        public enum RightButtonKind
        {
            Save,
            Edit
        }

        private Button backButton;

        private Button deleteButton;

        private ImageButton editButton;

        private TextView emergencyContactDetailHeaderText;

        private TextView employeeName;

        private TextView relationshipTextView;

        private TextView homePhoneTv;

        private TextView employeeDirectoryHomePhone;

        /// <summary>
        /// Decides whether SetupValues fills the views; Add mode leaves the layout as inflated.
        /// </summary>
        private EmergencyContactViewType emergencyContactViewType;

        /// <summary>
        /// The contact on screen; stays null in Add mode or when the intent has no contact JSON,
        /// and Edit, Delete and SetupValues all read it.
        /// </summary>
        private EmployeeContactModel existingEmergencyContact;

        private TextView mobilePhoneNumberEditText;

        private TextView workPhoneNumberTextView;

        private TextView emailEditText;

        private TextView addressLine1EditText;

        private TextView addressLine2EditText;

        private TextView noteEditText;

        private TextView workPhoneTv;

        private TextView mobilePhoneTv;

        private TextView extTv;

        private TextView employeeDirectoryExt;

        private RightButtonKind rightButtonKind;

        private CustomMessageBox messageBox;

        /// <summary>
        /// Keeps the flag Initialize last received; true means the screen was switched to Update
        /// mode from View mode.
        /// </summary>
        private bool IsEditFromView;

        /// <summary>
        /// Set only by OnActivityResult and kept for the life of the activity, so every later
        /// Initialize shows it instead of the intent's original contact.
        /// </summary>
        private EmployeeContactModel updatedEmergencyContactData;
        /// <summary>
        /// Relationship id to label, filled by GetRelationshipsForNewContact from whichever local
        /// table has data.
        /// </summary>
        private Dictionary<int, string> relationshipsDictionary = new Dictionary<int, string>();
        //For supervisor live hub
        private int SVSelectedEmployee;

        List<LookupEntity> employeeRelationshipList;

        /// <summary>
        /// Request and result codes are ignored: any non-null data reloads the screen from the
        /// "UpdatedEmergencyContactRecord" extra.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (data != null)
            {
                var updatedEmergencyContact = data.GetStringExtra("UpdatedEmergencyContactRecord");

                //For Employees
                if (!GlobalContext.IsSupervisor)
                {
                    // Employees get the payload parsed by EmployeeContact.GetInstance and
                    // converted by DataContext.
                    var emergencyContact = Presentation.Mobile.EmployeeContact.GetInstance(updatedEmergencyContact);
                    updatedEmergencyContactData = DataContext.ContactToModel(emergencyContact);
                }
                //For Supervisor
                else
                {
                    // Supervisors get the payload as plain JSON, converted by the background
                    // task's own ContactToModel.
                    var emergencyContact = JsonConvert.DeserializeObject<EmployeeContact>(updatedEmergencyContact);
                    updatedEmergencyContactData = EmergencyContactsTask.ContactToModel(emergencyContact);
                }

                // Initialize runs with editFromView false, so the mode is re-read from the intent
                // and the updated record replaces the shown contact.
                this.RunOnUiThread(() =>
                {
                    this.Initialize();
                });
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EmergencyContactDetailView);
                // Read once here; Initialize reads the mode and contact extras itself on every
                // call.
                SVSelectedEmployee = this.Intent.GetIntExtra("EmployeeID", 0);

                employeeRelationshipList = JsonConvert.DeserializeObject<List<LookupEntity>>(this.Intent.GetStringExtra("EmployeeRelationshipsList"));

                this.Initialize();
            });
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize(bool editFromView = false)
        {
            // Runs on create and again after each edit result, so each step must be repeatable.
            // With editFromView true the mode is forced to Update and no contact is loaded.
            // Otherwise the mode comes from the intent, defaulting to View, and a contact is
            // loaded unless the mode is Add and the contact extra is blank. If that extra is
            // blank, existingEmergencyContact keeps whatever value it already had.
            Helper.ActionWrapper(this, () =>
            {
                this.IsEditFromView = editFromView;

                if (editFromView)
                {
                    this.emergencyContactViewType = EmergencyContactViewType.Update;
                }
                else
                {
                    this.emergencyContactViewType = (EmergencyContactViewType)Intent.GetIntExtra("EmergencyContactViewType", (int)EmergencyContactViewType.View);

                    if (this.emergencyContactViewType != EmergencyContactViewType.Add)
                    {
                        if (!string.IsNullOrWhiteSpace(this.Intent.GetStringExtra("EmergencyContact")))
                        {
                            if (this.updatedEmergencyContactData != null)
                            {
                                this.existingEmergencyContact = this.updatedEmergencyContactData; 
                            }
                            else
                            {
                                this.existingEmergencyContact = JsonConvert.DeserializeObject<EmployeeContactModel>(Intent.GetStringExtra("EmergencyContact"));
                            }
                        }
                    }
                }

                // Example: mode View gives Edit, while Add or Update gives Save.
                this.rightButtonKind = this.emergencyContactViewType == EmergencyContactViewType.View ? RightButtonKind.Edit : RightButtonKind.Save;

                // SetupLayout must come first, because the next three steps dereference the view
                // fields it assigns.
                this.SetupLayout();
                this.SetupActions();
                this.SetupValues();
                this.FontSetup();
            });
        }

        /// <summary>
        /// Font setup for text views.
        /// </summary>
        private void FontSetup()
        {
            // These ids are the same ones SetupLayout stores in workPhoneTv, mobilePhoneTv and
            // extTv, so those labels are styled through both references. Only the two address
            // lines are bold.
            var workPhoneTextView = this.FindViewById<TextView>(Resource.Id.WorkPhoneTextView);
            var mobilePhoneTextView = this.FindViewById<TextView>(Resource.Id.MobilePhoneTextView);
            var extTextView = this.FindViewById<TextView>(Resource.Id.ExtTextView);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emergencyContactDetailHeaderText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            employeeName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            relationshipTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            mobilePhoneNumberEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            workPhoneNumberTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emailEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            addressLine1EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            addressLine2EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            noteEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            deleteButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            workPhoneTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            mobilePhoneTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            workPhoneTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            mobilePhoneTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            extTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            homePhoneTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            employeeDirectoryHomePhone.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            extTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            employeeDirectoryExt.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            // The 350 ms debounce absorbs repeated taps; the keyboard is hidden before Finish so
            // it does not stay open over the previous screen.
            Helper.Debounce(() =>
            {
                this.HideKeyboard();
                this.Finish();
            }, 350);
        }

        /// <summary>
        /// Does nothing when no view has focus, since there is then no window token to hide the
        /// keyboard from.
        /// </summary>
        private void HideKeyboard()
        {
            var view = this.CurrentFocus;

            if (view != null)
            {
                var inputMethodManager = (InputMethodManager)this.GetSystemService(global::Android.Content.Context.InputMethodService);

                inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
            }
        }

        private void SetupActions()
        {
            // Removing each handler before adding it keeps one subscription per button even though
            // Initialize can run many times; without the removal one tap would fire the handler
            // once per Initialize.
            this.backButton.Click -= BackButton_Click;
            this.backButton.Click += BackButton_Click;
            this.deleteButton.Click -= DeleteButton_Click;
            this.deleteButton.Click += DeleteButton_Click;
            this.editButton.Click -= this.EditButton_Click;
            this.editButton.Click += this.EditButton_Click;
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                // Sends the shown contact as JSON with mode Update and the employee id, under
                // request code 0; the edited record comes back through OnActivityResult.
                var intent = new Intent();
                intent.SetClass(this, typeof(EmergencyContactEditActivity));
                intent.PutExtra("EmergencyContactViewType", (int)EmergencyContactViewType.Update);
                intent.PutExtra("EmergencyContact", (JsonConvert.SerializeObject(this.existingEmergencyContact)));
                intent.PutExtra("EmployeeID", SVSelectedEmployee);

                this.StartActivityForResult(intent, 0);
            }, 350);
        }

        private void SetupLayout()
        {
            // Rebinds every field on each Initialize; the content view is set only once in
            // OnCreate, so the lookups find the same views each time.
            this.backButton = this.FindViewById<Button>(Resource.Id.BackButton);
            this.emergencyContactDetailHeaderText = this.
                FindViewById<TextView>(Resource.Id.EmergencyContactDetailHeaderText);
            this.employeeName = this.FindViewById<TextView>(Resource.Id.EmployeeNameTextView);
            this.relationshipTextView = this.FindViewById<TextView>(Resource.Id.RelationshipTextView);
            this.mobilePhoneNumberEditText = this.FindViewById<TextView>(Resource.Id.MobilePhoneNumberEditText);
            this.workPhoneNumberTextView = this.FindViewById<TextView>(Resource.Id.WorkPhoneNumberTextView);
            this.emailEditText = this.FindViewById<TextView>(Resource.Id.EmailEditText);
            this.addressLine1EditText = this.FindViewById<TextView>(Resource.Id.AddressLine1EditText);
            this.addressLine2EditText = this.FindViewById<TextView>(Resource.Id.AddressLine2EditText);
            this.noteEditText = this.FindViewById<TextView>(Resource.Id.NoteEditText);
            this.deleteButton = this.FindViewById<Button>(Resource.Id.DeleteButton);
            this.editButton = this.FindViewById<ImageButton>(Resource.Id.EditButton);
            this.workPhoneTv = this.FindViewById<TextView>(Resource.Id.WorkPhoneTextView);
            this.mobilePhoneTv = this.FindViewById<TextView>(Resource.Id.MobilePhoneTextView);
            this.homePhoneTv = this.FindViewById<TextView>(Resource.Id.HomePhoneTextView);
            this.employeeDirectoryHomePhone = FindViewById<TextView>(Resource.Id.EmployeeDirectoryHomePhone);
            this.extTv = this.FindViewById<TextView>(Resource.Id.ExtTextView);
            this.employeeDirectoryExt = FindViewById<TextView>(Resource.Id.EmployeeDirectoryExt);
        }

        private void SetupValues()
        {
            // Fills the views only when the mode is not Add and a contact is loaded; otherwise
            // they keep their layout defaults.
            if (this.emergencyContactViewType != EmergencyContactViewType.Add && this.existingEmergencyContact != null)
            {
                var existingRelationshipText = "";
                // The label is found by matching the contact's RelationshipID against the keys of
                // the model's own relationship list.
                var list = this.existingEmergencyContact.GetRelationShipList();
                existingRelationshipText = list.FirstOrDefault(
                    y => y.Key == existingEmergencyContact.RelationshipID).Value;

                // Shown as last name, comma, first name, e.g. "Smith, Ann".
                employeeName.Text = $"{this.existingEmergencyContact.LastName}, {this.existingEmergencyContact.FirstName}";
                this.relationshipTextView.Text = existingRelationshipText;

                // Each phone row shows its value and its label together, and hides both when the
                // number is null or empty.
                if (!string.IsNullOrEmpty(existingEmergencyContact.MobilePhone))
                {
                    mobilePhoneNumberEditText.Text = existingEmergencyContact.MobilePhone;
                    mobilePhoneNumberEditText.Visibility = ViewStates.Visible;
                    mobilePhoneTv.Visibility = ViewStates.Visible;
                }
                else
                {
                    mobilePhoneNumberEditText.Visibility = ViewStates.Gone;
                    mobilePhoneTv.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(this.existingEmergencyContact.WorkPhone))
                {
                    this.workPhoneNumberTextView.Text = this.existingEmergencyContact.WorkPhone;
                    this.workPhoneNumberTextView.Visibility = ViewStates.Visible;
                    this.workPhoneTv.Visibility = ViewStates.Visible;

                    // The extension row appears only when there is a work phone, e.g. an extension
                    // with no work phone stays hidden.
                    if (!string.IsNullOrEmpty(existingEmergencyContact.WorkPhoneExt))
                    {
                        employeeDirectoryExt.Text = existingEmergencyContact.WorkPhoneExt;
                        this.employeeDirectoryExt.Visibility = ViewStates.Visible;
                        this.extTv.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        this.extTv.Visibility = ViewStates.Gone;
                        this.employeeDirectoryExt.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    this.workPhoneNumberTextView.Visibility = ViewStates.Gone;
                    this.workPhoneTv.Visibility = ViewStates.Gone;
                    this.extTv.Visibility = ViewStates.Gone;
                    this.employeeDirectoryExt.Visibility = ViewStates.Gone;
                }

                if (!string.IsNullOrEmpty(this.existingEmergencyContact.HomePhone))
                {
                    employeeDirectoryHomePhone.Text = existingEmergencyContact.HomePhone;
                    this.employeeDirectoryHomePhone.Visibility = ViewStates.Visible;
                    this.homePhoneTv.Visibility = ViewStates.Visible;
                }
                else
                {
                    this.employeeDirectoryHomePhone.Visibility = ViewStates.Gone;
                    this.homePhoneTv.Visibility = ViewStates.Gone;
                }

                this.emailEditText.Text = this.existingEmergencyContact.Email;
                // Joined with a single space, so an empty Address2 leaves a trailing space.
                this.addressLine1EditText.Text = this.existingEmergencyContact.Address1 + " " + this.existingEmergencyContact.Address2;

                // The comma is used only when both city and state are present, e.g. "Austin, TX
                // 78701"; with state empty the else branch gives "Austin  78701" with two spaces.
                if (!string.IsNullOrEmpty(this.existingEmergencyContact.City) && !string.IsNullOrEmpty(this.existingEmergencyContact.State))
                {
                    this.addressLine2EditText.Text = this.existingEmergencyContact.City + ", " + this.existingEmergencyContact.State + " " + this.existingEmergencyContact.Zip;
                }
                else
                {
                    this.addressLine2EditText.Text = this.existingEmergencyContact.City + " " + this.existingEmergencyContact.State + " " + this.existingEmergencyContact.Zip;
                }
                
                // Notes are shown as stored, with no visibility toggle.
                this.noteEditText.Text = this.existingEmergencyContact.Notes;
            }
        }

        /// <summary>
        /// Does nothing when no contact is loaded. The dialog's "No" button only closes it, and
        /// "Yes" closes it and starts the delete.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (existingEmergencyContact != null)
                {
                    //Start delete request
                    messageBox = new CustomMessageBox(this,
                    "Delete Emergency Contact",
                    $"Would you like to delete <b>{existingEmergencyContact.FirstName} {existingEmergencyContact.LastName}</b> as an emergency contact?",
                    Classes.CustomMessageBox.MessageType.Question,
                    true, true, false, "No", "Yes", false,

                    //Simple button (Cancel) | No function needed. You only need to close the dialog.
                    () =>
                    {
                        messageBox.Close();
                    },

                    //This method will send the delete request.
                    //The next method (PostDeleteContact) is what will be done once we receive a response from the Web API.
                    () =>
                    {
                        messageBox.Close();

                        // The callback runs once the delete task finishes; it removes the local
                        // record by EmployeeContactID and then shows the success box.
                        var deleteTask = new EmployeeContactsDeleteTask(this, () =>
                        {
                            DataContext.DeleteEmployeeContactRecords(new[] { this.existingEmergencyContact.EmployeeContactID });
                            PostDeleteContact();
                        });

                        // The stored credentials and user type from GlobalContext go with the
                        // contact id to the delete task.
                        deleteTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, existingEmergencyContact.EmployeeContactID);
                    });
                    messageBox.Show();
                    //End delete request
                }
            }, 350);
        }

        /// <summary>
        /// Replaces messageBox with a success box; its OK button closes the box and finishes the
        /// activity, returning to the screen that opened it.
        /// </summary>
        private void PostDeleteContact()
        {
            messageBox = new CustomMessageBox(this, "Success", "Emergency Contact successfully deleted.", Classes.CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false,
            () =>
            {
                messageBox.Close();
            },
            () =>
            {
                messageBox.Close();
                this.Finish();
            });
            messageBox.Show();
        }

        /// <summary>
        /// Chooses a source in order: the first stored contact row's serialized dictionary, then
        /// the first relationship row's dictionary, then an empty dictionary. It stores the result
        /// in relationshipsDictionary and returns its labels in dictionary order.
        /// </summary>
        private string[] GetRelationshipsForNewContact()
        {
            string[] arrayoptions;
            // The using block disposes the connection on every path, including when
            // deserialization throws.
            using (var connection = new DataContext().GetDataContextConnection())
            {
                var contactsQuery = connection.Table<EmployeeContactModel>().Select(a => a).ToList();

                // Only the first contact row's dictionary is read, whatever the number of rows.
                if (contactsQuery.Any())
                {
                    this.relationshipsDictionary = JsonConvert.DeserializeObject<Dictionary<int, string>>(contactsQuery[0].RelationshipDictionarySerialized);
                    arrayoptions = relationshipsDictionary.Values.ToArray();
                }
                else
                {
                    var relationshipsQuery = connection.Table<EmergencyContactRelationship>().Select(a => a).ToList();

                    if (relationshipsQuery.Any())
                    {
                        this.relationshipsDictionary = JsonConvert.DeserializeObject<Dictionary<int, string>>(relationshipsQuery[0].AvailableRelationshipsString);
                        arrayoptions = relationshipsDictionary.Values.ToArray();
                    }
                    else
                    {
                        // With both tables empty, the field is reset and an empty array is
                        // returned instead of null.
                        this.relationshipsDictionary = new Dictionary<int, string>();
                        arrayoptions = new string[] { };
                    }
                }
            }
            return arrayoptions;
        }
    }
}
