/*
 * Shows a supervisor the employees and their paid-hour totals for one pay period. From this screen
 * the supervisor can search, filter to exceptions, change period, open an employee's time sheet
 * and approve selected employees in bulk. OnCreateView inflates the layout, then runs layout
 * setup, event wiring and font setup in that order, each later step using views found by
 * SetupLayoutAndValues. Loading goes through ReloadTimeCardList, which fetches totals on a pool
 * thread and hands them to SearchEmployee on the UI thread, where the list adapter is either
 * rebuilt or refilled. The current period is the shared
 * GlobalContext.PresentationManager.CurrentPayrollID, which navigation, the period text and every
 * reload all read.
 */
namespace ZalroTro.Mobile.Android
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.Res;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Support.V4.Content;
    using global::Android.Support.V4.Content.Res;
    using global::Android.Text;
    using global::Android.Views;
    using global::Android.Views.InputMethods;
    using global::Android.Widget;

    
    using Classes;

    using ZalroTro.Mobile.Shared;
    using ZalroTro.Mobile.Shared.Logging;
    using ZalroTro.Mobile.Shared.Tools;

    using Java.Lang;

    using Presentation.Mobile;


    using Tools;

    using UI.Tools;
    using UI.Tools.Overlays;
    using UI.Views.DataAdapters;

    using WebService;
    using WebService.ZalroTroMobileTimeCardService;

    using static ZalroTro.Mobile.Shared.GlobalContext;

    using String = System.String;

    [Obsolete]
    public class SvReviewFragment : global::Android.App.Fragment
    {
        /// <summary>
        /// Static, so every instance of this fragment shares the same one-second
        /// leading-and-trailing throttle for search-box changes.
        /// </summary>
        private static LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));
        /// <summary>
        /// Used by OnCreateView to wrap each setup step under the same log tag.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("SvReviewFragment") { LogStart = false, LogFinish = false };
        /// <summary>
        /// Current employee list adapter, rebuilt by SearchEmployee and the exceptions toggle;
        /// RemoveSelected and the approve handler both need it to be set by an earlier load.
        /// </summary>
        EmployeeListAdapter _adapter;
        /// <summary>
        /// Totals from the last load, deserialized on the worker thread and read on the UI thread
        /// when the adapter is built or refilled.
        /// </summary>
        private List<TimeCardList> _timeCardList;

        /// <summary>
        /// Created on demand by whichever of reload, approve or the period dialog needs it first,
        /// then reused.
        /// </summary>
        private MyTimeCardService _timeCardService;

        /// <summary>
        /// Only assigned, from _timeCardService, when the period dialog opens.
        /// </summary>
        private TimeCardService timecard;

        private Button approveButton;

        /// <summary>
        /// Host activity saved in OnAttach; several handlers cast it to SvMainActivity, so the
        /// fragment expects that host.
        /// </summary>
        private Activity mActivity;

        private View mView;

        /// <summary>
        /// Search-by popup, null until the search-by button is first tapped, then built once and
        /// reused.
        /// </summary>
        private PopupWindow popup;

        private ImageView refreshProgress;

        private ImageView warningLeftIV;

        private ImageView warningRightIV;

        private Button btnToggle, btnSearchBy, btnNext, btnPrevoius;

        private ImageButton btnSearch;

        private EditText txtSearch;

        private ListView employeelistView;

        private TextView txtPayPeriod, filterTitleTV, showUsersExceptionsTV, emptyViewTV;

        private AnimationDrawable progressAnimationDrawable;

        private ListView searchByListView;

        /// <summary>
        /// Public and static so code outside this fragment can read the current exception mode; set
        /// to "Show All" during setup, flipped by the exceptions toggle and emptied on destroy.
        /// </summary>
        public static string exceptionFilter;

        [Obsolete]
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // if its saved --> reload time cards
            if (resultCode == Result.Ok)
            {
                // An Ok result from the time sheet started in employeelistView_ItemClick triggers
                // a refresh-only reload, which refills the existing adapter instead of replacing
                // it. The request code is not checked, so any Ok result reloads.
                this.ReloadTimeCardList(true);
            }
        }

        [Obsolete]
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // Must happen before OnCreateView, which uses this activity straight away for
            // ActionWrapper and the SvMainActivity casts.
            this.mActivity = activity;
        }
        
        [Obsolete]
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing the static filter keeps a later instance from seeing this one's exception
            // mode before its own setup assigns it.
            exceptionFilter = "";
        }
        
        [Obsolete]
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            this.mActivity.ActionWrapper(
                () =>
                    {
                        logger.CatchAndLog(
                            "SvReviewFragment.OnCreate",
                            new { Bundle = savedInstanceState?.Serializable(), Step = 1 },
                            () =>
                                {
                                    base.OnCreateView(inflater, container, savedInstanceState);

                                    // Fragment Layout - Corresponds to Fragment_sv_review.xml
                                    this.mView = inflater.Inflate(Resource.Layout.Fragment_sv_review, container, false);

                                    // Keeps the side menu in step with this screen; the selection
                                    // is changed only when the activity's selectedFragment is not
                                    // already "REVIEW TIMESHEETS".
                                    if (!((SvMainActivity)this.mActivity).selectedFragment.Equals("REVIEW TIMESHEETS"))
                                        Helper.ChangeLeftMenuSelection(
                                            "REVIEW TIMESHEETS",
                                            ((SvMainActivity)this.mActivity).adapter.listViews);
                                });

                        // Each stage gets its own CatchAndLog call tagged with a Step number. The
                        // order matters because SetupActions and SetupFonts use the view fields
                        // that SetupLayoutAndValues finds.
                        logger.CatchAndLog(
                            "SvReviewFragment.OnCreate",
                            new { Bundle = savedInstanceState?.Serializable(), Step = 2 },
                            () => this.SetupLayoutAndValues());

                        logger.CatchAndLog(
                            "SvReviewFragment.OnCreate",
                            new { Bundle = savedInstanceState?.Serializable(), Step = 3 },
                            () => this.SetupActions());

                        logger.CatchAndLog(
                            "SvReviewFragment.OnCreate",
                            new { Bundle = savedInstanceState?.Serializable(), Step = 4 },
                            () => this.SetupFonts());

                    });

            // Returns the view inflated in step 1; it is still null if that step did not get as
            // far as inflating.
            return this.mView;
        }

        void SetupLayoutAndValues()
        {
            // Prepare view items
            this.btnToggle = this.mView.FindViewById<Button>(Resource.Id.btnToggle);
            this.btnSearch = this.mView.FindViewById<ImageButton>(Resource.Id.btn_search_employee);
            this.btnSearchBy = this.mView.FindViewById<Button>(Resource.Id.btn_search_by);
            this.btnNext = this.mView.FindViewById<Button>(Resource.Id.btn_sv_review_next);
            this.btnPrevoius = this.mView.FindViewById<Button>(Resource.Id.btn_sv_review_previous);
            this.emptyViewTV = this.mView.FindViewById<TextView>(Resource.Id.EMPTY_employeeListView);
            this.txtSearch = this.mView.FindViewById<EditText>(Resource.Id.txt_search_employee);
            this.employeelistView = this.mView.FindViewById<ListView>(Resource.Id.employeelistView);
            // The ListView shows this text view instead of rows whenever the adapter is empty.
            this.employeelistView.EmptyView = this.emptyViewTV;
            this.txtPayPeriod = this.mView.FindViewById<TextView>(Resource.Id.svreview_pay_period_text);
            this.refreshProgress = this.mView.FindViewById<ImageView>(Resource.Id.refreshProgress);
            this.approveButton = this.mView.FindViewById<Button>(Resource.Id.approveButton);
            this.filterTitleTV = this.mView.FindViewById<TextView>(Resource.Id.filter_title_tv);
            this.showUsersExceptionsTV = this.mView.FindViewById<TextView>(Resource.Id.show_users_exceptions_tv);
            this.warningLeftIV = this.mView.FindViewById<ImageView>(Resource.Id.warningLeftIV);
            this.warningRightIV = this.mView.FindViewById<ImageView>(Resource.Id.warningRightIV);

            // The spinner animation is started once here and keeps running; ReloadTimeCardList
            // only switches the view's visibility.
            this.progressAnimationDrawable =
                (AnimationDrawable)
                ContextCompat.GetDrawable(this.mActivity, Resource.Drawable.refresh_cycle);
            this.refreshProgress.SetImageDrawable(this.progressAnimationDrawable);
            this.progressAnimationDrawable.Start();

            // Show and Hide Approve Button
            if (!GlobalContext.PresentationManager.TimeSheetSupervisorNeedApproval
                || !Helper.IsAuthorizedWithAction(
                    typeof(SupervisorTimeCardApprove).Name,
                    "",
                    GlobalContext.PresentationManager.RoleRights))
            {
                // The button is hidden unless the presentation manager requires supervisor
                // approval and the role rights allow the SupervisorTimeCardApprove action;
                // SearchEmployee passes the same combined check to the adapter.
                this.approveButton.Visibility = ViewStates.Gone;
            }

            // Set focus so that edit text will lose focus and keyboard will close after navigation
            this.employeelistView.FindFocus();

            // keep the keyboard hidden when the page is shown
            this.mActivity.Window.SetSoftInputMode(SoftInput.StateHidden);

            // Attach an event whenever on search
            this.txtSearch.ImeOptions = ImeAction.Search;
            
            // No autocomplete text
            this.txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);

            // Last text that was actually searched. The TextChanged handler captures it so that a
            // throttled call seeing the same text as the previous one does nothing.
            string tempSearchBox = "";

            // set default searching to search by all
            Helper.SaveSetting(this.mActivity, Constants.EmployeeListSearchBy, "All");

            // Every text change goes through the shared throttle, and the callback posts to the UI
            // thread before reading the box and rebuilding the adapter.
            this.txtSearch.TextChanged += (a, b) =>
            {
                SearchThrottle.Execute(
                    () => this.mActivity.RunOnUiThread(
                        () =>
                            {
                                // Example: if two throttled calls both see "abc", the first stores
                                // "abc" and searches, and the second finds it equal and skips.
                                if (!tempSearchBox.Equals(this.txtSearch.Text))
                                {
                                    tempSearchBox = this.txtSearch.Text;
                                    this.SearchEmployee();
                                }
                            }));
            };

            // Each new view starts in show-all mode before the first load.
            exceptionFilter = "Show All";
            // Period text and list load both read CurrentPayrollID; neither changes it.
            this.ResetPeriodText();
            // First load after creation, so isFirst is still true and the modal progress dialog is
            // used.
            this.ReloadTimeCardList();

            Drawable d = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.drop_down_proper, null);
            // Bounds are half the intrinsic size, truncated; e.g. 25 by 25 becomes 12 by 12.
            // SetCompoundDrawables draws at these bounds, so they must be set first.
            d.SetBounds(0, 0, (int)(d.IntrinsicWidth * 0.5), (int)(d.IntrinsicHeight * 0.5));
            this.btnSearchBy.SetCompoundDrawables(null, null, d, null);
        }
        
        /// <summary>
        /// True until the first load reaches its success callback; it chooses between the blocking
        /// progress dialog and the small inline spinner.
        /// </summary>
        private bool isFirst = true;

        /// <summary>
        /// Reload Function
        /// </summary>
        /// <param name="refreshOnly">Should only refresh and not perform search</param>
        public void ReloadTimeCardList(bool refreshOnly = false)
        {
            // Captured by both UI callbacks so the completion can dismiss the same dialog the
            // start callback created.
            CustomProgressDialog _progressDialog = null;
            // The layout params are read once and edited in place by each callback. They get a
            // right margin of 100 while the inline spinner shows, and the margin is cleared
            // afterwards.
            RelativeLayout.LayoutParams buttonParams = (RelativeLayout.LayoutParams)this.approveButton.LayoutParameters;
            this.mActivity.RunOnUiThread(
                () =>
                    {
                        this.mActivity.ActionWrapper(() =>
                            {
                                if (this.isFirst)
                                {
                                    // Create loader
                                    _progressDialog = new CustomProgressDialog(
                                        this.mActivity,
                                        "Loading Time Card In Progress...");
                                    _progressDialog.Show();
                                }
                                else
                                {
                                    this.refreshProgress.Visibility = ViewStates.Visible;
                                    if (this.approveButton.Visibility == ViewStates.Visible)
                                    {
                                        buttonParams.SetMargins(0, 0, 100, 0);
                                        this.approveButton.LayoutParameters = buttonParams;
                                    }
                                }

                            });

                    });

            // The service call and deserialization run on a pool thread; every view change
            // afterwards is posted back with RunOnUiThread.
            ThreadPool.QueueUserWorkItem(v =>
            {
                this.mActivity.ActionWrapper(() =>
                {
                    // Created on first use.
                    if (this._timeCardService == null)
                        this._timeCardService = new MyTimeCardService();

                    // SingleOrDefault returns null when no payroll Code matches the current ID,
                    // and throws if more than one matches.
                    var selectedPayperiod =
                        DroidGlobalContext.PayrollList.SingleOrDefault(
                            a => a.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString());

                    // With no matching payroll, both bounds stay at the current time.
                    DateTime startDate = DateTime.Now;
                    DateTime endDate = DateTime.Now;
                    if (selectedPayperiod != null)
                    {
                        // The description is split on '-', with part 0 as the start and part 1 as
                        // the end; e.g. "start - end" yields "start " and " end", each given to
                        // Convert.ToDateTime.
                        startDate = Convert.ToDateTime(selectedPayperiod.Description.Split('-')[0]);
                        endDate = Convert.ToDateTime(selectedPayperiod.Description.Split('-')[1]);
                    }

                    // Get Total Paid Hours by date
                    var timeCardListTask =
                        this._timeCardService.GetTotalPaidHoursByDate(
                            GlobalContext.UserName,
                            GlobalContext.Password,
                            GlobalContext.UserType,
                            startDate,
                            endDate,
                            GlobalContext.PresentationManager.CurrentPayrollID);

                    // The list field is replaced before the UI callback is posted, so the search
                    // below sees the new totals.
                    this._timeCardList = ZalroTro.Presentation.Mobile.Helper.DeSerializeGenericList<TimeCardList>(timeCardListTask);

                    this.mActivity.RunOnUiThread(
                        () =>
                            {
                                this.mActivity.ActionWrapper(
                                    () =>
                                        {
                                            // Only this success path clears isFirst. The second
                                            // delegate below hides the indicators but leaves
                                            // isFirst as it was, so if a first load ends there,
                                            // the next reload shows the modal dialog again.
                                            if (this.isFirst)
                                            {
                                                this.mActivity.SafelyDismissDialog(_progressDialog);
                                                this.isFirst = false;
                                            }
                                            else
                                            {
                                                this.refreshProgress.Visibility = ViewStates.Gone;
                                                if (this.approveButton.Visibility == ViewStates.Visible)
                                                {
                                                    buttonParams.SetMargins(0, 0, 0, 0);
                                                    this.approveButton.LayoutParameters = buttonParams;
                                                }
                                            }
                                            // refreshOnly decides whether the adapter is rebuilt
                                            // from the search box or refilled in place.
                                            this.SearchEmployee(refreshOnly); // perform after the list is retrieve
                                        });

                            });
                },
                () =>
                    {
                        // Second delegate given to ActionWrapper. It only dismisses or hides the
                        // loading indicators and clears the margin; it does not call
                        // SearchEmployee.
                        this.mActivity.RunOnUiThread(
                            () =>
                            {
                                this.mActivity.ActionWrapper(
                                    () =>
                                    {
                                        if (this.isFirst)
                                        {
                                            this.mActivity.SafelyDismissDialog(_progressDialog);
                                        }
                                        else
                                        {
                                            this.refreshProgress.Visibility = ViewStates.Gone;
                                            if (this.approveButton.Visibility == ViewStates.Visible)
                                            {
                                                buttonParams.SetMargins(0, 0, 0, 0);
                                                this.approveButton.LayoutParameters = buttonParams;
                                            }
                                        }
                                    });

                            });
                        
                    });
            });
        }

        public void RemoveSelected()
        {
            // Needs an adapter, which exists only after a load has reached SearchEmployee.
            this._adapter.ResetSelected();
        }

        private List<LookupEntity> GetPayrollListToDisplay()
        {
            // Keeps periods whose start date, the text before the first '-', is no more than seven
            // days after today. E.g. a period starting in seven days is listed and one starting in
            // eight is not; every earlier period stays.
            return
                DroidGlobalContext.PayrollList.Where(
                    b =>
                    Convert.ToDateTime(
                        b.Description.Split('-')[0]).Date <= DateTime.Now.Date.AddDays(7))
                    .ToList();
        }

        void ResetPeriodText()
        {
            // Looks up the current period by comparing each Code with the ID's string form; when
            // nothing matches, the previous text stays.
            LookupEntity data =
                        DroidGlobalContext.PayrollList.SingleOrDefault(
                            a => a.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString());

            if (data != null)
            {
                this.txtPayPeriod.Text = data.Description;
            }
        }

        void SearchEmployee(bool refreshOnly = false)
        {
            // A full search builds a new adapter from the search text, the saved search-by field
            // and the last loaded list. The approval flag is the same check that decides the
            // approve button's visibility.
            if (!refreshOnly)
            {
                this._adapter = new EmployeeListAdapter(
                    this.mActivity,
                    GlobalContext.PresentationManager.TimeSheetSupervisorNeedApproval
                    && Helper.IsAuthorizedWithAction(
                        typeof(SupervisorTimeCardApprove).Name,
                        "",
                        GlobalContext.PresentationManager.RoleRights),
                    true,
                    this.txtSearch.Text,
                    Helper.RetrieveSettings(this.mActivity, Constants.EmployeeListSearchBy),
                    false,
                    false,
                    false,
                    this._timeCardList);
                this.employeelistView.Adapter = this._adapter;
            }
            else
            {
                ((EmployeeListAdapter)this.employeelistView.Adapter).RefillTImeCardList(this._timeCardList);
                // The refresh path expects an EmployeeListAdapter already set by an earlier full
                // search. Removing the handler before adding it leaves exactly one subscription
                // however many refreshes run.
                this.employeelistView.ItemClick -= this.employeelistView_ItemClick;
                this.employeelistView.ItemClick += this.employeelistView_ItemClick;
            }
        }

        void SetupFonts()
        {
            // These views are looked up again here; txt_search_employee is the same view held in
            // txtSearch.
            TextView regEmployee = this.mView.FindViewById<TextView>(Resource.Id.regEmployee);
            TextView txtPayText = this.mView.FindViewById<TextView>(Resource.Id.txt_pay_peried);
            EditText empName = this.mView.FindViewById<EditText>(Resource.Id.txt_search_employee);

            regEmployee.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtPayText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            empName.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this.txtPayPeriod.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this.approveButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this.btnSearchBy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this.filterTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this.showUsersExceptionsTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            this.emptyViewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        void SetupActions()
        {
            // Payroll navigation
            RelativeLayout btnNext1 = this.mView.FindViewById<RelativeLayout>(Resource.Id.btn_next1);
            RelativeLayout btnPrevoius1 = this.mView.FindViewById<RelativeLayout>(Resource.Id.btn_previous1);
            LinearLayout selectPayroll = this.mView.FindViewById<LinearLayout>(Resource.Id.selectPayroll);

            // Opens the side menu of the host, which must be SvMainActivity.
            this.btnToggle.Click += (a, b) =>
                {
                    Helper.Debounce(() => { ((SvMainActivity)this.mActivity).OpenSideMenu(); }, 350);
                };

            // Removing before adding keeps one subscription per named handler even if SetupActions
            // runs again on the same views.
            this.approveButton.Click -= this.approveButton_Click;
            this.approveButton.Click += this.approveButton_Click;

            this.employeelistView.ItemClick -= this.employeelistView_ItemClick;
            this.employeelistView.ItemClick += this.employeelistView_ItemClick;

            // Only the Search action runs a search, but any editor action hides the keyboard and
            // is marked handled.
            this.txtSearch.EditorAction += (sender, e) =>
                {
                    if (e.ActionId == ImeAction.Search)
                        this.SearchEmployee();
                    var imm = (InputMethodManager)this.mActivity.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(this.txtSearch.WindowToken, 0);
                    e.Handled = true;
                };

            this.btnSearch.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                        {
                            this.SearchEmployee();
                        }, 350);
                };

            this.btnSearchBy.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                    {
                        // A visible popup is dismissed; otherwise it is built on first use and
                        // then shown under the search-by button.
                        if (this.popup != null && this.popup.IsShowing)
                            this.popup.Dismiss();
                        else
                        {
                            if (this.popup == null)
                            {
                                LayoutInflater inflater = this.mActivity.LayoutInflater;
                                View popupView = inflater.Inflate(Resource.Layout.search_list, null);
                                // The popup has a fixed size of 400 by 500 pixels and is made
                                // focusable by the constructor.
                                this.popup = new PopupWindow(popupView, 400, 500, true);

                                // to get back the keyboard if hidden.
                                this.popup.Focusable = true;

                                // to make sure that the popup dialog is dismissed whenever touched outside. i.e search button click.
                                this.popup.OutsideTouchable = true;

                                this.popup.SetBackgroundDrawable(new ColorDrawable(Color.White));
                                this.searchByListView = this.popup.ContentView.FindViewById<ListView>(Resource.Id.search_list);
                                // The adapter gets the saved search-by value, so the list opens
                                // with the current choice.
                                this.searchByListView.Adapter = new SearchByListAdapter(this.mActivity, Helper.RetrieveSettings(this.mActivity, Constants.EmployeeListSearchBy), true);
                                this.searchByListView.ItemsCanFocus = false;
                            }

                            // when the search by is clicked.
                            this.searchByListView.ItemClick += (sender, e) =>
                                {
                                    // On a row tap, every row in
                                    // SearchByListAdapter.searchByDictionary goes back to the
                                    // default colour and the tapped row gets the highlight colour.
                                    // The button text and saved setting then take the chosen
                                    // value, the list is searched again and the popup closes.
                                    Helper.Debounce(
                                        () =>
                                            {
                                                ListView item =
                                                    this.popup.ContentView.FindViewById<ListView>(
                                                        Resource.Id.search_list);
                                                string searchBy =
                                                    ((SearchByListAdapter)item.Adapter).GetItemAtPosition(e.Position);
                                                foreach (
                                                    var pair in
                                                        SearchByListAdapter.searchByDictionary)
                                                    pair.Value.FindViewById<TextView>(Resource.Id.search_field_value)
                                                        .SetTextColor(Color.ParseColor("#373737"));

                                                // searchByDictionary is keyed by list position, so
                                                // the tapped row's view is found through e.Position.
                                                TextView view =
                                                    SearchByListAdapter
                                                        .searchByDictionary[e.Position].FindViewById<TextView>(
                                                            Resource.Id.search_field_value);
                                                view.SetTextColor(Color.ParseColor("#0288D2"));

                                                // set the search value
                                                this.btnSearchBy.Text = searchBy;
                                                
                                                // save
                                                Helper.SaveSetting(
                                                    this.mActivity,
                                                    Constants.EmployeeListSearchBy,
                                                    searchBy);

                                                // relaod and search employee
                                                this.SearchEmployee();

                                                this.popup.Dismiss();
                                            },
                                        350);
                                };

                            // The offset is 20 pixels right and the search button's height plus 15
                            // up; e.g. a 100-pixel button gives -115.
                            this.popup.ShowAsDropDown(
                                this.btnSearchBy,
                                20,
                                -(this.btnSearch.Height + 15));
                        }
                    },
                        350);
                };

            // btnNext1 and btnPrevoius run PreviousPayroll, which moves by Helper.GetNextPayroll;
            // btnPrevoius1 and btnNext run NextPayroll, which moves by Helper.GetPreviusPayroll.
            btnNext1.Click += (a, b) =>
                {
                    Helper.Debounce(
                        this.PreviousPayroll,
                        350);
                };

            this.btnPrevoius.Click += (a, b) =>
                {
                    Helper.Debounce(
                        this.PreviousPayroll,
                        350);
                };

            btnPrevoius1.Click += (a, b) =>
                {
                    Helper.Debounce(
                        this.NextPayroll,
                        350);
                };

            this.btnNext.Click += (a, b) =>
                {
                    Helper.Debounce(
                        this.NextPayroll,
                        350);
                };

            // Opens the chooser listing the periods returned by GetPayrollListToDisplay.
            selectPayroll.Click += (a, b) =>
                {
                    Helper.Debounce(
                        this.ShowPayrollListDialog,
                        350);
                };

            this.showUsersExceptionsTV.Click += (a, b) =>
                {
                    Helper.Debounce(() =>
                        {
                            // The label names the mode a tap switches to; the tapped label becomes
                            // exceptionFilter and the label flips. E.g. a tap on "Only Exceptions"
                            // sets exceptionFilter to "Only Exceptions", relabels it "Show All"
                            // and shows the left warning icon.
                            if (this.showUsersExceptionsTV.Text == "Only Exceptions")
                            {
                                exceptionFilter = this.showUsersExceptionsTV.Text;
                                this.showUsersExceptionsTV.Text = "Show All";

                                this.filterTitleTV.Text = "Exceptions";
                                this.filterTitleTV.TextSize = Helper.ConvertDpToPixel(this.mActivity, 6.1f);
                                this.filterTitleTV.SetTextColor(Color.ParseColor("#FF9F56"));

                                this.warningLeftIV.Visibility = ViewStates.Visible;
                                this.warningRightIV.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                exceptionFilter = this.showUsersExceptionsTV.Text;
                                this.showUsersExceptionsTV.Text = "Only Exceptions";

                                this.filterTitleTV.Text = "All Employees";
                                this.filterTitleTV.TextSize = Helper.ConvertDpToPixel(this.mActivity, 6.87f);
                                this.filterTitleTV.SetTextColor(Color.ParseColor("#373737"));

                                this.warningLeftIV.Visibility = ViewStates.Gone;
                                this.warningRightIV.Visibility = ViewStates.Visible;
                            }

                            // The adapter is rebuilt from the current search text, search-by
                            // setting and already loaded list; no service call is made.
                            this._adapter = new EmployeeListAdapter(
                                this.mActivity,
                                GlobalContext.PresentationManager.TimeSheetSupervisorNeedApproval
                                && Helper.IsAuthorizedWithAction(
                                    typeof(SupervisorTimeCardApprove).Name,
                                    "",
                                    GlobalContext.PresentationManager.RoleRights),
                                true,
                                this.txtSearch.Text,
                                Helper.RetrieveSettings(this.mActivity, Constants.EmployeeListSearchBy),
                                false,
                                false,
                                false,
                                this._timeCardList);
                            this.employeelistView.Adapter = this._adapter;
                        },
                    350);
                };
        }
        
        private void NextPayroll()
        {
            // A helper result of 0 means there is no further period. Otherwise the returned ID
            // becomes current and the text and list reload; the helper is called twice, once to
            // test and once to assign.
            if (Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
            {
                // Declared before construction so the OK callback can close the box that holds it.
                CustomMessageBox messagebox = null;
                messagebox = new CustomMessageBox(
                    this.mActivity,
                    "Payroll Selection",
                    "This is the last payroll available",
                    CustomMessageBox.MessageType.Information,
                    false,
                    true,
                    false,
                    null,
                    "OK",
                    false,
                    null,
                    () => { messagebox.Close(); });
                messagebox.Show();
            }
            else
            {
                GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID);

                this.ResetPeriodText();
                this.ReloadTimeCardList();
            }
        }

        private void PreviousPayroll()
        {
            // Same flow as NextPayroll, but using Helper.GetNextPayroll; a result of 0 shows the
            // first-payroll message.
            if (Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
            {
                CustomMessageBox messagebox = null;
                messagebox = new CustomMessageBox(
                    this.mActivity,
                    "Payroll Selection",
                    "This is the 1st payroll available",
                    CustomMessageBox.MessageType.Information,
                    false,
                    true,
                    false,
                    null,
                    "OK",
                    false,
                    null,
                    () => { messagebox.Close(); });
                messagebox.Show();
            }
            else
            {
                GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID);

                this.ResetPeriodText();
                this.ReloadTimeCardList();
            }
        }

        private void approveButton_Click(object sender, EventArgs e)
        {
            Helper.Debounce(() =>
            {
                // Needs _adapter from a finished load. An empty selection shows a message;
                // otherwise the selection goes to SupervisorApproveTask with the user credentials
                // and current payroll ID.
                if (!this._adapter.GetSelected().Any())
                {
                    CustomMessageBox messagebox = null;
                    messagebox = new CustomMessageBox(
                        this.mActivity,
                        "Employee Selection",
                        "Please Select and Employee.",
                        CustomMessageBox.MessageType.Information,
                        false,
                        true,
                        false,
                        null,
                        "OK",
                        false,
                        null,
                        () => { messagebox.Close(); });
                    messagebox.Show();
                }
                else
                {
                    // Created on first use, as in ReloadTimeCardList.
                    if (this._timeCardService == null)
                        this._timeCardService = new MyTimeCardService();

                    // Supervisor approval process
                    var supervisorBulkTask = new SupervisorApproveTask(
                        this.mActivity,
                        this._timeCardService,
                        "Approve In Progress",
                        true);
                    supervisorBulkTask.Execute(
                        GlobalContext.UserName,
                        GlobalContext.Password,
                        GlobalContext.UserType,
                        GlobalContext.PresentationManager.CurrentPayrollID,
                        true,
                        this._adapter.GetSelected());
                }
            },
            350);
        }

        /// <summary>
        /// Reads the tapped employee from whatever adapter the list holds now, whether rebuilt or
        /// refilled.
        /// </summary>
        private void employeelistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                // goto Timecard view (To view the get employee detail
                Employee item = ((EmployeeListAdapter)this.employeelistView.Adapter).GetItemAtPosition(e.Position);
                // The time sheet screen gets the employee through this shared ID; the intent
                // carries no extras.
                GlobalContext.PresentationManager.SelectedEmployeeID = item.EmployeeID;
                Intent intent = new Intent();
                intent.SetClass(this.mActivity, typeof(SupervisorTimeSheet));

                // Started for a result so that an Ok on return reloads the totals in
                // OnActivityResult.
                this.StartActivityForResult(intent, 0);
            }, 350);
        }
        
        private void ShowPayrollListDialog()
        {
            // Copies the current service reference, which is null if no service has been created
            // yet.
            this.timecard = this._timeCardService;

            var selectedList = this.GetPayrollListToDisplay();

            // Declared before the list so each row's action can close it. It is assigned before
            // Show, so it is set by the time any action runs.
            ActionTitlesCustomDialog dialog = null;
            // Each row's action makes that period current by its Id, reloads the period text and
            // list, and closes the dialog.
            List<ActionTitle> list = selectedList.Select(
                item => new ActionTitle
                {
                    Title = item.Description,
                    Action = () =>
                        {
                            if (this._timeCardService == null)
                                this._timeCardService = new MyTimeCardService();

                            GlobalContext.PresentationManager.CurrentPayrollID = item.Id;

                            this.ResetPeriodText();
                            this.ReloadTimeCardList();

                            dialog.Close();
                        }
                }).ToList();

            dialog = new ActionTitlesCustomDialog(
                this.mActivity,
                list,
                "Select Pay Period");
            dialog.Show();
        }
    }
}
