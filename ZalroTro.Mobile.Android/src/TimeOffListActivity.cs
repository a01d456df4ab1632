/*
 * Shows an employee's time-off requests and accrual figures on one screen. OnCreate finds the
 * views, builds the presenter, starts an accrual sync and initializes the presenter on pool
 * threads. LoadView waits on the presenter, then fills two lists on the UI thread: a plain list
 * for requests whose status key is not 0, and a swipeable list for key 0 whose back view offers
 * deletion. It also draws three doughnuts from the presenter's accrual. Deleting, or a detail
 * screen that finishes with Result.Ok, leads back to LoadView or to a new sync.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Widget;
using Android.Views;
using Android.Util;
using Android.Support.V4.Content;
using AListView = Android.Widget.ListView;
using BriteLio.TimeAttendance.Mobile.UI.Shared;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using Android.Content;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using System.Diagnostics;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using System.Threading;
using Com.Telerik.Widget.List;
using Com.Telerik.Widget.Chart.Engine.Databinding;
using Com.Telerik.Widget.Chart.Visualization.Common;
using Com.Telerik.Widget.Chart.Visualization.PieChart;
using Android.Graphics;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Charts;

namespace ZalroTro.Mobile.Android {
    /// <summary>
    /// Locks the screen to portrait, hides the title bar and keeps the soft keyboard hidden when
    /// the activity opens.
    /// </summary>
    [Activity(Label = "Absence", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class TimeOffListActivity : MainActivity, IAbsenceView
    {
        /// <summary>
        /// Created in OnCreate, so every member that reads it must run after OnCreate.
        /// </summary>
        private AbsencePresenter _presenter;
        /// <summary>
        /// Holds only the most recent sync task; each RefreshAbsence replaces it, and OnBackPressed
        /// cancels whichever is current.
        /// </summary>
        private AccrualsSyncTask accrualTask;

        ImageView refreshProgress;
        private ListView frmAbsenceList;
        
        private TextView btnUsed, btnAllowed, btnAvlaible;
        private TextView txtMainHeaderTex, allowedTv, balanceTv, usedTv, AccrualListItem_Used_HoursLabel, AccrualListItem_Available_HoursLabel;
        private Button btnSync, btnBack;
        private AnimationDrawable progressAnimationDrawable;
        /// <summary>
        /// Loading dialog shown in OnCreate and handed to each AccrualsSyncTask, so the task and
        /// the activity share one dialog instance.
        /// </summary>
        private CustomProgressDialog dialog;
        private RelativeLayout AccrualListItemDonuts;

        /// <summary>
        /// Swipeable list for requests with status key 0; LoadView hides it when there are none.
        /// </summary>
        private RadListView deletableList;

        /// <summary>
        /// Kept in a field so the listener registered on the swipe behavior stays referenced by the
        /// activity.
        /// </summary>
        private RadListViewSwipeListener listViewListener;

        public int DivisionPTOAccrualID
        {
            get
            {
                // Reads the "Id" extra from the launching intent, or 0 when the intent has no such
                // extra.
                return Intent.GetIntExtra("Id", 0);
            }
        }

        private static void RemoveChartViews(ViewGroup container)
        {
            // Walks from the last child to the first, because removing a child shifts the indexes
            // of the children after it; counting upward would skip the child that moves into the
            // freed slot.
            for (int i = container.ChildCount - 1; i >= 0; i--)
            {
                // Only chart views are removed, so labels or other children in the same container
                // stay in place.
                if (container.GetChildAt(i) is RadPieChartView)
                {
                    container.RemoveViewAt(i);
                }
            }
        }

        /// <summary>
        /// Builds one two-slice doughnut per figure and appends it to its container; chart views
        /// from an earlier call are removed first, so each container holds one chart.
        /// </summary>
        private void SetupDonutCharts(EmployeeAccrual accrual)
        {
            var redDonut = FindViewById<LinearLayout>(Resource.Id.AccrualListItem_Used_Chart);
            var greenDonut = FindViewById<LinearLayout>(Resource.Id.AccrualListItem_Allowed_Chart);
            var blueDonut = FindViewById<LinearLayout>(Resource.Id.AccrualListItem_Balance_Chart);
            // Clearing the old charts first keeps repeated LoadView calls from stacking a new
            // chart beside the old one in each container.
            RemoveChartViews(redDonut);
            RemoveChartViews(greenDonut);
            RemoveChartViews(blueDonut);

            // Fill, stroke and arc share one color in each style, so a slice draws as a solid band
            // with no contrasting edge.
            SliceStyle greenSlice = new SliceStyle
            {
                FillColor = Color.ParseColor("#2CA14C"),
                StrokeColor = Color.ParseColor("#2CA14C"),
                StrokeWidth = 2,
                ArcColor = Color.ParseColor("#2CA14C"),
                ArcWidth = 2
            };
            SliceStyle redSlice = new SliceStyle
            {
                FillColor = Color.ParseColor("#DE2424"),
                StrokeColor = Color.ParseColor("#DE2424"),
                StrokeWidth = 2,
                ArcColor = Color.ParseColor("#DE2424"),
                ArcWidth = 2
            };
            SliceStyle blueSlice = new SliceStyle
            {
                FillColor = Color.ParseColor("#01AEF0"),
                StrokeColor = Color.ParseColor("#01AEF0"),
                StrokeWidth = 2,
                ArcColor = Color.ParseColor("#01AEF0"),
                ArcWidth = 2
            };
            SliceStyle grayRemainderSlice = new SliceStyle
            {
                FillColor = Color.ParseColor("#EEEEEE"),
                StrokeColor = Color.ParseColor("#EEEEEE"),
                StrokeWidth = 2,
                ArcColor = Color.ParseColor("#EEEEEE"),
                ArcWidth = 2
            };


            // Style order matches data order: the first data item takes the colored style and the
            // second, "Remainder", takes the gray one.
            List<SliceStyle> greenSliceStyles = new List<SliceStyle> { greenSlice, grayRemainderSlice };
            List<SliceStyle> redSliceStyles = new List<SliceStyle> { redSlice, grayRemainderSlice };
            List<SliceStyle> blueSliceStyles = new List<SliceStyle> { blueSlice, grayRemainderSlice };

            RadPieChartView redDonutChartView = new RadPieChartView(this);
            // An inner radius factor of 0.85 leaves a thin ring; the binding reads each
            // DoughnutResult's value through the name "Result".
            DoughnutSeries redDoughnutSeries = new DoughnutSeries()
            {
                InnerRadiusFactor = 0.85f,
                SliceStyles = redSliceStyles,
                ValueBinding = new DoughnutResultDataBinding("Result")
            };
            Java.Util.ArrayList redDonutItems = new Java.Util.ArrayList();
            double usedHours = (double)accrual.Used;
            // Negative used hours are clamped to 0 so the colored slice never gets a negative
            // size.
            usedHours = usedHours > 0 ? usedHours : 0;
            // Remainder is allowed minus used, e.g. used 8 and allowed 40 give 8 red and 32 gray.
            // When both are 0 it becomes 100, so the chart shows a full gray ring.
            double usedHoursRemainder = usedHours == 0 && (double)accrual.Allowed - usedHours == 0 ? 100 : (double)accrual.Allowed - usedHours;
            // Overuse is clamped, e.g. used 50 and allowed 40 give -10, which becomes 0, so the
            // ring is all red.
            usedHoursRemainder = usedHoursRemainder > 0 ? usedHoursRemainder : 0;
            redDonutItems.Add(new DoughnutResult("Used", usedHours));
            redDonutItems.Add(new DoughnutResult("Remainder", usedHoursRemainder));
            redDoughnutSeries.Data = redDonutItems;
            redDonutChartView.Series.Add(redDoughnutSeries);
            redDonut.AddView(redDonutChartView);

            RadPieChartView greenDonutChartView = new RadPieChartView(this);
            DoughnutSeries greenDoughnutSeries = new DoughnutSeries()
            {
                InnerRadiusFactor = 0.85f,
                SliceStyles = greenSliceStyles,
                ValueBinding = new DoughnutResultDataBinding("Result")
            };
            Java.Util.ArrayList greenDonutItems = new Java.Util.ArrayList();
            double allowedHours = (double)accrual.Allowed;
            allowedHours = allowedHours > 0 ? allowedHours : 0;
            // The allowed ring has no real remainder: it is 1 only when allowed is 0, so the ring
            // is fully gray then and fully green for any positive allowance.
            double allowedHoursRemainder = allowedHours == 0 ? 1 : 0;
            allowedHoursRemainder = allowedHoursRemainder > 0 ? allowedHoursRemainder : 0;
            greenDonutItems.Add(new DoughnutResult("Allowed", allowedHours));
            greenDonutItems.Add(new DoughnutResult("Remainder", allowedHoursRemainder));
            greenDoughnutSeries.Data = greenDonutItems;
            greenDonutChartView.Series.Add(greenDoughnutSeries);
            greenDonut.AddView(greenDonutChartView);

            RadPieChartView blueDonutChartView = new RadPieChartView(this);
            DoughnutSeries blueDoughnutSeries = new DoughnutSeries()
            {
                InnerRadiusFactor = 0.85f,
                SliceStyles = blueSliceStyles,
                ValueBinding = new DoughnutResultDataBinding("Result")
            };
            Java.Util.ArrayList blueDonutItems = new Java.Util.ArrayList();
            double balanceHours = (double)accrual.Balance;
            balanceHours = balanceHours > 0 ? balanceHours : 0;
            // The balance ring pairs balance with used hours, e.g. balance 32 and used 8 give 32
            // blue and 8 gray. When both are 0 the gray remainder becomes 100.
            double balanceHoursRemainder = balanceHours == 0 && (double)accrual.Used == 0 ? 100 : (double)accrual.Used;
            // Negative used hours give a remainder of 0 here, so the ring shows balance alone.
            balanceHoursRemainder = balanceHoursRemainder > 0 ? balanceHoursRemainder : 0;
            blueDonutItems.Add(new DoughnutResult("Balance", balanceHours));
            blueDonutItems.Add(new DoughnutResult("Remainder", balanceHoursRemainder));
            blueDoughnutSeries.Data = blueDonutItems;
            blueDonutChartView.Series.Add(blueDoughnutSeries);
            blueDonut.AddView(blueDonutChartView);
        }

        private Dictionary<string, AbsencePolicyAdapter> CreateExpenseListDictionary(
            Dictionary<int, List<EmployeeAbsence>> sortedObjects
        )
        {
            var dictionary = new Dictionary<string, AbsencePolicyAdapter>();
            var sortedDictionary = sortedObjects.OrderBy(de => de.Key == 1 ? 1 : (de.Key == 0 ? 2 : (de.Key == 2 ? 3 : 4)));
            foreach (var de in sortedDictionary)
            {
                string key = Enum.GetName(typeof(Presentation.Mobile.Enums.ExpenseRequestStatus), de.Key);
                dictionary.Add(key, new AbsencePolicyAdapter(this, de.Value, false));
            }
            return dictionary;
        }

        public override void OnBackPressed()
        {
            // Stops an in-flight sync before the activity leaves; the null check covers the case
            // where no sync was ever started.
            accrualTask?.Cancel(true);
            base.OnBackPressed();
        }

        protected override void OnCreate(global::Android.OS.Bundle bundle)
        {
            var thisContext = this;
            Helper.ActionWrapper(thisContext, () =>
            {
                // The layout must be set before SetupLayout, because every FindViewById there
                // searches this content view.
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.TimeOffList);
                // SetupActions and FontSetup read the view fields, so they can only run after
                // SetupLayout has filled those fields.
                SetupLayout();

                _presenter = new AbsencePresenter(this);

                SetupActions();

                FontSetup();

                // Created before the pool work is queued, because RefreshAbsence passes this
                // dialog to the sync task it builds.
                dialog = new CustomProgressDialog(thisContext, "Loading...");

                dialog.Show();

                // The sync and presenter setup run off the UI thread. The presenter's
                // initialization is queued only after RefreshAbsence has returned on the first
                // pool thread, so the sync task already exists by then.
                ThreadPool.QueueUserWorkItem(_ => {
                    RefreshAbsence();
                    
                    ThreadPool.QueueUserWorkItem(o =>
                    {
                        _presenter.OnInitilizePreseneter();
                    });
                });

                frmAbsenceList.Focusable = false;//To Stop autoScrolling
            });
        }

        private void FontSetup()
        {
            // Each call depends on SetupLayout having found the view; a missing view id would
            // leave the field null and throw here.
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            allowedTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            balanceTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            usedTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            AccrualListItem_Used_HoursLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            AccrualListItem_Available_HoursLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnUsed.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnAllowed.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnAvlaible.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            // Debounced by 350 ms so a quick double tap does not run Finish twice.
            btnBack.Click += (a, o) =>
            {
                ZalroTro.Mobile.Android.Helper.Debounce(() =>
                {
                    this.Finish();
                }, 350);
            };
            btnSync.Click += (a, o) =>
            {
                // Each sync tap builds and runs a new AccrualsSyncTask through RefreshAbsence,
                // replacing the one stored in accrualTask.
                Helper.Debounce(RefreshAbsence, 350);
            };
        }

        private void SetupLayout()
        {
            txtMainHeaderTex = FindViewById<TextView>(Resource.Id.AbsenceListHeader_Main_HeaderText);
            frmAbsenceList = FindViewById<ListView>(Resource.Id.AbsenceListBody_Main_ListView);
            allowedTv = FindViewById<TextView>(Resource.Id.AccrualListItem_Allowed_Label);
            balanceTv = FindViewById<TextView>(Resource.Id.AccrualListItem_Balance_Label);
            usedTv = FindViewById<TextView>(Resource.Id.AccrualListItem_Used_Label);
            AccrualListItem_Used_HoursLabel = FindViewById<TextView>(Resource.Id.AccrualListItem_Used_HoursLabel);
            AccrualListItem_Available_HoursLabel = FindViewById<TextView>(Resource.Id.AccrualListItem_Balance_HoursLabel);
            btnUsed = FindViewById<TextView>(Resource.Id.AccrualListItem_Used_Hours);
            btnAllowed = FindViewById<TextView>(Resource.Id.AccrualListItem_Allowed_Hours);
            btnAvlaible = FindViewById<TextView>(Resource.Id.AccrualListItem_Balance_Hours);
            btnSync = FindViewById<Button>(Resource.Id.btnClockInOutSync);
            btnBack = FindViewById<Button>(Resource.Id.AbsenceListHeader_Main_BackButton);

            // On the first call the field is null and nothing is disposed; on a repeat call the
            // earlier wrapper is released before the lookup.
            deletableList?.Dispose();
            deletableList = FindViewById<RadListView>(Resource.Id.AbsenceListBody_Main_DeletableListView);

            refreshProgress = FindViewById<ImageView>(Resource.Id.OfflineBanner_RefreshProgress);
            AccrualListItemDonuts = FindViewById<RelativeLayout>(Resource.Id.AccrualListItem_Donuts);
            //  Start Progress wheel drawable animation
            progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(this, Resource.Drawable.refresh_spin);
            refreshProgress.SetImageDrawable(progressAnimationDrawable);
            // Starts the spinner animation as soon as the layout is set up; the view and drawable
            // are then passed to each sync task.
            progressAnimationDrawable.Start();
            // Existing behaviors are cleared, so repeated setup leaves only the one swipe behavior
            // added below.
            deletableList.ClearBehaviors();
            SwipeExecuteBehavior swipeExecuteBehavior = new SwipeExecuteBehavior();
            deletableList.AddBehavior(swipeExecuteBehavior);
            // Limits the swipe to 350 pixels in either direction, which bounds how far an item
            // slides to show its back view.
            swipeExecuteBehavior.SwipeLimitStart = -350;
            swipeExecuteBehavior.SwipeLimitEnd = 350;
            listViewListener = new RadListViewSwipeListener(this);
            swipeExecuteBehavior.AddListener(listViewListener);
            // The count check keeps repeated setup from adding a second divider decoration.
            if (deletableList.ItemDecorationCount == 0)
            {
                deletableList.AddItemDecoration(new ItemDecorationRecyclerView(true, true, false));
            }
        }

        private TimeOffListDataAdapter CreateAdapter(Dictionary<int, List<EmployeeAbsence>> sortedObjects)
        {
            var dictionary = new Dictionary<string, IAdapter>();

            // Groups are ordered by ascending status key, and each key becomes its
            // AbsenceRequestStatus name as the section title. A key with no matching enum member
            // gives a null name, which Dictionary.Add rejects with ArgumentNullException.
            foreach (var de in sortedObjects.OrderBy(de => de.Key)) {
                string key = Enum.GetName(typeof(Presentation.Mobile.Enums.AbsenceRequestStatus), de.Key);
                dictionary.Add(key, new AbsencePolicyAdapter(this, de.Value, false));
            }
            
            // The combined adapter receives the sections in that order.
            TimeOffListDataAdapter adaptor = new TimeOffListDataAdapter(this, dictionary, false);
            return adaptor;
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                var lvmain = FindViewById<AListView>(Resource.Id.AbsenceListBody_Main_ListView);
                // The tapped position is mapped to a record through the adapter LoadView set, so
                // this handler relies on LoadView having run first.
                var absenceRec = ((TimeOffListDataAdapter)lvmain.Adapter).GetItemByPosition(e.Position);
                Intent intent = new Intent();
                intent.SetClass(this, typeof(TimeOffDetailLockedActivity));
                intent.PutExtra("AbsenceID", absenceRec.EmployeeAbsenceId);
                // Request code 0 returns to OnActivityResult, which resyncs when the detail screen
                // reports Result.Ok.
                StartActivityForResult(intent, 0);

            }, 350);
        }

        private void DeleteRequest(int pendingAbsenceId)
        {
            CustomProgressDialog _progressDialog = new CustomProgressDialog(this, "Deleting Time Off Request In Progress...");
            // The dialog is shown on the calling thread before the pool work starts, and it is
            // dismissed in either callback.
            _progressDialog.Show();
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                // Both callbacks use RunOnUiThread, because the delete finishes on a pool thread
                // and views may only be changed on the UI thread.
                Action deleteSuccessCallback = () => {
                    RunOnUiThread(() =>
                    {
                        UITools.SafelyDismissDialog(this, _progressDialog);
                        // Declared null first so the button lambdas can capture the variable
                        // before the message box is assigned to it.
                        CustomMessageBox overlay = null;
                        overlay = new CustomMessageBox(
                                this, "Success", "Successfully deleted your request.", CustomMessageBox.MessageType.Success, false, true, false, "", "OK", false,
                                () => {
                                    overlay.Close();
                                    // Both buttons of the success box reload the lists, so the
                                    // deleted request disappears whichever one the user taps.
                                    LoadView();
                                }, () => {
                                    overlay.Close();
                                    LoadView();
                                }
                            );
                        overlay.Show();
                    });
                };

                Action deleteErrorCallback = () => {
                    RunOnUiThread(() =>
                    {
                        UITools.SafelyDismissDialog(this, _progressDialog);
                        CustomMessageBox overlay = null;
                        overlay = new CustomMessageBox(
                            this, "Error", "Unfortunately there was a server communication error while deleting your request, would you like to try again?", CustomMessageBox.MessageType.Error, true, true, false, "No", "Yes", false,
                            () => {
                                overlay.Close();
                            }, () => {
                                overlay.Close();
                                // Choosing "Yes" retries with the same id through a fresh call,
                                // which shows a new progress dialog; retries continue for as long
                                // as the user keeps choosing "Yes".
                                this.DeleteRequest(pendingAbsenceId);
                            }
                        );
                        overlay.Show();
                    });
                };
                // The callbacks are handed to the task, which decides which one runs.
                await AbsenceRequestsTasks.Delete(pendingAbsenceId, deleteSuccessCallback, deleteErrorCallback);
            });
        }

        public void LoadView()
        {
            List<EmployeeAbsence> absenceList = null;
            TimeOffListDataAdapter nonDeletableAdapter = null;
            DeletableAbsenceDataSourceAdapter deletableAdapter = null;
            AListView nonDeletableListView = null;
            nonDeletableListView?.Dispose();
            // The lookup runs on the calling thread, and the view is captured for the UI-thread
            // block below.
            nonDeletableListView = FindViewById<ListView>(Resource.Id.AbsenceListBody_Main_ListView);

            ThreadPool.QueueUserWorkItem(v =>
            {
                Helper.ActionWrapper(this, () =>
                {
                    while (!_presenter.Updated()) { if (_presenter.Updated()) break; }

                    // The list is read only after the presenter reports it has been updated.
                    absenceList = _presenter.GetAbsenceList();

                    Dictionary<int, List<EmployeeAbsence>> sortedAbsenceList = _presenter.GetSortedData(absenceList);
                    // Status key 0 goes to the swipeable list and every other key to the plain
                    // list. For groups {0:[a,b], 1:[c], 2:[d,e]} the plain list gets keys 1 and 2
                    // with 3 rows, and the swipeable list gets key 0.
                    Dictionary<int, List<EmployeeAbsence>> nonDeletables = sortedAbsenceList.Where(x => x.Key != 0).ToDictionary(key => key.Key, val => val.Value);
                    Dictionary<int, List<EmployeeAbsence>> deletableDataset = sortedAbsenceList.Where(x => x.Key == 0).ToDictionary(key => key.Key, val => val.Value);
                    // The adapter is built on the pool thread; only the view changes below run on
                    // the UI thread.
                    nonDeletableAdapter = this.CreateAdapter(nonDeletables);

                    Stopwatch swatch = null;
                    RunOnUiThread(() => swatch = Stopwatch.StartNew());
                    RunOnUiThread(() =>
                    {
                        int totalHeightOfItems = 0;
                        int tot_rows = 0;
                        int listHeight = 0;
                        View item;

                        //Adding the absences
                        for (int i = 0; i < nonDeletables.Count; i++)
                        {
                            // Adds up the rows of every non-deletable group; this total sizes the
                            // list and drives the empty message.
                            tot_rows += nonDeletables.ElementAt(i).Value.Count;
                        }

                        // One sample row is measured with unspecified width and height (0, 0) to
                        // get a single row's natural height for the sizing call.
                        item = nonDeletableAdapter.GetView(1, null, nonDeletableListView);
                        if (item != null)
                        {
                            item.Measure(0, 0);
                            listHeight += item.MeasuredHeight;
                        }

                        nonDeletableListView.Adapter = nonDeletableAdapter;
                        // The list gets an explicit height from the row total, the group count,
                        // the sample row height and the divider height, rather than wrap_content.
                        nonDeletableListView.LayoutParameters.Height = Helper.GetListHeightReMastered(tot_rows, nonDeletables.Count, listHeight, nonDeletableListView.DividerHeight);
                        nonDeletableListView.RequestLayout();

                        // Removing the handler before adding it keeps repeated LoadView calls from
                        // attaching it twice, which would open the detail screen twice per tap.
                        nonDeletableListView.ItemClick -= HandleItemClick;
                        nonDeletableListView.ItemClick += HandleItemClick;

                        List<EmployeeAbsence> deletables = new List<EmployeeAbsence>();
                        if (deletableDataset.Any())
                        {
                            deletableList.Visibility = ViewStates.Visible;
                            deletables.AddRange(deletableDataset?.Values?.ElementAt(0)?.OrderByDescending(a => a?.Date));
                            deletables = deletableDataset.Values?.ElementAt(0);
                            deletables.Insert(0, null); // creates a space between the search view and the available time block on the items list.
                            // The key 0 group, now holding the leading null slot, is written back
                            // so the swipeable adapter sees it; the back-view click goes to
                            // DeletableList_BackViewClicked.
                            deletableDataset[0] = deletables;
                            deletableAdapter = new DeletableAbsenceDataSourceAdapter(this, deletableDataset, DeletableList_BackViewClicked);
                            deletableList.SetAdapter(deletableAdapter);
                            // Same remove-then-add rule as the plain list, so one tap opens one
                            // detail screen.
                            deletableList.ItemClick -= DeletableList_FrontViewClicked;
                            deletableList.ItemClick += DeletableList_FrontViewClicked;
                        }
                        else
                        {
                            deletableList.Visibility = ViewStates.Gone;
                        }

                        // The empty message is shown when no requests are listed and hidden
                        // otherwise.
                        TextView noTimeOffAvailableMessage = FindViewById<TextView>(Resource.Id.AbsenceListBody_Main_NoTimeOffMessage);
                        if (tot_rows == 0 && !deletableDataset.Any())
                        {
                            noTimeOffAvailableMessage.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
                            noTimeOffAvailableMessage.Visibility = global::Android.Views.ViewStates.Visible;
                        }
                        else
                        {
                            noTimeOffAvailableMessage.Visibility = global::Android.Views.ViewStates.Gone;
                        }

                        Display display = WindowManager.DefaultDisplay;
                        DisplayMetrics displayMetrics = new DisplayMetrics();
                        display.GetMetrics(displayMetrics);

                        EmployeeAccrual accrual = _presenter.GetAccrual();
                        // Without an accrual the whole donut area is hidden, so the figures and
                        // charts are only set for a real accrual.
                        if (accrual != null)
                        {
                            AccrualListItemDonuts.Visibility = ViewStates.Visible;
                            
                            btnUsed.Text = accrual.Used.ToString();
                            btnAvlaible.Text = accrual.Balance.ToString();
                            btnAllowed.Text = accrual.Allowed.ToString();
                            
                            // Runs on the UI thread because it adds chart views to the layout.
                            SetupDonutCharts(accrual);
                        }
                        else
                        {
                            AccrualListItemDonuts.Visibility = ViewStates.Gone;
                        }
                    });

                    System.Threading.Thread.Sleep(10000);
                    RunOnUiThread(() =>
                    {
                        swatch.Stop();
                        var elapsedMs = swatch.ElapsedMilliseconds;
                        var test = elapsedMs;
                        var runTimes = TimeOffListDataAdapter.GetItemRuntimeTotal;
                        var test2 = 0 + runTimes;
                    });
                });
            });
        }

        private void DeletableList_BackViewClicked(int position)
        {
            // The record is taken when the back view is clicked, before the debounce delay, so the
            // confirmation deletes the item that was tapped.
            var items = ((DeletableAbsenceDataSourceAdapter)deletableList.GetAdapter()).GetItemByPosition(position);
            CustomMessageBox overlay = null;
            Helper.Debounce(() =>
            {
                RunOnUiThread(() =>
                {
                    overlay = new CustomMessageBox(
                        this, "Delete Pending Request", "Would you like to delete this pending request?", CustomMessageBox.MessageType.Information, true, true, false, "No", "Yes", false,
                        () =>
                        {
                            overlay.Close();
                        },
                        () =>
                        {
                            overlay.Close();
                            // Only "Yes" starts the delete; "No" just closes the prompt.
                            DeleteRequest(items.EmployeeAbsenceId);
                        }
                    );
                    overlay.Show();
                });
            }, 350);
        }

        private void DeletableList_FrontViewClicked(object sender, RadListView.ItemClickEventArgs e)
        {
           Helper.Debounce(() =>
                {
                    // The adapter position comes from P0; position 0 is the null slot that
                    // LoadView inserts, so it is looked up but never opened.
                    var item = ((DeletableAbsenceDataSourceAdapter)deletableList.GetAdapter()).GetItemByPosition(e.P0);
                    if (e.P0 != 0)
                    {
                        Intent intent = new Intent();
                        intent.SetClass(this, typeof(TimeOffDetailLockedActivity));
                        intent.PutExtra("AbsenceID", item.EmployeeAbsenceId);
                        StartActivityForResult(intent, 0);
                    }
                }, 350);
        }

        public void RefreshAbsence()
        {
            // Each call makes a new task with the spinner, the shared loading dialog and the sync
            // button, and keeps it in accrualTask so it can be cancelled.
            accrualTask = new AccrualsSyncTask(this, refreshProgress, dialog, btnSync);
            // The sync uses the user name, password and user type held in GlobalContext.
            accrualTask.Execute(ZalroTro.Mobile.Shared.GlobalContext.UserName, ZalroTro.Mobile.Shared.GlobalContext.Password, ZalroTro.Mobile.Shared.GlobalContext.UserType);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Any request code is accepted; only Result.Ok triggers a resync, so a cancelled
            // detail screen leaves the data as it is.
            if (resultCode == Result.Ok)
            {
                this.RefreshAbsence();
            }
        }
    }
}
