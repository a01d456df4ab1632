/*
 * Shows an employee's emergency contacts from the local SQLite table and lets the user add, open
 * or delete them. OnCreate works out the employee id, binds views, wires handlers and fonts;
 * OnResume and the sync button both go through SyncContacts, which either shows local data and
 * then runs a sync task that redraws the list when done, or, for supervisors, fetches through
 * EmergencyContactsTask and keeps the relationship list. SetupEmergencyContactsListView reads the
 * table on a pool thread and rebuilds the adapter on the UI thread. Swiping a row exposes a delete
 * action that asks for confirmation, runs the delete task, removes the local record and resyncs
 * once the success dialog is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Widget;
using Com.Telerik.Widget.Input;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using SQLite;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "EmergencyContactActivity",
              Theme = "@android:style/Theme.NoTitleBar",
              ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class EmergencyContactActivity : Activity
    {
        #region Variables
        public ImageView refreshProgress;
        public Button syncButton;

        Button backButton;
        RadListView emergencyContactListView;
        AnimationDrawable progressAnimationDrawable;
        RelativeLayout addButton;
        int employeeId;
        /// <summary>
        /// Assigned only in the supervisor branch of SyncContacts; on the other path it stays null
        /// here and is serialized as such into the detail intent.
        /// </summary>
        List<LookupEntity2> employeeRelationships;
        TextView EmptyEmergencyContacts;
        TextView ecHeaderTextView;
        TextView addNewContactTV;
        String employeeName;
        List<EmployeeContactModel> employeeContactsList;
        CustomMessageBox messageBox;
        RadListViewSwipeListener listViewListener;
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Helper.ActionWrapper(this, () =>
            {
                SetContentView(Resource.Layout.emergency_contact);

                // Get employee ID from Intent that launched this activity
                var employeeIdFromIntent = Intent.GetIntExtra("EmployeeID", 0);
                employeeName = Intent.GetStringExtra("EmployeeName");
                // A missing extra reads as 0, so 0 means "not supplied": for example, with no
                // EmployeeID extra the id comes from PresentationManager.SelectedEmployeeID
                // instead.
                employeeId = employeeIdFromIntent != 0 ? employeeIdFromIntent : GlobalContext.PresentationManager.SelectedEmployeeID;
                // SetupLayout must run first, because SetupActions and FontSetup dereference the
                // view fields it assigns and would throw a NullReferenceException otherwise.
                SetupLayout();
                SetupActions();
                FontSetup();
            });
        }

        private void FontSetup()
        {
            // The same view as syncButton, looked up again as a TextView just to set its font.
            var changeEmployeeButton = FindViewById<TextView>(Resource.Id.syncButton);
            changeEmployeeButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            EmptyEmergencyContacts.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            ecHeaderTextView.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            addNewContactTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on first show and again on each return from the add, edit or detail screens, so
            // changes made there appear in the list.
            SyncContacts();
        }

        private void SetupActions()
        {
            backButton.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    Finish();
                });
            };

            syncButton.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    SyncContacts();
                });
            };

            addButton.Click += (sender, e) =>
            {
                Helper.Debounce(() =>
                {
                    Intent emergencyContactViewIntent = new Intent();
                    emergencyContactViewIntent.SetClass(this, typeof(EmergencyContactEditActivity));

                    // Add mode carries only the employee id; no contact is passed.
                    emergencyContactViewIntent.PutExtra("EmergencyContactViewType", (int)ViewHandler.Add);
                    emergencyContactViewIntent.PutExtra("EmployeeID", employeeId);
                    StartActivity(emergencyContactViewIntent);
                });
            };

        }

        private void SetupLayout()
        {
            refreshProgress = FindViewById<ImageView>(Resource.Id.refreshProgress);
            backButton = FindViewById<Button>(Resource.Id.backButton);
            syncButton = FindViewById<Button>(Resource.Id.syncButton);
            // The tappable add area is the layout with id saveButton, while the view with id
            // addButton is its label text.
            addButton = FindViewById<RelativeLayout>(Resource.Id.saveButton);
            emergencyContactListView = FindViewById<RadListView>(Resource.Id.emergencyContactListView);
            EmptyEmergencyContacts = FindViewById<TextView>(Resource.Id.EmptyEmergencyContacts);
            ecHeaderTextView = FindViewById<TextView>(Resource.Id.titleHeader);
            addNewContactTV = FindViewById<TextView>(Resource.Id.addButton);

            // The cast requires the drawable resource to be an AnimationDrawable; starting it here
            // keeps the spinner moving from the first frame.
            progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.progressAnimation);
            refreshProgress.SetImageDrawable(progressAnimationDrawable);
            progressAnimationDrawable.Start();

            emergencyContactListView.AddItemDecoration(new ItemDecorationRecyclerView(true, true, false));

            SwipeExecuteBehavior swipe = new SwipeExecuteBehavior();
            emergencyContactListView.AddBehavior(swipe);
            // The limits allow a swipe in either direction, up to 350 in each.
            swipe.SwipeLimitStart = -350;
            swipe.SwipeLimitEnd = 350;
            listViewListener = new RadListViewSwipeListener(this);
            swipe.AddListener(listViewListener);

            // Only supervisors get this message naming the employee; if employeeName is null the
            // text starts with " does not have...". Everyone else sees the text from the layout.
            if (GlobalContext.IsSupervisor)
                EmptyEmergencyContacts.Text = employeeName + " does not have any emergency contacts. \nTap the plus (+) button to add a new emergency contact.";
        }

        /// <summary>
        /// Reads every EmployeeContactModel row with no filter by employee, sorted by
        /// RelationshipID. ToList runs inside the using block so the rows are loaded before the
        /// connection is disposed.
        /// </summary>
        List<EmployeeContactModel> GetContactsList()
        {
            using (SQLiteConnection dataContextConnection = new DataContext().GetDataContextConnection())
            {
                TableQuery<EmployeeContactModel> query = dataContextConnection.Table<EmployeeContactModel>();
                query = query.OrderBy(y => y.RelationshipID);
                return query.ToList();
            }
        }

        /// <summary>
        /// The contact is looked up once, by the swiped position, and captured so the dialog and
        /// delete callbacks keep working on that same record.
        /// </summary>
        public void EmergencyContactListView_BackViewClicked(int position)
        {
            Helper.Debounce(() =>
            {
                var contact = ((EmergencyContactListAdapter)emergencyContactListView.GetAdapter()).GetItemByPosition(position);
                // The first callback is the "No" button, which only closes the dialog; the second
                // is "Yes", which starts the delete.
                messageBox = new CustomMessageBox(this, "Delete Emergency Contact",
                    "Would you like to delete <b>" + contact.FirstName + " " + contact.LastName + "</b> as an emergency contact?", CustomMessageBox.MessageType.Question, true, true, false, "No", "Yes", false, () =>
                    {
                        messageBox.Close();
                    }, () =>
                    {
                        messageBox.Close();

                        // The callback removes the local row by EmployeeContactID before the
                        // success dialog, so the next sync no longer lists it.
                        EmployeeContactsDeleteTask task = new EmployeeContactsDeleteTask(this, () =>
                        {
                            DataContext.DeleteEmployeeContactRecords(new[] { contact.EmployeeContactID });
                            PostDeleteContact();
                        });
                        task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, contact.EmployeeContactID);
                    }, null);
                messageBox.Show();
            });
        }

        private void EmergencyContactListView_FrontViewClicked(object sender, RadListView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                // P0 is the clicked item's position in the adapter.
                EmployeeContactModel contact = ((EmergencyContactListAdapter)emergencyContactListView.GetAdapter()).GetItemByPosition(e.P0);
                Intent emergencyContactViewIntent = new Intent();
                emergencyContactViewIntent.SetClass(this, typeof(EmergencyContactDetailActivity));
                emergencyContactViewIntent.PutExtra("EmergencyContactViewType", (int)ViewHandler.View);
                // Intent extras carry strings, so the contact and the relationship list travel as
                // JSON for the detail screen to deserialize.
                emergencyContactViewIntent.PutExtra("EmergencyContact", JsonConvert.SerializeObject(contact));
                emergencyContactViewIntent.PutExtra("EmployeeID", employeeId);
                emergencyContactViewIntent.PutExtra("EmployeeRelationshipsList", JsonConvert.SerializeObject(employeeRelationships));
                StartActivity(emergencyContactViewIntent);
            });
        }

        void PostDeleteContact()
        {
            messageBox = new CustomMessageBox(this, "Success", "Emergency Contact successfully deleted.", CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false, () =>
            {
                messageBox.Close();
            },
            () =>
            {
                messageBox.Close();
                // Only the OK button resyncs; the list refreshes once the user acknowledges the
                // deletion.
                SyncContacts();
            }, null);
            messageBox.Show();
        }

        void SetupEmergencyContactsListView()
        {
            // The database read happens on a pool thread; the visibility and adapter changes are
            // posted back with RunOnUiThread because views may only be touched on the UI thread.
            ThreadPool.QueueUserWorkItem(v => Helper.ActionWrapper(this, () =>
            {
                employeeContactsList = GetContactsList();
                RunOnUiThread(() =>
                {
                    // An empty result shows the placeholder text; any rows hide it.
                    if (employeeContactsList.Any())
                    {
                        EmptyEmergencyContacts.Visibility = global::Android.Views.ViewStates.Gone;
                    }
                    else
                    {
                        EmptyEmergencyContacts.Visibility = global::Android.Views.ViewStates.Visible;
                    }

                    global::Android.Views.Display display = WindowManager.DefaultDisplay;
                    global::Android.Util.DisplayMetrics outMetrics = new global::Android.Util.DisplayMetrics();
                    display.GetMetrics(outMetrics);

                    // A fresh adapter over the new list replaces the old one on every refresh, and
                    // it calls back to EmergencyContactListView_BackViewClicked for deletes.
                    EmergencyContactListAdapter emergencyContactListAdapter = new EmergencyContactListAdapter(this, employeeContactsList, EmergencyContactListView_BackViewClicked);
                    emergencyContactListView.SetAdapter(emergencyContactListAdapter);
                });
                // Removing before adding keeps exactly one handler attached; without it each
                // refresh would add another, and one tap would open the detail screen several
                // times.
                emergencyContactListView.ItemClick -= EmergencyContactListView_FrontViewClicked;
                emergencyContactListView.ItemClick += EmergencyContactListView_FrontViewClicked;
            }));
        }

        void SyncContacts()
        {
            if (!GlobalContext.IsSupervisor)
            {
                // Shows whatever is cached right away; the sync task then calls
                // SetupEmergencyContactsListView again when it completes, so the list is drawn
                // twice.
                SetupEmergencyContactsListView();

                EmployeeContactsSyncTask task = new EmployeeContactsSyncTask(this, SetupEmergencyContactsListView);
                task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, employeeId);
            }
            else
            {
                // The supervisor path hands SetupEmergencyContactsListView to GetEmergencyContacts
                // as its callback and stores the returned Relationships for use when a contact is
                // opened.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                var empList = GetContactsList();
                var offset = new DateTime(2000, 1, 1);
                EmployeeEmergencyContactGetResponse result = await EmergencyContactsTask.GetEmergencyContacts(employeeId, offset, SetupEmergencyContactsListView).ConfigureAwait(false);
                employeeRelationships = result.Relationships;
                });
            }
        }
    }
}
