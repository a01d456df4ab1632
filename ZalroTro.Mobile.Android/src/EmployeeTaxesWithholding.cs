/*
 * Shows the tax withholding rows for one employee, taken from the "EmployeeID" intent extra, with
 * the employee's tax location above the list. OnCreate finds the views and then loads the employee
 * and the taxes on a pool thread, handing the view updates to the UI thread. Every resume, and
 * every press of the sync button, queues a tax fetch whose completion callback is
 * SetupEmployeeTaxWithholdingValues, so the list is rebuilt from the local database after each
 * fetch. The static employee field is shared by all instances of the activity, and it is replaced
 * only when the selected employee in the presentation manager changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using Java.Lang;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using Android.Support.V4.Content;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.BackgroundTasks;
using System.Threading;
using ZalroTro.Mobile.Android.DataAdapters;
using ZalroTro.Presentation.Mobile;
using Helper = ZalroTro.Mobile.Android.Helper;
using SwagProxy = ZalroTro.Mobile.Shared.SwagProxy;
using EmployeeTaxTask = ZalroTro.Mobile.Android.BackgroundTasks.EmployeeTaxTask;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "EmployeeTaxesWithholding", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class EmployeeTaxesWithholding : Activity
    {
        private ImageView refreshProgress;
        private Button syncButton;

        private EmployeeTaxesWithholdingListAdapter adapter;

        private Button backButton;
        private ListView taxesWithholdingListView;
        private TextView workLocationTextView;

        /// <summary>
        /// Assigned only in the supervisor branch of GetEmployee, and passed to the list adapter
        /// together with the tax rows.
        /// </summary>
        private SwagProxy.InternalEmployee employeeSwag;
        /// <summary>
        /// Static, so a later instance of the activity reuses the employee loaded by an earlier one
        /// until the selected employee id no longer matches.
        /// </summary>
        private static EmployeeDirectory employee = null;
        private AnimationDrawable progressAnimationDrawable;

        /// <summary>
        /// Holds 0 when the intent carries no "EmployeeID" extra, and GetTaxList then returns the
        /// tax rows of every employee.
        /// </summary>
        private int SvSelectedEmployeeId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Helper.ActionWrapper(this, () =>
            {
                base.OnCreate(savedInstanceState);
                // The steps below depend on this order: SetupLayout must bind the views before the
                // value loader and the click handlers use them.
                SetContentView(Resource.Layout.EmployeeTaxesWithholding);

                SvSelectedEmployeeId = Intent.GetIntExtra("EmployeeID", 0);
                

                SetupLayout();

                SetupEmployeeTaxWithholdingValues();

                SetupActions();

                SetupFonts();
            }, null);
        }

        private void SetupFonts()
        {
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.textView2).SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.workLocationLabelTextView).SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.workLocationTextView).SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on the first resume after OnCreate as well, so a new screen first shows the
            // locally stored rows and then redraws them once the fetch calls back.
            SyncTaxes(false);
        }

        private void SetupActions()
        {
            backButton.Click += (sender, arg) =>
            {
                // Finish closes this activity and returns to the one that started it.
                Helper.Debounce(() => Finish(), 350);
            };

            syncButton.Click += (sender, arg) =>
            {
                Helper.Debounce(() => {
                    SyncTaxes(true);
                }, 350);
            };
        }

        private void SetupLayout()
        {
            refreshProgress = FindViewById<ImageView>(Resource.Id.refreshProgress);
            backButton = FindViewById<Button>(Resource.Id.backButton);
            workLocationTextView = FindViewById<TextView>(Resource.Id.workLocationTextView);
            taxesWithholdingListView = FindViewById<ListView>(Resource.Id.taxesWithholdingListView);
            syncButton = FindViewById<Button>(Resource.Id.syncButton);

            // The cast requires progress_animation to be an animation drawable, and the animation
            // is started as soon as the layout is bound.
            progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.progress_animation);
            refreshProgress.SetImageDrawable(progressAnimationDrawable);
            progressAnimationDrawable.Start();
        }

        private List<EmployeeTax> GetTaxList()
        {
            
            using (var dbContextConnection = new DataContext().GetDataContextConnection())
            {

                // The "or 0" clause turns the filter off when no employee id was passed, and
                // sorting by TaxCodeID keeps the row order the same on every refresh.
                var data = dbContextConnection.Table<EmployeeTax>().Select(a => a)
                    .Where(x => x.EmployeeID == SvSelectedEmployeeId || SvSelectedEmployeeId == 0)
                    .OrderBy(y => y.TaxCodeID).ToList();
                return data;
            }
        }

        public List<SwagProxy.InternalEmployee> GetEmployeeList()
        {
            using (var dbContextConnection = new DataContext().GetDataContextConnection())
            {
                
                var data = dbContextConnection.Table<SwagProxy.InternalEmployee>().Select(a => a).ToList();
                return data;
            }
        }

        /// <summary>
        /// For a non-supervisor, looks the employee up in the local directory table and returns
        /// that row, which can be null. If the row is missing and the id is the selected
        /// employee's, it fetches the record from the web service with the stored credentials and
        /// caches it. A supervisor gets the cached internal employee converted to an
        /// EmployeeDirectory.
        /// </summary>
        private EmployeeDirectory GetEmployee()
        {
            var _employee = new EmployeeDirectory();
            // Unlike the 0 default used for SvSelectedEmployeeId, a missing extra gives -1 here,
            // which matches no directory row.
            var id = Intent.GetIntExtra("EmployeeID", -1);
            if (!GlobalContext.IsSupervisor)
            {
                using (var dbContextConnection = new DataContext().GetDataContextConnection())
                {
                    var data = dbContextConnection.Table<EmployeeDirectory>().Where(a => a.EmployeeID == id).FirstOrDefault();
                    if (data == null && id == GlobalContext.PresentationManager.SelectedEmployeeID && !GlobalContext.IsSupervisor)
                    {
                        using (var serverContext = new WebService.MyTimeCardService())
                        {
                            var employeeDirectory = serverContext.GetEmployeeInfo(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
                            _employee = EmployeeDirectory.GetInstance(employeeDirectory);
                            var li = new List<EmployeeDirectory>();
                            li.Add(_employee);
                            // Writes the fetched record to the local directory table, so the next
                            // lookup for this id is answered without the service.
                            DataContext.RefreshEmployeeDirecotryTable(li, DateTime.UtcNow);
                        }
                    }
                    else
                    {
                        _employee = data;
                    }
                    return _employee;
                }
            }
            else
            {
                employeeSwag = null;
                using (var dbContextConnection = new DataContext().GetDataContextConnection())
                {
                    employeeSwag = dbContextConnection.Table<SwagProxy.InternalEmployee>().Select(a => a).Where(x => x.EmployeeID == SvSelectedEmployeeId).FirstOrDefault();
                }
                _employee = DataContext.SwagToMobileInternalEmployee(employeeSwag);
                return _employee;
            }
        }

        private void SetupEmployeeTaxWithholdingValues()
        {
            ThreadPool.QueueUserWorkItem(_ => Helper.ActionWrapper(this, () =>
            {
            // This runs on a pool thread because GetEmployee may call the web service, and the
            // static cache skips that lookup when the cached id still equals the presentation
            // manager's selected employee.
            if (employee == null || employee.EmployeeID != GlobalContext.PresentationManager.SelectedEmployeeID) employee = GetEmployee();
            // Views may only be touched on the UI thread, so the label, the adapter and the list
            // height are set inside this callback, and the tax query runs there as well.
            RunOnUiThread(() =>
            {

                // A null or empty tax location is shown as "N/A".
                workLocationTextView.Text = string.IsNullOrEmpty(employee.TaxLocation) ? "N/A" : employee.TaxLocation;
                var postAuthorizationTimeRecords = GetTaxList();

                adapter = new EmployeeTaxesWithholdingListAdapter(this, postAuthorizationTimeRecords, employeeSwag);
                taxesWithholdingListView.Adapter = adapter;

                // The list height is set explicitly from the row count, one row's measured height
                // and the divider height, so all rows are laid out at once. With no rows,
                // totalHeight stays 0.
                var totalHeight = 0;
                if (postAuthorizationTimeRecords.Count != 0)
                {
                    // measure the views height requirement
                    var view = adapter.GetView(0, null, taxesWithholdingListView);
                    if (view != null)
                    {
                        // Measure(0, 0) passes unspecified measure specs, so the first row reports
                        // its natural size.
                        view.Measure(0, 0);
                        totalHeight += view.MeasuredHeight;
                    }
                }
                taxesWithholdingListView.LayoutParameters.Height = Helper.GetListHeightReMastered(postAuthorizationTimeRecords.Count, 0, totalHeight, taxesWithholdingListView.DividerHeight);
                taxesWithholdingListView.Focusable = false;
            });
            }));
        }

        private void SyncTaxes(bool forceRefresh = false)
        {
            var offset = new DateTime(2000, 1, 1);
            // The fetch runs off the UI thread, and when it finishes it calls
            // SetupEmployeeTaxWithholdingValues to rebuild the list.
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await EmployeeTaxTask.GetEmployeeTaxes(SvSelectedEmployeeId, offset, SetupEmployeeTaxWithholdingValues);
            });
        }
    }
}
