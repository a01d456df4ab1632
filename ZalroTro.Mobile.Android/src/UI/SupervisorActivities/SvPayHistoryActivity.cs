/*
 * Supervisor screen that lists the pay checks of the employee passed in the EmployeeID intent
 * extra and opens a detail screen for a tapped check. OnCreate wires the buttons and starts
 * RefreshPayHistory. That method reads the cached Check rows from local SQLite to pick a
 * modified-since date, then on a thread pool thread asks PayHistoryTask for the employee's
 * history, converts and sorts it, and hands it to LoadView. LoadView binds a PayHistoryAdapter on
 * the UI thread. The shared _progressDialog field is created on the UI thread at the start of each
 * refresh and is dismissed by LoadView or by either error path.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using System.Linq;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using System.Threading;
using Android.Graphics;
using Android.Content;
using Android.Support.V4.Content;
using ZalroTro.Mobile.Android.UI;
using ZalroTro.Mobile.Android.Tools;
using System;
using WebService.ZalroTroMobileTimeCardService;
using TimeCardService = WebService.ZalroTroMobileTimeCardService.TimeCardService;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Tools;
using Android.Content.PM;
using ZalroTro.Mobile.Android.BackgroundTasks;
using SQLite;

namespace ZalroTro.Mobile.Android.UI.SupervisorActivities
{
    /// <summary>
    /// The screen is locked to portrait and uses a theme without a title bar.
    /// </summary>
    [Activity(Label = "SvPayHistoryActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@android:style/Theme.NoTitleBar")]
    public class SvPayHistoryActivity : Activity
    {
        TimeCardService _timeCardService;
        private AnimationDrawable progressAnimationDrawable;
        private ImageView refreshProgress;
        /// <summary>
        /// Holds 0 when the starting intent carries no EmployeeID extra, and that 0 is then sent to
        /// the pay history request unchanged.
        /// </summary>
        int SvSelectedEmployeeId;
        /// <summary>
        /// Replaced with a new dialog on each refresh. The dismiss calls read this field when they
        /// run, so they always act on the latest dialog.
        /// </summary>
        CustomProgressDialog _progressDialog;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            ZalroTro.Mobile.Android.Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.supervisor_pay_history);
                var txtHeader = this.FindViewById<TextView>(Resource.Id.txtempID);
                var txtSubHeader = this.FindViewById<TextView>(Resource.Id.txtSubHeader);
                var btnRefresh = FindViewById<Button>(Resource.Id.refreshButton);
                var btnBack = FindViewById<Button>(Resource.Id.btnBack);
                txtSubHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                txtHeader.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                SvSelectedEmployeeId = Intent.GetIntExtra("EmployeeID", 0);
                // RefreshPayHistory repeats this null check, so either method can be the first to
                // create the service.
                if (_timeCardService == null)
                {
                    _timeCardService = new TimeCardService();
                }
                var listView = FindViewById<ListView>(Resource.Id.saccruallistView);
                // ListView shows its EmptyView while the adapter has no items and hides it
                // otherwise. Here that view is the same TextView that is styled as the header.
                listView.EmptyView = FindViewById<TextView>(Resource.Id.txtempID);

                progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.emp_loader_green);
                refreshProgress = FindViewById<ImageView>(Resource.Id.refreshProgress);
                refreshProgress.SetImageDrawable(progressAnimationDrawable);
                // The refresh, back and list item handlers each wrap their work in Helper.Debounce
                // with the value 350.
                btnRefresh.Click += delegate
                {
                    ZalroTro.Mobile.Android.Helper.Debounce(() =>
                    {
                        RefreshPayHistory();
                    }, 350);
                };

                // Go back to previous activity
                btnBack.Click += delegate
                {
                    ZalroTro.Mobile.Android.Helper.Debounce(() =>
                    {
                        Finish();
                    }, 350);
                };


                // Runs after both click handlers are attached, so the first load starts only once
                // the screen is fully wired.
                RefreshPayHistory();
            });

        }
        /// <summary>
        /// Reads every cached Check row, newest CheckDate first. ToList runs the query inside the
        /// using block, so the rows are loaded before the connection is disposed.
        /// </summary>
        private List<Check> GetCheckList()
        {
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                return conn.Table<Check>()
                        .OrderByDescending(x => x.CheckDate)
                        .ToList();
            }
        }

        void saccruallistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ZalroTro.Mobile.Android.Helper.Debounce(() =>
            {

                var listView = FindViewById<ListView>(Resource.Id.saccruallistView);
                // The cast relies on LoadView having set a PayHistoryAdapter, which holds because
                // this handler is attached only in LoadView, right after the adapter is set.
                Check item = ((PayHistoryAdapter)listView.Adapter).GetItemAtPosition(e.Position);

                var intent = new Intent();
                intent.SetClass(this, typeof(PayHistoryDetail));
                // The detail screen receives the check's CheckHeaderID under the key "Id" and is
                // started with request code 0.
                intent.PutExtra("Id", item.CheckHeaderID);
                StartActivityForResult(intent, 0);
            }, 350);
        }

        /// <summary>
        /// Called from the thread pool, so the adapter binding and the dialog dismissal are posted
        /// to the UI thread, which Android requires for changing views.
        /// </summary>
        private void LoadView(List<Check> employeeChecks)
        {
            ZalroTro.Mobile.Android.Helper.ActionWrapper(this, () =>
            {
                this.RunOnUiThread(() =>
                {
                    ZalroTro.Mobile.Android.Helper.ActionWrapper(this, () =>
                    {
                        var listView = FindViewById<ListView>(Resource.Id.saccruallistView);

                        listView.Adapter = new PayHistoryAdapter(this, employeeChecks);

                        // Removing the handler before adding it keeps exactly one subscription
                        // across repeated refreshes. Without this, each refresh would add another
                        // handler and one tap would open the detail screen several times.
                        listView.ItemClick -= saccruallistView_ItemClick;
                        listView.ItemClick += saccruallistView_ItemClick;
                        this.SafelyDismissDialog(_progressDialog);
                    });

                });
            });
        }
        private void RefreshPayHistory()
        {

            if (_timeCardService == null)
            {
                _timeCardService = new TimeCardService();
            }

            var list = GetCheckList();

            // Uses the earliest LastModifiedDate among the cached checks. For example, cached
            // checks modified at T1 and T2 with T1 < T2 send T1. An empty table sends January 1,
            // 2000 instead.
            var lastUpdated = list.Any()
                ? list.Min(x => x.LastModifiedDate)
                : new DateTime(2000, 1, 1);


            // The async lambda runs as a WaitCallback, so its exceptions do not reach the caller.
            // The two try blocks inside are the only place they are handled.
            ThreadPool.QueueUserWorkItem(new WaitCallback(async x =>
            {
                // Showing the dialog is posted to the UI thread before any later dismissal is
                // posted, so the dialog is shown, and the field assigned, before a dismiss
                // callback runs.
                RunOnUiThread(() =>
                {
                    _progressDialog = new CustomProgressDialog(this, "Loading Pay History In Progress...");
                    _progressDialog.Show();
                });

                try
                {
                    // ToUniversalTime treats a DateTime whose Kind is Unspecified as local time,
                    // which includes the January 1, 2000 fallback, so that value shifts by the
                    // device's UTC offset.
                    var response = await PayHistoryTask.GetEmployeePayHistory(SvSelectedEmployeeId,lastUpdated.ToUniversalTime());

                    try
                    {
                        // The converted checks are sorted newest CheckDate first, the same order
                        // GetCheckList uses for the cached rows.
                        var result = PayHistoryTask.SwagToMobileList(response.EmployeeChecks).OrderByDescending(x => x.CheckDate).ToList();

                        LoadView(result);
                    }
                    catch (Exception exception)
                    {
                        // A failure while converting or showing the result is written to the
                        // console, the progress dialog is dismissed and a short message is shown.
                        Console.WriteLine(exception.ToString());
                        // The dialog and the Toast must be touched on the UI thread, so this path,
                        // like the outer catch, posts its cleanup there.
                        RunOnUiThread(() =>
                        {
                            this.SafelyDismissDialog(_progressDialog);
                            Toast.MakeText(this, "Unable to load pay history.", ToastLength.Long).Show();
                        });
                    }
                }
                catch (Exception ex)
                {
                    // A failure of the request is written to the console, the progress dialog is
                    // dismissed and a short message is shown.
                    Console.WriteLine(ex.ToString());
                    RunOnUiThread(() =>
                    {
                        this.SafelyDismissDialog(_progressDialog);
                        Toast.MakeText(this, "Unable to load pay history.", ToastLength.Long).Show();
                    });
                }
            }));
        }
    }
}
