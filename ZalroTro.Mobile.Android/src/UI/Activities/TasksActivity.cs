using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Com.Telerik.Widget.List;
using Com.Telerik.Android.Common;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Shared.Tools;
using System.Threading;
using SystemTask = ZalroTro.Mobile.Android.UI.Tools.SystemTask;

namespace ZalroTro.Mobile.Android.UI.Activities
{
    /// <summary>
    /// Refreshed version for the new tasks page. Pulls the user's tasks,
    /// displaying them grouped in a list. Also allows new
    /// to-do tasks to be added as well.
    /// </summary>
    [Activity(Label = "Tasks", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class TasksActivity : Activity
    {
        /// <summary>
        /// Start and finish entries are switched off, so only failures caught by CatchAndLog are
        /// logged.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("TasksActivity") { LogStart = false, LogFinish = false };

        TextView headertext;
        TextView EmptyTextView;
        /// <summary>
        /// Textview which represents the message of completed tasks
        /// </summary>
        TextView completedTasksMessageTV;
        Button backButton;
        Button filterSearchButton;
        EditText searchET;
        ImageButton addTaskIB;
        RadListView tasksELV;
        /// <summary>
        /// The dialog to display when the page begins the retrieval
        /// </summary>
        CustomProgressDialog dialog;
        /// <summary>
        /// The boolean value of whether or not the page is in edit mode.
        /// Cannot swipe in edit mode.
        /// </summary>
        bool isEditMode = false;
        /// <summary>
        /// Global variable of the typed list for validity purposes
        /// </summary>
        List<SystemTaskTodo> taskList;
        /// <summary>
        /// Global variable used to forced tasks to immediately load
        /// </summary>
        public static bool forceLoad = false;


        /// <summary>
        /// Search text changes are collapsed to at most a leading and a trailing run within each
        /// one-second window, so fast typing does not rebuild the list on every keystroke.
        /// </summary>
        private LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

        public static ZalroTro.Mobile.Android.UI.Views.DataAdapters.TasksExpandableDataAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            logger.CatchAndLog(new { savedInstanceState }, () =>
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.TasksLayout);
            });

            // Each setup step is wrapped on its own, so a failure in one is logged and the next
            // still runs. SetupActions and SetupFonts use views found in SetupValuesAndLayout, so
            // if that step fails they fail too and are logged.
            logger.CatchAndLog(new { savedInstanceState }, SetupValuesAndLayout);
            logger.CatchAndLog(new { savedInstanceState }, SetupActions);
            logger.CatchAndLog(new { savedInstanceState }, SetupFonts);
        }

        /// <summary>
        /// Forced sync mechanism
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // If the flag is already set when the activity is first created, this starts a second
            // sync alongside the one begun in SetupValuesAndLayout. Clearing the flag means one
            // reload per request.
            if (forceLoad)
            {
                Sync();
                forceLoad = false;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The flag and adapter are static and outlive this instance. Clearing them stops a
            // later instance from inheriting a pending reload, and the static adapter no longer
            // holds this activity's views.
            forceLoad = false;
            if(adapter != null)
            {
                adapter.views = null;
            }
        }

        /// <summary>
        /// Links the XML components to class variables. Also creates the list instance.
        /// </summary>
        private void SetupValuesAndLayout()
        {
            headertext = (TextView)FindViewById(Resource.Id.tasksHeader);
            backButton = FindViewById<Button>(Resource.Id.tasksBackButton);
            addTaskIB = FindViewById<ImageButton>(Resource.Id.tasksAddButton);
            tasksELV = FindViewById<RadListView>(Resource.Id.aldDefaultReportListView);
            searchET = FindViewById<EditText>(Resource.Id.tasksSearchET);
            filterSearchButton = FindViewById<Button>(Resource.Id.tasksFilterSearchButton);
            EmptyTextView = (TextView)FindViewById(Resource.Id.tasksEmptyTextView);
            completedTasksMessageTV = (TextView)FindViewById(Resource.Id.tasksCompletedTasksMessageTextView);

            //Divider initialization
            DividerItemDecorator dividerDecoration = new DividerItemDecorator(ContextCompat.GetDrawable(this, Resource.Drawable.divider));
            tasksELV.AddItemDecoration(dividerDecoration);

            //Hide the filter button for now
            filterSearchButton.Visibility = ViewStates.Gone;

            //Add padding to the start of the search
            searchET.SetPadding(Helper.ConvertDpToPixel(this, 20), 0, 0, 0);

            //Change the hint text
            searchET.Hint = "Search a task";

            //Create the loading screen
            dialog = new CustomProgressDialog(this, "Loading tasks...");
            dialog.Show();

            //Begin a sync in the background
            Sync();
        }

        /// <summary>
        /// Begins the sync in the background. Pulls the user's tasks, converts them
        /// for the list and displays them, or shows the empty message when there are none.
        /// </summary>
        private void Sync()
        {

            // The fetch and conversion run off the UI thread. ConfigureAwait(false) keeps the
            // continuation on the pool, so every view change must go through RunOnUiThread.
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                //Query real API
                taskList = await UserTasks.GetSystemTasks().ConfigureAwait(false);

                // The conversion happens here on the background thread, so the UI callback only
                // binds the finished list.
                List<SystemTask> adapterList = SystemTask.FromSwagToJavaObj(taskList);

                //Communicate back to main thread
                RunOnUiThread(() =>
                {
                    //Check if the objects list is empty, if so notify the user they have no tasks and aren't done with this section
                    if (taskList.Any())
                    {
                        EmptyTextView.Visibility = ViewStates.Gone;
                        tasksELV.Visibility = ViewStates.Visible;

                        //Setup the list
                        adapter = new TasksExpandableDataAdapter(this, adapterList, isEditMode, () => Sync());

                        tasksELV.SetAdapter(adapter);

                        //Add the two different descriptors for each group item in the list
                        SystemTaskGroupDescriptor groupDescriptor = new SystemTaskGroupDescriptor();
                        // Grouping and sorting belong to the adapter instance, so each new adapter
                        // must get both descriptors again.
                        adapter.AddGroupDescriptor(groupDescriptor);
                        SystemTaskSortGroupDescriptor sortGroupDescriptor = new SystemTaskSortGroupDescriptor();
                        adapter.AddSortDescriptor(sortGroupDescriptor);


                        //Show the message
                        completedTasksMessageTV.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        // An empty result hides the list and the completed message, leaving only
                        // the empty-state text.
                        EmptyTextView.Visibility = ViewStates.Visible;
                        tasksELV.Visibility = ViewStates.Gone;
                        completedTasksMessageTV.Visibility = ViewStates.Gone;
                    }
                    // This runs in both branches, so the loading dialog closes whether or not
                    // tasks came back.
                    dialog?.Dismiss();
                });
            });
        }

        /// <summary>
        /// Creates listens from XML components
        /// </summary>
        private void SetupActions()
        {
            //Swipe behavior to access edit and delete options
            SwipeExecuteBehavior swipeBehavior = new SwipeExecuteBehavior();

            tasksELV.AddBehavior(swipeBehavior);

            //Change so the user cannot swipe backward
            swipeBehavior.SwipeLimitStart = -300;
            swipeBehavior.SwipeLimitEnd = 0;

            RadListViewSwipeListener listener = new RadListViewSwipeListener(this);
            swipeBehavior.AddListener(listener);

            //Disable the expanding/collapsing property on the list

            CollapsibleGroupsBehavior colons = new CollapsibleGroupsBehavior();
            tasksELV.AddBehavior(colons);
            CollapseListener collapseListener = new CollapseListener();
            colons.AddListener(collapseListener);
            // All groups start expanded.
            colons.ExpandAll();

            //Add Text Watcher listener to compare the textChange of the search and the current regex
            string tempSearchBox = "";
            // The captured last-searched text skips a rebuild when the throttled run sees the same
            // text as the previous search.
            searchET.TextChanged += (sender, e) =>
            {
                SearchThrottle.Execute(() =>
                {

                    // The throttled callback reads the EditText and replaces the adapter, so it is
                    // marshalled to the UI thread.
                    RunOnUiThread(() =>
                    {
                        if (!tempSearchBox.Equals(searchET.Text))
                        {
                            tempSearchBox = searchET.Text;
                            SearchTask(tempSearchBox);
                        }
                    });
                });
            };

            //Close the activity
            backButton.Click += (a, b) => { Helper.Debounce(Finish); };

            //Open the activity to create a new to-do task
            addTaskIB.Click += (a, b) => {
                Helper.Debounce(() =>
                {
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(AddTaskActivity));
                    StartActivity(intent);
                });
            };

            //Listen for clicks in the RadListView
            tasksELV.ItemClick += (clickedView, e) =>
            {
                Helper.Debounce(() =>
                {

                    //Don't count group headers
                    if (!adapter.IsGroupHeader(e.P0))
                    {
                        //Get the respective item associated with the click
                        SystemTask item = (SystemTask)adapter.GetItem(e.P0);

                        //Prepare to open the respective activity associated with the click
                        Intent intent = new Intent();
                        intent.PutExtra("userTaskID", item.UserTaskID.Value);
                        // isView opens AddTaskActivity on an existing task by its ID, instead of
                        // creating a new one.
                        intent.PutExtra("isView", true);
                        intent.SetClass(this, typeof(AddTaskActivity));
                        StartActivity(intent);
                    }
                });
            };
        }


        /// <summary>
        /// Filters the last synced list by case-insensitive substring on Title. For example,
        /// "safety" matches "Site Safety Check". An empty string matches every task. The list is
        /// rebuilt with a new adapter, just as in a sync.
        /// </summary>
        private void SearchTask(string search)
        {
            List<SystemTaskTodo> newList = new List<SystemTaskTodo>();

            for (int i = 0; i < taskList.Count; i++)
            {
                if (taskList.ElementAt(i).Title.ToLower().Contains(search.ToLower()))
                {
                    newList.Add(taskList.ElementAt(i));
                }
            }

            //Convert all tasks from swag to something java can use
            List<SystemTask> adapterList = SystemTask.FromSwagToJavaObj(newList);

            //Setup the list
            adapter = new TasksExpandableDataAdapter(this, adapterList, isEditMode, () => Sync());

            tasksELV.SetAdapter(adapter);

            //Add the two different descriptors for each group item in the list
            SystemTaskGroupDescriptor groupDescriptor = new SystemTaskGroupDescriptor();
            adapter.AddGroupDescriptor(groupDescriptor);
            SystemTaskSortGroupDescriptor sortGroupDescriptor = new SystemTaskSortGroupDescriptor();
            adapter.AddSortDescriptor(sortGroupDescriptor);
        }

        /// <summary>
        /// Modifies the default fonts of the XML components to improve aesthetics.
        /// </summary>
        private void SetupFonts()
        {
            //Change the font of the header
            headertext.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            searchET.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            EmptyTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            completedTasksMessageTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }
    }
}
