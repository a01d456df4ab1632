/*
 * Lets a user add a new emergency contact or change or delete an existing one, either for
 * themselves or, when signed in as a supervisor, for a chosen employee. OnCreate reads the contact
 * JSON, a view-type number and an employee id from the Intent. Initialize then finds the views,
 * sets fonts, wires handlers and fills the fields, in that order. Relationship names come from the
 * contact itself, from local SQLite tables or from a server sync, and the shared
 * relationshipsDictionary maps the chosen name back to its id when saving. Saving validates the
 * form, sends the contact through one of two background paths and hands the result back to the
 * caller with SetResult. Deleting asks for confirmation, runs a background delete and removes the
 * local record.
 */
namespace ZalroTro.Mobile.Android.UI.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Telephony;
    using global::Android.Text;
    using global::Android.Views;
    using global::Android.Views.InputMethods;
    using global::Android.Widget;
    using BackgroundTasks;
    using Classes;
    using ZalroTro.Mobile.Shared;
    using ZalroTro.Mobile.Shared.DataAccess;
    using ZalroTro.Mobile.Shared.Models;
    using Java.Util;
    using Newtonsoft.Json;
    using Shared.SwagProxy;
    using SQLite;
    using ZalroTro.Mobile.Android.Tools;
    using UI.Tools;
    using UI.Tools.Overlays;
    using static global::Android.Views.View;
    using static ZalroTro.Mobile.Android.BackgroundTasks.EmployeeContactsUpdateTask;
    using static ZalroTro.Mobile.Shared.DataAccess.DataContext;
    using static ZalroTro.Mobile.Shared.GlobalContext;
    using Helper = ZalroTro.Mobile.Android.Helper;
    using Model = Presentation.Mobile.EmployeeContact;

    /// <summary>
    /// Portrait-only screen with no title bar, built on the EmergencyContactDetail_Layout resource
    /// that OnCreate sets before any view lookup.
    /// </summary>
    [Activity(Label = "EmergencyContactEditActivity", Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]

    public class EmergencyContactEditActivity : Activity
    {
        /// <summary>
        /// The back button closes the screen without a result, and the delete button is shown only
        /// for an existing contact.
        /// </summary>
        Button backButton, deleteButton;
        /// <summary>
        /// Runs Save_Invoked when rightButtonKind is Save, or re-runs Initialize when it is Edit.
        /// </summary>
        ImageButton rightButton;
        /// <summary>
        /// Label views, which only receive a typeface. RelationshipTextView refers to the same view
        /// as the relationshipTextView EditText, because SetupLayout looks both up by the same
        /// resource id.
        /// </summary>
        TextView emergencyContactDetailHeaderText, firstName, LastNameLabelTextView, MobilePhoneNumberLabelTextView,
            HomePhoneNumberLabelTextView, WorkPhoneNumberLabelTextView, WorkExtPhoneNumberLabelTextView,
            EmailLabelTextView, AddressLineOneLabelTextView, AddressLineTwoLabelTextView, CityLabelTextView,
            StateLabelTextView, ZipCodeLabelTextView, noteTextView, RelationshipLabelTextView, RelationshipTextView;
        /// <summary>
        /// Chosen in Initialize from bundleEmergencyType. It decides the header text, whether
        /// delete is visible, which relationship source is used and whether saving adds or updates.
        /// </summary>
        EmergencyContactViewType emergencyContactViewType;

        /// <summary>
        /// Deserialized from the "EmergencyContact" extra, and null when that extra is absent. In
        /// Update mode Save_Invoked writes the edited fields back into this object before
        /// converting it for sending.
        /// </summary>
        EmployeeContactModel existingEmergencyContact;

        /// <summary>
        /// Editable fields whose Text values are copied into the outgoing contact model by
        /// Save_Invoked and checked by ValidateContact.
        /// </summary>
        EditText firstNameTextView, lastNameTextView, mobilePhoneNumberEditText, homePhoneNumberEditText,
            workPhoneNumberTextView, workPhoneExtEditText, emailEditText, addressLine1EditText, addressLine2EditText,
            cityEditText, stateEditText, zipEditText, noteEditText, relationshipTextView;

        /// <summary>
        /// Set in Initialize; Save makes the right button save, and Edit makes it rebuild the
        /// screen.
        /// </summary>
        RightButtonKind rightButtonKind;

        /// <summary>
        /// Names offered in the relationship picker. OnRelationshipTypeSelect uses a dialog index
        /// into this array, so it must hold the same items in the same order as the dialog. It
        /// starts empty so that Any() can be called before the first load.
        /// </summary>
        string[] relationshipsList = new string[0];
        /// <summary>
        /// Maps relationship id to name. It stays null until a relationship lookup fills it, and
        /// Save_Invoked searches it by name to recover the id.
        /// </summary>
        Dictionary<int, string> relationshipsDictionary;

        /// <summary>
        /// Raw "EmergencyContactViewType" extra. A value of 1 selects Add; any other value,
        /// including the default 0 when the extra is missing, selects Update.
        /// </summary>
        int bundleEmergencyType = 0;
        /// <summary>
        /// Employee id from the "EmployeeID" extra, 0 when absent. It becomes the new contact's
        /// owner and the update target only on the supervisor path.
        /// </summary>
        int svSelectedEmployeeId;

        /// <summary>
        /// Holds the message box most recently built, so that its own button handlers can close it
        /// through this field.
        /// </summary>
        CustomMessageBox messageBox;

        /// <summary>
        /// Loads the layout, reads the launch extras, then builds the screen through Initialize.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Must come before Initialize, because SetupLayout's FindViewById calls search this
            // layout.
            SetContentView(Resource.Layout.EmergencyContactDetail_Layout);

            Helper.ActionWrapper(this, () =>
            {
                string emergencyContact = Intent.GetStringExtra("EmergencyContact");
                // The default of 0 means that an Intent without this extra opens in Update mode.
                bundleEmergencyType = Intent.GetIntExtra("EmergencyContactViewType", 0);
                svSelectedEmployeeId = Intent.GetIntExtra("EmployeeID", 0);

                // When adding, no contact JSON is passed, so existingEmergencyContact stays null
                // and SetupValues leaves the fields empty.
                if (emergencyContact != null)
                {
                    existingEmergencyContact = JsonConvert.DeserializeObject<EmployeeContactModel>(emergencyContact);
                }

                Initialize();
            });

        }

        /// <summary>
        /// Runs the screen setup in a fixed order: views must be found before fonts, handlers and
        /// values touch them. It is called from OnCreate and again by the right button in Edit
        /// mode.
        /// </summary>
        void Initialize(bool editFromView = false)
        {
            SetupLayout();

            // Add mode hides delete at once; SetupValues sets the same visibility again from the
            // mode.
            if (bundleEmergencyType == 1)
            {
                deleteButton.Visibility = ViewStates.Gone;
                emergencyContactViewType = EmergencyContactViewType.Add;
            }
            else
            {
                emergencyContactViewType = EmergencyContactViewType.Update;
            }

            // Edit only in View mode; Add and Update both get Save, so the right button triggers
            // Save_Invoked.
            rightButtonKind = (emergencyContactViewType == EmergencyContactViewType.View) ? RightButtonKind.Edit : RightButtonKind.Save;

            FontSetup();
            SetupActions();
            SetupValues();
        }

        /// <summary>
        /// Applies the Cera typeface to the labels, edit fields and delete button. It relies on
        /// SetupLayout having assigned every field, or the calls would hit null references.
        /// </summary>
        void FontSetup()
        {
            //TextViews
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emergencyContactDetailHeaderText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            firstName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            LastNameLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            MobilePhoneNumberLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            HomePhoneNumberLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            WorkPhoneNumberLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            WorkExtPhoneNumberLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmailLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            AddressLineOneLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            AddressLineTwoLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            CityLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            StateLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            ZipCodeLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            noteTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            //EditTexts
            firstNameTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lastNameTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            relationshipTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            mobilePhoneNumberEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            homePhoneNumberEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            workPhoneNumberTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            workPhoneExtEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            emailEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            addressLine1EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            addressLine2EditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cityEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            stateEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            zipEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            noteEditText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            //Button
            deleteButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            RelationshipLabelTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            RelationshipTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

        }

        /// <summary>
        /// Clears focus and hides the soft keyboard before Finish, so the keyboard does not stay
        /// open over the previous screen. No SetResult call is made, so the caller receives
        /// Android's default canceled result.
        /// </summary>
        void BackButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                ClearFocus();

                HideKeyboard();
                Finish();
            });
        }

        /// <summary>
        /// Drops focus from the last-name, phone, email, address, state, zip and note fields before
        /// the keyboard is hidden.
        /// </summary>
        void ClearFocus()
        {
            lastNameTextView.ClearFocus();
            mobilePhoneNumberEditText.ClearFocus();
            homePhoneNumberEditText.ClearFocus();
            workPhoneNumberTextView.ClearFocus();
            workPhoneExtEditText.ClearFocus();
            emailEditText.ClearFocus();
            addressLine1EditText.ClearFocus();
            addressLine2EditText.ClearFocus();
            cityEditText.ClearFocus();
            stateEditText.ClearFocus();
            zipEditText.ClearFocus();
            noteEditText.ClearFocus();
        }

        /// <summary>
        /// On Honeycomb or later the field keeps a plain-text input class and is made selectable.
        /// On older versions the raw input type is cleared to 0 and the field stays focusable by
        /// touch.
        /// </summary>
        void DisableSoftInput(EditText editText)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
            {
                editText.SetRawInputType(InputTypes.ClassText);
                editText.SetTextIsSelectable(true);
                return;
            }

            editText.SetRawInputType(0);
            editText.FocusableInTouchMode = true;
        }

        /// <summary>
        /// For each listed field, focus selects the whole text. A tap on an unfocused field clears
        /// its focus, requests it again and selects all, so one tap replaces the old value.
        /// </summary>
        void EditTextSelectAllFunctionality()
        {
            firstNameTextView.SetSelectAllOnFocus(true);
            firstNameTextView.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!firstNameTextView.IsFocused)
                    {
                        firstNameTextView.ClearFocus();
                        firstNameTextView.RequestFocus();
                        firstNameTextView.SelectAll();
                    }
                });

            };

            lastNameTextView.SetSelectAllOnFocus(true);
            lastNameTextView.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!lastNameTextView.IsFocused)
                    {
                        lastNameTextView.ClearFocus();
                        lastNameTextView.RequestFocus();
                        lastNameTextView.SelectAll();
                    }
                });

            };

            mobilePhoneNumberEditText.SetSelectAllOnFocus(true);
            mobilePhoneNumberEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!mobilePhoneNumberEditText.IsFocused)
                    {
                        mobilePhoneNumberEditText.ClearFocus();
                        mobilePhoneNumberEditText.RequestFocus();
                        mobilePhoneNumberEditText.SelectAll();
                    }
                });
            };

            homePhoneNumberEditText.SetSelectAllOnFocus(true);
            homePhoneNumberEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!homePhoneNumberEditText.IsFocused)
                    {
                        homePhoneNumberEditText.ClearFocus();
                        homePhoneNumberEditText.RequestFocus();
                        homePhoneNumberEditText.SelectAll();
                    }
                });
            };

            workPhoneNumberTextView.SetSelectAllOnFocus(true);
            workPhoneNumberTextView.Click += (a, b) =>
            {
                 // This handler refocuses and selects all directly, without going through
                 // Helper.Debounce like the other fields.
                 if (!workPhoneNumberTextView.IsFocused)
                 {
                     workPhoneNumberTextView.ClearFocus();
                     workPhoneNumberTextView.RequestFocus();
                     workPhoneNumberTextView.SelectAll();
                 }
             };

            workPhoneExtEditText.SetSelectAllOnFocus(true);
            workPhoneExtEditText.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (!workPhoneExtEditText.IsFocused)
                    {
                        workPhoneExtEditText.ClearFocus();
                        workPhoneExtEditText.RequestFocus();
                        workPhoneExtEditText.SelectAll();
                    }
                });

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
                });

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
                });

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
                });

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
                });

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
                });
            };

            // SetFilters replaces the field's input filters: AllCaps turns typed letters upper
            // case and LengthFilter(2) keeps at most two characters, so typing "tx" gives "TX" and
            // a third character is dropped.
            stateEditText.SetFilters(new IInputFilter[]
            {
                new InputFilterAllCaps(),
                new InputFilterLengthFilter(2)
            });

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
                });

            };
        }

        /// <summary>
        /// The soft keyboard is hidden through the focused view's window token; with no focused
        /// view nothing happens.
        /// </summary>
        void HideKeyboard()
        {
            View view = CurrentFocus;

            if (view != null)
            {
                var inputMethodManager =
                    (InputMethodManager)GetSystemService(InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(
                    view.WindowToken, 0);
            }
        }

        /// <summary>
        /// Attaches US-style auto-formatting to one phone field. Each call adds a new set of
        /// handlers with its own captured flag and count.
        /// </summary>
        void PhoneNumberFormatting(EditText phoneNumberEditText)
        {
            // FormatNumber edits the same Editable, which raises AfterTextChanged again. The flag
            // makes that nested call skip, so formatting does not recurse.
            var mFormatting = false; // this is a flag which prevents the  stack overflow.
            var mAfter = 0;

            //if texting is changed.
            phoneNumberEditText.TextChanged += (sender, e) =>
            {
                //nothing needed here
            };

            //if text is about to change.
            phoneNumberEditText.BeforeTextChanged += (sender, e) =>
            {
                // AfterCount is the number of characters the pending edit inserts. It is 0 for a
                // pure deletion.
                mAfter = e.AfterCount;
            };

            // if the texting is already changed and now ready to put the changes.
            phoneNumberEditText.AfterTextChanged += (sender, e) =>
            {
                if (mFormatting == false)
                {
                    mFormatting = true;

                    // Formatting runs only when characters were added. A backspace (count 0)
                    // leaves the text alone, so removing a dash or bracket is not undone at once.
                    if (mAfter != 0)
                    {
                        // Reformats in place with the NANP style returned for the US locale. For
                        // example, typing ten digits such as 5551234567 produces a dashed number
                        // that the phone check in ValidateContact accepts.
                        PhoneNumberUtils.FormatNumber(e.Editable, PhoneNumberUtils.GetFormatTypeForLocale(Locale.Us));
                    }

                    mFormatting = false;
                }
            };
        }

        /// <summary>
        /// Debounced so that a quick double tap does not start two saves.
        /// </summary>
        void RightButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (rightButtonKind == RightButtonKind.Save)
                {
                    // Focus and the keyboard are dropped before saving, so the field values are
                    // final and the progress or error dialogs are not covered.
                    ClearFocus();
                    HideKeyboard();
                    Save_Invoked();
                }
                else
                {
                    Initialize(editFromView: true);
                }
            });
        }
        /// <summary>
        /// Each button handler is removed before it is added, so running Initialize again from the
        /// Edit button does not subscribe the same handler twice.
        /// </summary>
        void SetupActions()
        {
            backButton.Click -= BackButton_Click;
            backButton.Click += BackButton_Click;
            rightButton.Click -= RightButton_Click;
            rightButton.Click += RightButton_Click;
            deleteButton.Click -= DeleteButton_Click;
            deleteButton.Click += DeleteButton_Click;

            // Relationship picking and phone formatting are wired only when the screen is
            // editable.
            if (emergencyContactViewType != EmergencyContactViewType.View)
            {
                relationshipTextView.Touch += RelationshipTextView_Touch;
                PhoneNumberFormatting(mobilePhoneNumberEditText);
                PhoneNumberFormatting(homePhoneNumberEditText);
                PhoneNumberFormatting(workPhoneNumberTextView);
            }
        }

        /// <summary>
        /// Finds every view in the loaded layout and gives the relationship field a drop-down
        /// arrow.
        /// </summary>
        void SetupLayout()
        {
            backButton = FindViewById<Button>(Resource.Id.backButton);
            rightButton = FindViewById<ImageButton>(Resource.Id.rightButton);
            emergencyContactDetailHeaderText = FindViewById<TextView>(Resource.Id.emergencyContactDetailHeaderText);
            firstName = FindViewById<TextView>(Resource.Id.firstName);
            LastNameLabelTextView = FindViewById<TextView>(Resource.Id.LastNameLabelTextView);
            relationshipTextView = FindViewById<EditText>(Resource.Id.relationshipTextView);
            MobilePhoneNumberLabelTextView = FindViewById<TextView>(Resource.Id.MobilePhoneNumberLabelTextView);
            HomePhoneNumberLabelTextView = FindViewById<TextView>(Resource.Id.HomePhoneNumberLabelTextView);
            WorkPhoneNumberLabelTextView = FindViewById<TextView>(Resource.Id.WorkPhoneNumberLabelTextView);
            WorkExtPhoneNumberLabelTextView = FindViewById<TextView>(Resource.Id.WorkExtPhoneNumberLabelTextView);
            EmailLabelTextView = FindViewById<TextView>(Resource.Id.EmailLabelTextView);
            AddressLineOneLabelTextView = FindViewById<TextView>(Resource.Id.AddressLineOneLabelTextView);
            AddressLineTwoLabelTextView = FindViewById<TextView>(Resource.Id.AddressLineTwoLabelTextView);
            CityLabelTextView = FindViewById<TextView>(Resource.Id.CityLabelTextView);
            StateLabelTextView = FindViewById<TextView>(Resource.Id.StateLabelTextView);
            ZipCodeLabelTextView = FindViewById<TextView>(Resource.Id.ZipCodeLabelTextView);
            noteTextView = FindViewById<TextView>(Resource.Id.noteTextView);
            firstNameTextView = FindViewById<EditText>(Resource.Id.firstNameTextView);
            lastNameTextView = FindViewById<EditText>(Resource.Id.lastNameTextView);
            mobilePhoneNumberEditText = FindViewById<EditText>(Resource.Id.mobilePhoneNumberEditText);
            homePhoneNumberEditText = FindViewById<EditText>(Resource.Id.homePhoneNumberEditText);
            workPhoneNumberTextView = FindViewById<EditText>(Resource.Id.workPhoneNumberTextView);
            workPhoneExtEditText = FindViewById<EditText>(Resource.Id.workPhoneExtEditText);
            emailEditText = FindViewById<EditText>(Resource.Id.emailEditText);
            addressLine1EditText = FindViewById<EditText>(Resource.Id.addressLine1EditText);
            addressLine2EditText = FindViewById<EditText>(Resource.Id.addressLine2EditText);
            cityEditText = FindViewById<EditText>(Resource.Id.cityEditText);
            stateEditText = FindViewById<EditText>(Resource.Id.stateEditText);
            zipEditText = FindViewById<EditText>(Resource.Id.zipEditText);
            noteEditText = FindViewById<EditText>(Resource.Id.noteEditText);
            RelationshipLabelTextView = FindViewById<TextView>(Resource.Id.RelationshipLabelTextView);
            RelationshipTextView = FindViewById<EditText>(Resource.Id.relationshipTextView);
            deleteButton = FindViewById<Button>(Resource.Id.deleteButton);

            // Compact drop down able style field.
            var drawable = global::Android.Support.V4.Content.Res.ResourcesCompat.GetDrawable(Resources, Resource.Drawable.dropdowngreen, null);
            //  Shrink image for consitant U.I.
            drawable.SetBounds(0, 0, (drawable.IntrinsicWidth - 40), (drawable.IntrinsicHeight - 25));
            //  Set the image to the end of the drop down select line.
            relationshipTextView.SetCompoundDrawables(null, null, drawable, null);
        }

        /// <summary>
        /// Sets the header, fills the fields from an existing contact and shows or hides delete
        /// according to the mode.
        /// </summary>
        void SetupValues()
        {
            if (emergencyContactViewType != EmergencyContactViewType.Add && existingEmergencyContact != null)
            {
                // An existing contact in a non-Add mode shows its full name as the header.
                emergencyContactDetailHeaderText.Text = $"{existingEmergencyContact.FirstName} {existingEmergencyContact.LastName}";
            }
            else if (emergencyContactViewType == EmergencyContactViewType.Add)
            {
                emergencyContactDetailHeaderText.Text = "Add Emergency Contact";
            }
            else
            {
                emergencyContactDetailHeaderText.Text = "Emergency Contact";
            }


            if (emergencyContactViewType != EmergencyContactViewType.Add && existingEmergencyContact != null)
            {
                var relationshipText = "";

                // A contact carrying serialized lookup entities is matched by Id against
                // RelationshipID. When nothing matches, FirstOrDefault returns null and the
                // relationship field is left empty.
                if (!string.IsNullOrEmpty(existingEmergencyContact.RelationshipDictionarySerialized))
                {
                    var relationshipList = JsonConvert.DeserializeObject<List<LookupEntity>>(
                        existingEmergencyContact.RelationshipDictionarySerialized);

                    if (existingEmergencyContact.RelationshipID != null && relationshipList.Any())
                    {
                        relationshipText = relationshipList.FirstOrDefault(y => (int)y.Id == existingEmergencyContact.RelationshipID)?.Description;
                    }
                }
                else
                {
                    // Otherwise the contact's own id-to-name dictionary is searched.
                    // FirstOrDefault on a dictionary with no match returns the default pair, whose
                    // Value is null. For example, with RelationshipID 3 and entries {1:"Spouse",
                    // 3:"Parent"} the field shows "Parent".
                    Dictionary<int, string> relationshipList = existingEmergencyContact.GetRelationShipList();

                    if (relationshipList.Any())
                    {
                        relationshipText = relationshipList.FirstOrDefault(x => x.Key == existingEmergencyContact.RelationshipID).Value;
                    }
                }

                firstNameTextView.Text = existingEmergencyContact.FirstName;
                lastNameTextView.Text = existingEmergencyContact.LastName;
                relationshipTextView.Text = relationshipText;
                mobilePhoneNumberEditText.Text = existingEmergencyContact.MobilePhone;
                homePhoneNumberEditText.Text = existingEmergencyContact.HomePhone;
                workPhoneNumberTextView.Text = existingEmergencyContact.WorkPhone;
                workPhoneExtEditText.Text = existingEmergencyContact.WorkPhoneExt;
                emailEditText.Text = existingEmergencyContact.Email;
                addressLine1EditText.Text = existingEmergencyContact.Address1;
                addressLine2EditText.Text = existingEmergencyContact.Address2;
                cityEditText.Text = existingEmergencyContact.City;
                stateEditText.Text = existingEmergencyContact.State;
                zipEditText.Text = existingEmergencyContact.Zip;
                noteEditText.Text = existingEmergencyContact.Notes;
            }

            // Delete is hidden when adding, because there is no stored contact to remove yet.
            if (emergencyContactViewType == EmergencyContactViewType.Add)
            {
                deleteButton.Visibility = ViewStates.Gone;
            }
            else
            {
                deleteButton.Visibility = ViewStates.Visible;
            }

        }

        /// <summary>
        /// Deletes only when an existing contact is loaded. The confirmation box names the contact,
        /// and Yes starts the background delete.
        /// </summary>
        void DeleteButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                if (existingEmergencyContact != null)
                {
                    messageBox = new CustomMessageBox(
                        this,
                        "Delete Emergency Contact",
                        $"Would you like to delete <b>{existingEmergencyContact.FirstName} {existingEmergencyContact.LastName}</b> as an emergency contact?",
                        CustomMessageBox.MessageType.Question,

                        showCancelButton: true, showOkButton: true, showNeutralButton: false,

                        cancelButtonText: "No",
                        okButtonText: "Yes",
                        cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                        {
                            messageBox.Close();
                            // The callback given to the delete task removes the local record with
                            // the same id and then shows the success box.
                            var dt = new BackgroundTasks.EmployeeContactsDeleteTask(this, () =>
                            {
                                DeleteEmployeeContactRecords(new[] { existingEmergencyContact.EmployeeContactID });
                                PostDeleteContact();
                            });

                            // Sends the signed-in credentials, user type and contact id to the
                            // delete task.
                            dt.Execute(
                                    UserName,
                                    Password,
                                    GlobalContext.UserType,
                                    existingEmergencyContact.EmployeeContactID
                                    );
                        },
                        neutralEvent: null, showInputField: false);
                    messageBox.Show();
                }
            });
        }

        /// <summary>
        /// Reports a finished delete. OK closes the box and finishes the activity without setting a
        /// result.
        /// </summary>
        void PostDeleteContact()
        {
            messageBox = new CustomMessageBox(
                this,
                "Success",
                "Emergency Contact successfully deleted.",
                showCancelButton: false, showOkButton: true, showNeutralButton: false,

                cancelButtonText: "",
                okButtonText: "OK",
                cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                {
                    messageBox.Close();
                    Finish();
                });
            messageBox.Show();
        }

        /// <summary>
        /// Looks for relationship names in order: first the list carried by the first cached
        /// contact when it has entries, then the JSON kept in the EmergencyContactRelationship
        /// table, and finally an empty array. As a side effect it sets relationshipsDictionary, which Save_Invoked uses
        /// to map the chosen name back to its id.
        /// </summary>
        string[] GetRelationshipsForNewContact()
        {
            // Every path below assigns this array, including the catch block, before it is
            // returned.
            string[] relationships;

            try
            {
                // The using block disposes the SQLite connection even when a query throws.
                using (SQLiteConnection conn = (new DataContext()).GetDataContextConnection())
                {
                    // Loads all cached contact rows, but only the first row's relationship list is
                    // used below.
                    var listOfContacts = conn.Table<EmployeeContactModel>().Select(a => a).ToList();

                    // Using updated new field data
                    if (listOfContacts.Any() && listOfContacts[0].GetRelationShipList().Any())
                    {
                        relationshipsDictionary = listOfContacts[0].GetRelationShipList();

                        // Dictionary<int, string> to KeyValuePair(int, string)[]
                        var relationshipArray = relationshipsDictionary.ToArray();

                        // KeyValuePair(int, string)[] to String[]
                        var items = new List<string>();
                        // Names are copied in the dictionary's enumeration order, which becomes
                        // the picker order and the index order OnRelationshipTypeSelect relies on.
                        foreach (var item in relationshipArray)
                        {
                            items.Add(item.Value);
                        }

                        relationships = items.ToArray();
                    }
                    else // Using old XMLDoc Data
                    {
                        var availableRelationships = conn.Table<EmergencyContactRelationship>().Select(a => a).ToList();
                        if (availableRelationships.Any())
                        {
                            // The stored string is JSON of id to name. For example
                            // {"1":"Spouse","2":"Parent"} yields the picker items "Spouse" and
                            // "Parent".
                            relationshipsDictionary = JsonConvert.DeserializeObject<Dictionary<int, string>>(availableRelationships[0].AvailableRelationshipsString);
                            relationships = relationshipsDictionary.Values.ToArray();
                        }
                        else
                        {
                            // With no stored data the dictionary becomes empty rather than null,
                            // and the empty array makes ShowRelationshipPrompt fall back to the
                            // server sync.
                            relationshipsDictionary = new Dictionary<int, string>();
                            relationships = new string[0];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DataContext.SaveException<Exception>("EmergencyContactEditActivity.GetRelationshipsForNewContact", e);
                // A one-item array is returned so the picker is not empty and
                // ShowRelationshipPrompt does not start the server sync; relationshipsDictionary
                // keeps whatever value it had before.
                relationships = new string[] { "Error" };
            }

            return relationships;
        }

        /// <summary>
        /// Syncs relationship names from the server and then re-reads the local relationships
        /// table. It either reopens the picker or tells the user that none exist.
        /// </summary>
        void GetRelationshipsForNewContactFromServer()
        {
            var task = new EmployeeContactsRelationshipsSyncTask(this, () =>
            {
                var records = DataContext.GetEmergencyContactRelationshipsTable();
                if (records.Any())
                {
                    // The string "{}" is an empty JSON object, meaning the stored record holds no
                    // relationship names.
                    if (records[0].AvailableRelationshipsString != "{}")
                    {
                        //  They should have a relationship list with data.
                        ShowRelationshipPrompt();
                    }
                    else
                    {
                        // Company has no relationships entered.
                        NoRelationshipsPrompt();
                    }
                }
                else
                {
                    NoRelationshipsPrompt();
                }
            });

            // The sync task runs with the signed-in credentials and user type; its completion
            // callback is the lambda above.
            task.Execute(
                   UserName,
                   Password,
                   GlobalContext.UserType
                    );
        }

        /// <summary>
        /// Chooses the relationship source by mode. Add reads the local cache, Update prefers the
        /// contact's own list, and anything else gets an empty array.
        /// </summary>
        string[] GetRelationshipTypesList()
        {
            if (emergencyContactViewType == EmergencyContactViewType.Add)
            {
                return GetRelationshipsForNewContact();
            }
            else if (emergencyContactViewType == EmergencyContactViewType.Update && existingEmergencyContact != null)
            {
                Dictionary<int, string> listOfDict = existingEmergencyContact.GetRelationShipList();
                if (!listOfDict.Any())
                {
                    // The contact carries no list, so the table filled by the server sync is used.
                    var records = DataContext.GetEmergencyContactRelationshipsTable();
                    if (records.Any())
                    {
                        // Sets relationshipsDictionary here, so that Save_Invoked can map the
                        // chosen name back to an id when the contact has no list of its own.
                        relationshipsDictionary = JsonConvert.DeserializeObject<Dictionary<int, string>>(records[0].AvailableRelationshipsString);
                        return relationshipsDictionary.Values.ToArray();
                    }
                }
                // When the contact has its own list, relationshipsDictionary is left untouched,
                // and Save_Invoked reads the contact's list again instead.
                return listOfDict.Values.ToArray();
            }

            return new string[0]; // Array has to be initialized.
        }

        /// <summary>
        /// Shown when the sync finds no relationship names; OK only closes the box.
        /// </summary>
        void NoRelationshipsPrompt()
        {
            messageBox = new CustomMessageBox(
                       this,
                       "Contact Relationship Error",
                       $"Looks like there are no relationship roles entered for your company, please inform administration to create relationship roles.",
                       CustomMessageBox.MessageType.Error,
                       showCancelButton: false, showOkButton: true, showNeutralButton: false,
                       cancelButtonText: "",
                       okButtonText: "OK",

                       cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                       {
                           messageBox.Close();
                       });
            messageBox.Show();
        }

        /// <summary>
        /// The dialog's Which index selects from relationshipsList, so that array must hold the
        /// same order as the dialog items.
        /// </summary>
        void OnRelationshipTypeSelect(object sender, DialogClickEventArgs e)
        {
            UITools.SafelyDismissDialog(this, (sender as AlertDialog));
            relationshipTextView.Text = relationshipsList[e.Which];
        }

        void RelationshipTextView_Touch(object sender, TouchEventArgs e)
        {
            Console.WriteLine("RelationshipTextView_Touch");

            // Reacting only to Down opens one picker per touch, rather than one for each move or
            // up event.
            if (e.Event.Action == MotionEventActions.Down)
            {
                if (emergencyContactViewType != EmergencyContactViewType.View)
                {
                    ShowRelationshipPrompt();

                }
            }
        }

        /// <summary>
        /// Opens the relationship picker, or starts the server sync when no names are available
        /// locally.
        /// </summary>
        void ShowRelationshipPrompt()
        {
            HideKeyboard();
            relationshipsList = GetRelationshipTypesList();
            if (!relationshipsList.Any())
            {
                // The sync callback calls back into this method when the table holds names, so the
                // picker opens after the download.
                GetRelationshipsForNewContactFromServer();
                return;
            }

            // Declared before construction so that the close callback can capture the variable and
            // close the dialog it belongs to.
            CustomDialog dialog = null;
            dialog = new CustomDialog(this, () => { dialog.Close(); },
                relationshipsList, relationshipTextView);
            dialog.Show();
        }

        /// <summary>
        /// Returns the saved contact to the calling activity under "UpdatedEmergencyContactRecord"
        /// with Result.Ok, then closes this screen.
        /// </summary>
        void PostSave()
        {
            Intent returnIntent = new Intent();

            // Non-supervisors pass the update task's updateContact value as it is, while
            // supervisors pass EmergencyContactsTask.updateContact serialized to JSON.
            if (!IsSupervisor)
            {
                // Mobile.
                returnIntent.PutExtra("UpdatedEmergencyContactRecord", EmployeeContactsUpdateTask.updateContact);
            }
            else
            {
                // SV.
                returnIntent.PutExtra("UpdatedEmergencyContactRecord", JsonConvert.SerializeObject(EmergencyContactsTask.updateContact));
            }

            SetResult(Result.Ok, returnIntent);

            Finish();
        }

        /// <summary>
        /// Validates the form, then builds the outgoing contact: a new model when adding, or the
        /// edited existing model when updating.
        /// </summary>
        void Save_Invoked()
        {
            Helper.ActionWrapper(this, () =>
            {
                if (!ValidateContact())
                    return;

                if (emergencyContactViewType == EmergencyContactViewType.Add)
                {

                    var contact = new Model();

                    int relationShipID = 0;

                    if (relationshipsDictionary != null)
                    {
                        // FirstOrDefault on the dictionary returns a default pair with Key 0 when
                        // no name matches. For example, {4:"Sibling"} with the field "Sibling"
                        // gives 4, while an empty field gives 0.
                        relationShipID = relationshipsDictionary.Where(y => y.Value == relationshipTextView.Text).FirstOrDefault().Key;
                    }

                    contact.FirstName = firstNameTextView.Text;
                    contact.LastName = lastNameTextView.Text;
                    // An id of 0 counts as no match, so the relationship id is left unset on the
                    // new contact.
                    if (relationShipID != 0) contact.RelationShipID = relationShipID;
                    // If the picker was never opened, relationshipsDictionary is null and Json.NET
                    // serializes it as the text "null".
                    contact.AvalibleRelationShips = JsonConvert.SerializeObject(relationshipsDictionary);
                    contact.MobilePhone = mobilePhoneNumberEditText.Text;
                    contact.HomePhone = homePhoneNumberEditText.Text;
                    contact.WorkPhone = workPhoneNumberTextView.Text;
                    contact.WorkPhoneExt = workPhoneExtEditText.Text;
                    contact.Email = emailEditText.Text;
                    contact.Address1 = addressLine1EditText.Text;
                    contact.Address2 = addressLine2EditText.Text;
                    contact.City = cityEditText.Text;
                    contact.State = stateEditText.Text;
                    contact.Zip = zipEditText.Text;
                    contact.Notes = noteEditText.Text;
                    // An id of 0 marks a contact that has no stored record yet.
                    contact.EmployeeContactID = 0;
                    // A supervisor saves for the employee passed in the Intent; other users save
                    // for PresentationManager's selected employee.
                    contact.EmployeeID = IsSupervisor ? svSelectedEmployeeId : GlobalContext.PresentationManager.SelectedEmployeeID;
                    contact.IsEmergency = true;

                    SaveProcess(contact);
                }
                else if (emergencyContactViewType == EmergencyContactViewType.Update && existingEmergencyContact != null)
                {
                    var relationshipIDint = 0;

                    // The contact's own list is preferred; the dictionary loaded by the picker is
                    // used only when the contact has no list.
                    Dictionary<int, string> listOfDict = existingEmergencyContact.GetRelationShipList();
                    if (!listOfDict.Any() && relationshipsDictionary != null)
                        listOfDict = relationshipsDictionary;
                    if (listOfDict.Any())
                    {
                        relationshipIDint = listOfDict.Where(y => y.Value == relationshipTextView.Text).FirstOrDefault().Key;
                    }

                    existingEmergencyContact.FirstName = firstNameTextView.Text;
                    existingEmergencyContact.LastName = lastNameTextView.Text;
                    // As when adding, a lookup result of 0 keeps the contact's previous
                    // relationship id.
                    if (relationshipIDint != 0) existingEmergencyContact.RelationshipID = relationshipIDint;
                    existingEmergencyContact.MobilePhone = mobilePhoneNumberEditText.Text;
                    existingEmergencyContact.HomePhone = homePhoneNumberEditText.Text;
                    existingEmergencyContact.WorkPhone = workPhoneNumberTextView.Text;
                    existingEmergencyContact.WorkPhoneExt = workPhoneExtEditText.Text;
                    existingEmergencyContact.Email = emailEditText.Text;
                    existingEmergencyContact.Address1 = addressLine1EditText.Text;
                    existingEmergencyContact.Address2 = addressLine2EditText.Text;
                    existingEmergencyContact.City = cityEditText.Text;
                    existingEmergencyContact.State = stateEditText.Text;
                    existingEmergencyContact.Zip = zipEditText.Text;
                    existingEmergencyContact.Notes = noteEditText.Text;
                    existingEmergencyContact.IsEmergency = true;
                    // The existing model is changed in place before sending, so the new values
                    // stay in memory even if the send later fails.
                    SaveProcess(ModelToContact(existingEmergencyContact));
                }
            });
        }

        /// <summary>
        /// Sends the contact as an add or an update. Non-supervisors use EmployeeContactsUpdateTask
        /// with PostSave as its callback; supervisors convert the contact and call
        /// EmergencyContactsTask on a thread-pool thread.
        /// </summary>
        void SaveProcess(Model contact)
        {
            TaskType taskType = (emergencyContactViewType == EmergencyContactViewType.Add
                ? TaskType.Add : TaskType.Update);

            CustomProgressDialog progressDialog = null;

            if (!IsSupervisor)
            {
                var message = new EmployeeContactsUpdateTask(this, taskType, PostSave);
                message.Execute(UserName, Password, GlobalContext.UserType, contact.Serialize());
            }
            else
            {
                // The mobile model is converted to the proxy contact type before leaving the UI
                // thread.
                var swagProxyContact = EmergencyContactsTask.MobileContactToSwagProxyContact(contact);

                // The await runs on a thread-pool thread, so every dialog change is posted back
                // through RunOnUiThread.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    try
                    {
                        string progressMessage = taskType == TaskType.Update
                            ? "Updating. Please wait..." : "Adding Contact In Progress...";

                        RunOnUiThread(() =>
                        {
                            progressDialog = new CustomProgressDialog(this, progressMessage);
                            progressDialog.Show();
                        });

                        // ConfigureAwait(false) keeps the continuation off the UI thread, so the
                        // code that follows runs on a pool thread.
                        var result = await EmergencyContactsTask.UpdateEmergencyContacts(
                            swagProxyContact, svSelectedEmployeeId, PostSave).ConfigureAwait(false);

                        // A result whose text begins with "Error" counts as a failure and is
                        // re-thrown, which sends it to the same retry handling as an exception.
                        if (!result.ToString().StartsWith("Error"))
                        {
                            RunOnUiThread(() => progressDialog.Dismiss());
                            PostSave();
                        }
                        else
                        {
                            throw new Exception(result.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        RunOnUiThread(() =>
                        {
                            progressDialog.Dismiss();

                            CustomMessageBox errorMessageBox = null;
                            errorMessageBox = new CustomMessageBox(
                                this,
                                "Error",
                                "Server Communication Error!",
                                CustomMessageBox.MessageType.Error,
                                showCancelButton: true, showOkButton: true, showNeutralButton: false,

                                cancelButtonText: "Cancel",
                                okButtonText: "Try Again",
                                cancelEvent: Finish, okEvent: () =>
                                {
                                    errorMessageBox.Close();
                                    SaveProcess(contact);
                                });
                            errorMessageBox.Show();
                        });

                        // Each failure is logged with this method's name before the user chooses
                        // to retry or cancel.
                        DataContext.SaveException<Exception, string>("EmergencyContactEditActivity.SaveProcess", ex, "");
                        Console.WriteLine(ex.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Checks the fields in order and stops at the first failure, so only one error box shows
        /// at a time. It returns true only when every check passes.
        /// </summary>
        bool ValidateContact()
        {
            if (emergencyContactViewType == EmergencyContactViewType.View)
            {
                return false;
            }

            // Whitespace-only names fail as well, for example "  ".
            if (string.IsNullOrWhiteSpace(firstNameTextView.Text))
            {
                messageBox = new CustomMessageBox(
                    this,
                    "Contact Error",
                    $"No first name entered for contact. Full name required for contact.",
                    CustomMessageBox.MessageType.Error,
                    showCancelButton: false, showOkButton: true, showNeutralButton: false,

                    cancelButtonText: "",
                    okButtonText: "OK",
                    cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                    {
                        messageBox.Close();
                    });
                messageBox.Show();
                return false;
            }

            if (string.IsNullOrWhiteSpace(lastNameTextView.Text))
            {
                messageBox = new CustomMessageBox(
                    this,
                    "Contact Error",
                    $"No last name entered for contact. Full name required for contact.",
                    CustomMessageBox.MessageType.Error,
                    showCancelButton: false, showOkButton: true, showNeutralButton: false,

                    cancelButtonText: "",
                    okButtonText: "OK",
                    cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                    {
                        messageBox.Close();
                    });
                messageBox.Show();
                return false;
            }

            // The pattern has no anchors, so it passes when any part of the text matches, such as
            // "(555) 123-4567", "555-123-4567" or "555 123 4567". "555-1234" fails because it has
            // only seven digits. An empty field is not checked.
            if (!Regex.IsMatch(mobilePhoneNumberEditText.Text, @"\(?\d{3}\)?-? *\d{3}-? *-?\d{4}") &&
                !string.IsNullOrWhiteSpace(mobilePhoneNumberEditText.Text))
            {
                messageBox = new CustomMessageBox(
                    this,
                    "Contact Error",
                    $"Invalid phone number entered for mobile phone, please review, make appropriate changes, and try again.",
                    CustomMessageBox.MessageType.Error,
                    showCancelButton: false, showOkButton: true, showNeutralButton: false,

                    cancelButtonText: "",
                    okButtonText: "OK",
                    cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                    {
                        messageBox.Close();
                    });
                messageBox.Show();
                return false;
            }

            // Uses the same ten-digit pattern and empty-field skip as the mobile phone check.
            if (!Regex.IsMatch(homePhoneNumberEditText.Text, @"\(?\d{3}\)?-? *\d{3}-? *-?\d{4}") &&
               !string.IsNullOrWhiteSpace(homePhoneNumberEditText.Text))
            {
                messageBox = new CustomMessageBox(
                    this,
                    "Contact Error",
                    $"Invalid phone number entered for home phone, please review, make appropriate changes, and try again.",
                    CustomMessageBox.MessageType.Error,
                    showCancelButton: false, showOkButton: true, showNeutralButton: false,

                    cancelButtonText: "",
                    okButtonText: "OK",
                    cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                    {
                        messageBox.Close();
                    });
                messageBox.Show();
                return false;
            }

            // Uses the same ten-digit pattern and empty-field skip as the mobile phone check.
            if (!Regex.IsMatch(workPhoneNumberTextView.Text, @"\(?\d{3}\)?-? *\d{3}-? *-?\d{4}") &&
              !string.IsNullOrWhiteSpace(workPhoneNumberTextView.Text))
            {
                messageBox = new CustomMessageBox(
                    this,
                    "Contact Error",
                    $"Invalid phone number entered for work phone number, please review, make appropriate changes, and try again.",
                    CustomMessageBox.MessageType.Error,
                    showCancelButton: false, showOkButton: true, showNeutralButton: false,

                    cancelButtonText: "",
                    okButtonText: "OK",
                    cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                    {
                        messageBox.Close();
                    });
                messageBox.Show();
                return false;
            }

            if (!Regex.IsMatch(emailEditText.Text, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$") &&
            !string.IsNullOrWhiteSpace(emailEditText.Text))
            {
                messageBox = new CustomMessageBox(
                         this,
                         "Contact Error",
                         $"Invalid email adress entered. Please review, make appropriate changes, and try again.",
                         CustomMessageBox.MessageType.Error,
                         showCancelButton: false, showOkButton: true, showNeutralButton: false,

                         cancelButtonText: "",
                         okButtonText: "OK",
                         cancelEvent: () => { messageBox.Close(); }, okEvent: () =>
                         {
                             messageBox.Close();
                         });
                messageBox.Show();
                return false;
            }


            return true;
        }

        /// <summary>
        /// Copies a locally stored contact into the presentation model sent to the server, field by
        /// field. The relationship list comes from AvailableRelationship.
        /// </summary>
        Model ModelToContact(EmployeeContactModel model)
        {
            var model2 = new Model();
            model2.Address1 = model.Address1;
            model2.Address2 = model.Address2;
            model2.AvalibleRelationShips = model.AvailableRelationship;
            model2.City = model.City;
            model2.Email = model.Email;
            model2.EmployeeContactID = model.EmployeeContactID;
            model2.EmployeeID = model.EmployeeID;
            model2.FirstName = model.FirstName;
            model2.HomePhone = model.HomePhone;
            model2.IsEmergency = model.IsEmergency;
            model2.LastName = model.LastName;
            model2.MobilePhone = model.MobilePhone;
            model2.ModifiedOn = model.ModifiedOn;
            model2.Notes = model.Notes;
            model2.RelationShipID = model.RelationshipID;
            model2.State = model.State;
            model2.WorkPhone = model.WorkPhone;
            model2.WorkPhoneExt = model.WorkPhoneExt;
            model2.Zip = model.Zip;
            return model2;
        }

        /// <summary>
        /// Screen modes. Add starts with empty fields and creates a record, Update edits a loaded
        /// contact, and View makes the right button act as Edit.
        /// </summary>
        public enum EmergencyContactViewType
        {
            View,
            Add,
            Update
        }

        /// <summary>
        /// The two jobs of the right header button: Save runs validation and sending, and Edit
        /// rebuilds the screen through Initialize.
        /// </summary>
        enum RightButtonKind
        {
            Save,
            Edit
        }


    }
}
