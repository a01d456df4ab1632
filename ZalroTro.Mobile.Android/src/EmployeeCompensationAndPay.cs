/*
 * Shows the job title and pay type from the local employee directory, plus a list of direct
 * deposits that ShowDirectDeposits always draws from the local database. SyncDirectDeposits draws
 * the stored rows, asks EmployeeDirectDepositTask to fetch the employee's deposits, and redraws
 * when its callback runs. OnResume calls it, so the list refreshes each time the screen comes back
 * to the front. Deletes and reorders go to the server first and end with another sync, so the list
 * reflects the database after the server round trip.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Com.Telerik.Widget.List;
using ZalroTro.Mobile.Android.BackgroundTasks;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using WebService;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// An employee's compensation (job title and pay type) and direct deposits. The deposits can
    /// be reordered by dragging, deleted by swiping, opened and added. "EmployeeID" names the
    /// employee; without it the signed-in employee is shown.
    /// </summary>
    [Activity(Label = "EmployeeCompensationAndPay",
              Theme = "@android:style/Theme.NoTitleBar",
              ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class EmployeeCompensationAndPay : Activity
    {
        /// <summary>
        /// Public, unlike the other views. UpdateDirectDepositSequence shows refreshProgress and
        /// hides syncButton, and the sync callback reverses that.
        /// </summary>
        public ImageView refreshProgress;
        public Button syncButton;

        private Button backButton;
        private RelativeLayout addButton;
        private RadListView directDepositListView;
        private TextView txtJobTitle, txtPayType, emptyDirectDeposits;
        private AnimationDrawable progressAnimationDrawable;
        /// <summary>
        /// Resolved once in OnCreate and used by every load, add and sync. An EmployeeID extra that
        /// is 0 or absent falls back to the selected employee.
        /// </summary>
        private int employeeId;
        /// <summary>
        /// Kept in a field so the button callbacks, which run after the box is built, can close it.
        /// </summary>
        private CustomMessageBox messageBox;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Helper.ActionWrapper(this, () =>
            {
                SetContentView(Resource.Layout.EmployeeCompensationAndPay);

                var employeeIdFromIntent = Intent.GetIntExtra("EmployeeID", 0);
                employeeId = employeeIdFromIntent != 0 ? employeeIdFromIntent : GlobalContext.PresentationManager.SelectedEmployeeID;

                refreshProgress = FindViewById<ImageView>(Resource.Id.refreshProgress);
                syncButton = FindViewById<Button>(Resource.Id.syncButton);
                backButton = FindViewById<Button>(Resource.Id.backButton);
                addButton = FindViewById<RelativeLayout>(Resource.Id.addButton);
                directDepositListView = FindViewById<RadListView>(Resource.Id.directDepositListView);
                txtJobTitle = FindViewById<TextView>(Resource.Id.txtJobTitle);
                txtPayType = FindViewById<TextView>(Resource.Id.txtPayType);
                emptyDirectDeposits = FindViewById<TextView>(Resource.Id.EmptyDirectDeposits);

                // The progress animation is started here and the view hidden until
                // UpdateDirectDepositSequence shows it.
                progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.progressAnimation);
                refreshProgress.SetImageDrawable(progressAnimationDrawable);
                progressAnimationDrawable.Start();
                refreshProgress.Visibility = ViewStates.Invisible;

                // Adds swipe behaviour to the deposit list. The delete question is opened by the
                // back-view callback that ShowDirectDeposits passes to the adapter.
                var swipe = new SwipeExecuteBehavior();
                directDepositListView.AddBehavior(swipe);
                swipe.SwipeLimitStart = -350;
                swipe.SwipeLimitEnd = 350;

                // A missing directory entry shows both fields empty instead of failing.
                var employee = DataContext.GetEmployeeFromDirectory(employeeId);
                txtJobTitle.Text = employee?.JobTitle ?? "";
                txtPayType.Text = employee?.PayType ?? "";

                backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                syncButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                emptyDirectDeposits.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                backButton.Click += (a, b) => Helper.Debounce(Finish);
                syncButton.Click += (a, b) => Helper.Debounce(SyncDirectDeposits);
                addButton.Click += (a, b) => Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(this, typeof(EmployeeDirectDepositDetail));
                    intent.PutExtra("EmployeeDirectDepositView", (int)ViewHandler.Add);
                    intent.PutExtra("EmployeeID", employeeId);
                    StartActivity(intent);
                });
                // The add button appears only for roles that hold the Edit action on
                // ISelfServiceCompensation.
                addButton.Visibility = Helper.IsAuthorizedWithAction("ISelfServiceCompensation", "Edit", GlobalContext.PresentationManager.RoleRights) ? ViewStates.Visible : ViewStates.Gone;
            });
        }

        protected override void OnResume()
        {
            // Runs after OnCreate and again whenever the user comes back, for example from
            // EmployeeDirectDepositDetail after saving. This is how a new or edited deposit
            // appears in the list.
            base.OnResume();
            SyncDirectDeposits();
        }

        /// <summary>
        /// Shows the stored deposits at once, then again after the shown employee's deposits are
        /// fetched.
        /// </summary>
        private void SyncDirectDeposits()
        {
            // Drawing before the fetch shows the stored rows without waiting for the network.
            ShowDirectDeposits();
            // The returned value is discarded and the callback is the only continuation.
            // RunOnUiThread is used because views may only be touched on the UI thread.
            _ = EmployeeDirectDepositTask.GetEmployeeDirectDeposit(employeeId, new System.DateTime(2000, 01, 01), () => RunOnUiThread(() =>
            {
                ShowDirectDeposits();
                syncButton.Visibility = ViewStates.Visible;
                refreshProgress.Visibility = ViewStates.Invisible;
            }), this);
        }

        private void ShowDirectDeposits()
        {
            List<EmployeeDirectDeposit> deposits;
            // Rows are filtered by the shown employee and ordered by Sequence, so the list order
            // is the stored sequence order.
            using (var connection = new DataContext().GetDataContextConnection())
                deposits = connection.Table<EmployeeDirectDeposit>().Where(a => a.EmployeeID == employeeId).OrderBy(a => a.Sequence).ToList();

            emptyDirectDeposits.Visibility = deposits.Any() ? ViewStates.Gone : ViewStates.Visible;
            // A new adapter is built on every draw, so positions given to the back-view callback
            // refer to the list last drawn.
            directDepositListView.SetAdapter(new DirectDepositDraggableListAdapter(this, directDepositListView, deposits, DirectDepositListView_BackViewClicked));
        }

        private void DirectDepositListView_BackViewClicked(int position)
        {
            Helper.Debounce(() =>
            {
                // The position is resolved through the adapter current at the time of the tap.
                var deposit = ((DirectDepositDraggableListAdapter)directDepositListView.GetAdapter()).GetItemByPosition(position);
                messageBox = new CustomMessageBox(this, "Delete Direct Deposit",
                    "Would you like to delete the direct deposit <b>" + deposit.NickName + "</b>?", CustomMessageBox.MessageType.Question, true, true, false, "No", "Yes", false, () =>
                    {
                        messageBox.Close();
                    }, () =>
                    {
                        messageBox.Close();
                        // The local row is removed only in the task's completion callback;
                        // SyncDirectDeposits then redraws and fetches again.
                        var task = new EmployeeDirectDepositDeleteTask(this, () =>
                        {
                            DataContext.DeleteEmployeeDirectDepositRecords(new[] { deposit.EmployeeDirectDepositID });
                            SyncDirectDeposits();
                        });
                        task.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, deposit.EmployeeDirectDepositID.ToString());
                    }, null);
                messageBox.Show();
            });
        }

        /// <summary>
        /// Called by the list after a drag: each moved deposit is sent with its new sequence, then
        /// the list is synced again.
        /// </summary>
        public void UpdateDirectDepositSequence(List<EmployeeDirectDeposit> directDeposits)
        {
            // The worker thread loops over a copy, so later changes to the caller's list do not
            // alter the loop.
            var deposits = directDeposits.ToList();
            syncButton.Visibility = ViewStates.Invisible;
            refreshProgress.Visibility = ViewStates.Visible;

            // The service calls run on a pool thread, off the UI thread, and report back through
            // RunOnUiThread.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                var failed = false;
                try
                {
                    // One service instance sends the deposits one by one, and an exception ends
                    // the loop. With three moved deposits, a failure on the second leaves the
                    // first sent and the third unsent.
                    using (var timeCardService = new MyTimeCardService())
                        foreach (var deposit in deposits)
                            timeCardService.UpdateEmployeeDirectDeposits(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, deposit.Serialize());
                }
                catch (System.Exception ex)
                {
                    // The exception is recorded and turned into a flag, so nothing is thrown on
                    // the pool thread.
                    DataContext.SaveException(nameof(EmployeeCompensationAndPay) + "." + nameof(UpdateDirectDepositSequence), ex);
                    failed = true;
                }

                RunOnUiThread(() =>
                {
                    if (failed)
                        Helper.ShowErrorMessage(this, "Error", "Server Communication Error!");
                    // The sync runs even after a failure. It redraws from the database, then
                    // restores the sync button and hides the progress once the fetch callback
                    // runs.
                    SyncDirectDeposits();
                });
            });
        }
    }
}
