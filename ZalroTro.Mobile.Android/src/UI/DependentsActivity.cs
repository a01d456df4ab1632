namespace ZalroTro.Mobile.Android.UI
{
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Preferences;
    using global::Android.Support.V4.Content;
    using global::Android.Support.V7.Widget;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;
    using ZalroTro.Mobile.Android.BackgroundTasks;
    using ZalroTro.Mobile.Android.Classes;
    using ZalroTro.Mobile.Android.DataAdapters;
    using ZalroTro.Mobile.Android.Tools;
    using ZalroTro.Mobile.Android.UI.Activities;
    using ZalroTro.Mobile.Android.UI.Tools;
    using ZalroTro.Mobile.Android.UI.Tools.Overlays;
    using ZalroTro.Mobile.Shared;
    using ZalroTro.Mobile.Shared.BackgroundTasks;
    using ZalroTro.Mobile.Shared.DataAccess;
    using ZalroTro.Mobile.Shared.Models;
    using ZalroTro.Mobile.Shared.SwagProxy;
    using Com.Telerik.Widget.List;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using ZalroTro.Mobile.Android.UI.Activities;
    using static ZalroTro.Mobile.Android.Classes.CustomMessageBox;

    /// <summary>
    /// This class is the dependents activity. It is where SV and employees 
    /// are able to manage dependents.
    /// </summary>
    [Activity(Label = nameof(DependentsActivity), Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DependentsActivity : Activity
    {
        /// <summary>
        /// The type shown here documents a dependents screen where supervisors and employees manage
        /// dependents. Supervisors load the selected employee's dependents from the server;
        /// employees use the locally stored list.
        /// </summary>
        private Button backButton;
        private Button syncButton;
        private RadListView dependentsListView;
        private CustomMessageBox messageBox;
        private ImageView progressBar;
        private CustomProgressDialog progressDialog;
        private AnimationDrawable progressAnimationDrawable;
        private RelativeLayout addButton;
        private int SVSelectedEmployeeId = 0;
        private string employeeName;
        private List<EmployeeDependent> swagDependentList;
        private List<Presentation.Mobile.EmployeeDependent> dependentsList;
        private EmployeeDependentGetResponse results;
        private RadListViewSwipeListener listViewListener;
        private TextView EmptyDependents;

        /// <summary>
        /// Called when [create].
        /// </summary>
        /// <param name="savedInstanceState">State of the saved instance.</param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.dependents_activity);

            // Missing extra yields 0. The value is forwarded unchanged to the add and detail
            // screens and to the supervisor fetch.
            SVSelectedEmployeeId = Intent.GetIntExtra("EmployeeID", 0);

            // Only used in the supervisor empty-list message, so it may be null for employees.
            employeeName = Intent.GetStringExtra("EmployeeName");

            // Initialize must run before FontSetup, because FontSetup uses backButton, which is
            // assigned in Initialize.
            this.Initialize();

            this.FontSetup();
        }

        // <summary>
        // This method simply sets up the fonts of the text inside our form.
        // </summary>
        private void FontSetup()
        {
            var headerLabel = FindViewById<TextView>(Resource.Id.dependents_header_text_view);
            var txt_DependentHeading = FindViewById<TextView>(Resource.Id.txt_DependentHeading);
            // EmptyDependents is assigned here and toggled by ReloadView. OnCreate finishes before
            // OnResume triggers the first sync, so it is set by then.
            EmptyDependents = FindViewById<TextView>(Resource.Id.empty_dependents);
            var txt_NoDependents = FindViewById<TextView>(Resource.Id.txt_NoDependents);

            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            headerLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txt_DependentHeading.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EmptyDependents.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txt_NoDependents.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // Non-supervisors keep the layout's own empty text.
            if (GlobalContext.IsSupervisor)
                EmptyDependents.Text = employeeName + " does not have any dependents. " + "\n" + 
                                       "Tap the plus (+) button to add a new dependent.";
        }

        /// <summary>
        /// Called when [resume].
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // Syncing on every resume refreshes the list after returning from the add, detail or
            // edit screens.
            this.SyncDependents();
        }

        /// <summary>
        /// This method sets up our activity, and needs to run on the UI thread.
        /// </summary>
        private void Initialize()
        {
            Helper.ActionWrapper(this, () =>
            {
                this.progressBar = FindViewById<ImageView>(Resource.Id.progressBar);
                this.backButton = FindViewById<Button>(Resource.Id.back_button);
                this.syncButton = FindViewById<Button>(Resource.Id.sync_button);
                this.addButton = FindViewById<RelativeLayout>(Resource.Id.add_dependent);

                this.dependentsListView = FindViewById<RadListView>(Resource.Id.dependents_list_view);
                // Removing before adding keeps the tap handler attached once, even if Initialize
                // runs again.
                this.dependentsListView.ItemClick -= this.DependentsListView_FrontViewClicked;
                this.dependentsListView.ItemClick += this.DependentsListView_FrontViewClicked;
                this.dependentsListView.AddItemDecoration(new ItemDecorationRecyclerView(true, true));

                //Here we setup the RadListView for swiping functionality.
                var behavior = new Com.Telerik.Widget.List.SwipeExecuteBehavior();
                this.dependentsListView.AddBehavior(behavior);
                // Caps how far a row can be dragged in either direction to reveal its back view.
                behavior.SwipeLimitStart = -350;
                behavior.SwipeLimitEnd = 350;
                // The listener's swipe flag is read in DependentsListView_FrontViewClicked, so a
                // swipe is not also treated as a tap.
                this.listViewListener = new RadListViewSwipeListener(this);
                behavior.AddListener(this.listViewListener);

                //This is used for our animation icon
                this.progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.anim);
                this.progressBar.SetImageDrawable(this.progressAnimationDrawable);
                this.progressAnimationDrawable.Start();

                //Setup our event handlers.
                this.backButton.Click += (a, b) =>
                {
                    // Each button action goes through Helper.Debounce with 350, so rapid repeated
                    // taps do not stack activities or syncs.
                    Helper.Debounce(() =>
                    {
                        this.Finish();
                    }, 350);
                };

                this.syncButton.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        this.SyncDependents();
                    }, 350);
                };

                this.addButton.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        var intent = new Intent();

                        intent.SetClass(this, typeof(UI.Activities.DependentEditActivity));
                        // View type 1 is used here for adding; the detail intent uses 0.
                        intent.PutExtra("EmployeeDependentViewType", 1);
                        intent.PutExtra("EmployeeID", SVSelectedEmployeeId);

                        this.StartActivity(intent);
                    }, 350);
                };
            });

        }

        /// <summary>
        /// This method deletes a dependent after confirmation dialog.
        /// </summary>
        /// <param name="dep">The dep.</param>
        private void DeleteProcess(ZalroTro.Presentation.Mobile.EmployeeDependent dep)
        {
            // Show progress dialog
            RunOnUiThread(() =>
            {
                // The dialog is created on the UI thread, but the delete itself runs on a pool
                // thread below.
                this.progressDialog = new CustomProgressDialog(this, "Deleting Dependent In Progress...");
                this.progressDialog.Show();
            });

            // Run async operation to delete dependent
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                Action didSucceed = () =>
                {
                    // When calling the api to update, show dialog and then sync dependents after passed to sync call
                    RunOnUiThread(() =>
                    {
                        // Success dismisses the dialog and then shows the success box; the resync
                        // happens only after that box is confirmed.
                        UITools.SafelyDismissDialog(this, this.progressDialog);
                    });
                    PostDeleteDependent();
                };

                Action didFail = () =>
                {
                    RunOnUiThread(() =>
                    {
                        // Failure only dismisses the dialog; no message or retry is offered.
                        UITools.SafelyDismissDialog(this, this.progressDialog);
                    });
                };

                // this must pass the value of employeeDependentID now that we are passing the value of the delete using the int employeeDependentID
                int employeeDependedID = dep.EmployeeDependedID;

                await DependentsTasks.Delete(employeeDependedID, didSucceed: didSucceed, didFail: didFail);
            });
        }

        /// <summary>
        /// This method is fired when a dependent is deleted.
        /// </summary>
        /// <param name="position">The position.</param>
        public void DependentsListView_BackViewClicked(int position)
        {
            Helper.Debounce(() =>
            {
                // The item is looked up when the debounced action runs, using the position the
                // swipe reported.
                var dep = (((RecyclerView)this.dependentsListView).GetAdapter() as DependentsListAdapter).GetItemAtPosition(position);

                // Ask if users want to delete dependents
                this.messageBox = new CustomMessageBox(this, "Delete Dependent", "Would you like to delete <b>" + dep.FirstName + " " + dep.LastName + "</b> as a dependent?", CustomMessageBox.MessageType.Question, true, true, false, "No", "Yes", false, () =>
                {
                    // "No" only closes the box; the dependent stays.
                    this.messageBox.Close();
                }, () =>
                {
                    this.messageBox.Close();
                    // The box is closed before deleting so the progress dialog is not stacked
                    // under it.
                    this.DeleteProcess(dep);
                });

                this.messageBox.Show();
            }, 350);
        }

        /// <summary>
        /// This method is called after deleting 
        /// a dependent to show a success message.
        /// </summary>
        private void PostDeleteDependent()
        {
            RunOnUiThread(() =>
            {
                this.messageBox = new CustomMessageBox(this, "Success", "Dependent successfully deleted.", CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false, () =>
                {
                    this.messageBox.Close();
                }, () =>
                {
                    this.messageBox.Close();
                    // Only the second button reloads the list; the first just closes the box.
                    this.SyncDependents();
                });

                this.messageBox.Show();
            });
        }

        /// <summary>
        /// This will reload our adapter for the list view after
        /// the scanner is finished. It will check if there is anything
        /// to show in the UI first.
        /// </summary>
        private void ReloadView()
        {
            this.RunOnUiThread(() =>
            {
                // Employees read the local store filled by the employee sync. Supervisors convert
                // the list fetched in Sync.
                if (!GlobalContext.IsSupervisor)
                    dependentsList = DataContext.GetEmployeeDependentsList();
                else
                {
                    dependentsList = DependentsTasks.SwagDependentListToModel(swagDependentList);
                }

                // An empty list still gets a new adapter below, so stale rows are cleared and the
                // empty message shows instead.
                if (dependentsList.Any())
                {
                    EmptyDependents.Visibility = ViewStates.Gone;
                }
                else
                {
                    EmptyDependents.Visibility = ViewStates.Visible;
                }
                var Display = this.WindowManager.DefaultDisplay;
                var Metrics = new DisplayMetrics();
                Display.GetMetrics(Metrics);
                // The swipe back-view callback is handed to the adapter, which routes deletes to
                // DependentsListView_BackViewClicked.
                var listAdapter = new DependentsListAdapter(this, dependentsList, this.DependentsListView_BackViewClicked);
                this.dependentsListView.SetAdapter(listAdapter);
            });
        }

        /// <summary>
        /// This method is fired when a dependent is taped on.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        public void DependentsListView_FrontViewClicked(object sender, RadListView.ItemClickEventArgs e)
        {
            ThreadPool.QueueUserWorkItem(o =>
            Helper.Debounce(() =>
            {
                // A tap that ends a swipe must not open the detail screen.
                if (!this.listViewListener.swipe)
                {
                    var dep = (((RecyclerView)this.dependentsListView).GetAdapter() as DependentsListAdapter).GetItemAtPosition(e.P0);

                    var intent = new Intent();

                    intent.SetClass(this, typeof(DependentDetailActivity));
                    intent.PutExtra("EmployeeDependentViewType", 0);
                    // The dependent travels as JSON because intent extras carry strings, not model
                    // objects.
                    intent.PutExtra("EmployeeDependent", JsonConvert.SerializeObject(dep));
                    intent.PutExtra("EmployeeID", SVSelectedEmployeeId);

                    this.StartActivity(intent);
                }
                else
                {

                }
            }, 350));
        }

        /// <summary>
        /// This method syncs our dependents when we refresh.
        /// This method will run on a background thread.
        /// </summary>
        private void SyncDependents()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Helper.ActionWrapper(this, async () =>
                {
                    if (AppStatusTools.IsOnline())
                    {                        
                        // A null LastUpdate means the module has never synced. That case gets a
                        // blocking dialog; later syncs show only the small spinner in place of the
                        // sync button.
                        var systemModule = DataContext.GetSystemModule(SystemModuleType.DependantModule);

                        if (systemModule.LastUpdate == null)
                        {
                            this.RunOnUiThread(() =>
                            {
                                this.progressDialog = new CustomProgressDialog(this, "Loading Data First Time In Progress...");
                                this.progressDialog.Show();
                            });
                        }
                        else
                        {
                            this.RunOnUiThread(() =>
                            {
                                this.syncButton.Visibility = ViewStates.Invisible;
                                this.progressBar.Visibility = ViewStates.Visible;
                            });

                        }                       

                        // DidSucceed or DidFail, called from within Sync, restore the sync button
                        // and spinner and dismiss the dialog.
                        await Sync().ConfigureAwait(false);


                    }
                    else
                    {
                        // Offline, the view is rebuilt only when the local store has rows;
                        // otherwise the screen is left as it was.
                        var formList = DataContext.GetEmployeeDependentsList();

                        //check to see if we have dependents stored offline.
                        if (formList.Any())
                            this.ReloadView();
                    }
                });
            });
        }

        /// <summary>
        /// This method syncs our dependents from api for SV or local for employee.
        /// </summary>
        private async System.Threading.Tasks.Task Sync()
        {            
            // Employees sync into the local store; the success callback then reloads from that
            // store.
            if (!GlobalContext.IsSupervisor)
                await ZalroTro.Mobile.Android.BackgroundTasks.DependentsTasks.Sync(didSucceed: this.DidSucceed, didFail: this.DidFail).ConfigureAwait(false);
            else
            {
                // for SV module
                // call async call to get the results of dependents
                var offset = new DateTime(2000, 01, 01);
                var succeeded = false;
                results = await Android.BackgroundTasks.DependentsTasks.GetDependents(SVSelectedEmployeeId, offset, didSucceed: () => { succeeded = true; }, didFail: this.DidFail).ConfigureAwait(false);



                //If results are valid then pass the list to make UI call to refresh list and display it accordingly
                if (results != null)
                {

                    // A null result leaves the previously fetched list in place for ReloadView.
                    swagDependentList = results.Dependents;

                }

                // The UI is refreshed only after the fetched list has been stored.
                if (succeeded)
                    this.DidSucceed();
            }
                
        }

        /// <summary>
        /// Called when [fail].
        /// </summary>
        private void DidFail()
        {
            RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(this, this.progressDialog);
                // Restores the sync button and hides the spinner, whichever of the two
                // SyncDependents showed.
                this.syncButton.Visibility = ViewStates.Visible;
                this.progressBar.Visibility = ViewStates.Invisible;
                this.messageBox = new CustomMessageBox(this, "Error Syncing Dependents", "There was an error syncing dependatns. Would you like to try again?", CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false, () =>
                {
                    this.messageBox.Close();
                }, () =>
                {
                    this.messageBox.Close();
                    // "Yes" restarts the whole sync, including the online check and progress UI.
                    this.SyncDependents();
                });
                this.messageBox.Show();
            });
        }

        /// <summary>
        /// This method is called when a sync succeeds and it will update the UI.
        /// </summary>
        private void DidSucceed()
        {
            this.RunOnUiThread(() =>
            {
                UITools.SafelyDismissDialog(this, this.progressDialog);
                this.syncButton.Visibility = ViewStates.Visible;
                this.progressBar.Visibility = ViewStates.Invisible;
                // ReloadView posts to the UI thread itself, so calling it from here is also valid.
                this.ReloadView();
            });
        }
    }
}
