/*
 * Loads division tax notices and notice types and shows them in an expandable list filtered by a
 * year picker, with buttons to upload a notice or open one. OnCreateView inflates the layout, then
 * runs SetupLayout, SetupActions, SetupFonts and Sync in that order, each through
 * logger.CatchAndLog; the later steps use the views that SetupLayout looks up. Sync fetches both
 * lists on a pool thread and rebuilds the adapter on the UI thread. A pull to refresh runs Sync
 * again, and so does OnResume when the static force flag is set. Choosing a year rebuilds the
 * adapter from the lists already held, with no new fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.SupervisorActivities;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
using Newtonsoft.Json;
using WebService;
using Android.App;
using Android.Support.V4.Content.Res;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;

namespace ZalroTro.Mobile.Android.UI.Fragments
{
    public class SvPayrollNoticesFragment : Fragment, SwipeRefreshLayout.IOnRefreshListener
    {
        /// <summary>
        /// Start and finish logging are both turned off for this logger, which all instances share.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("SvPayrollNoticesFragment") { LogStart = false, LogFinish = false };

        private View view;
        private View groupView;
        private View divider;
        private TextView header;
        private TextView emptyViewTV;
        private TextView infoNoticeTitleTV;
        private TextView infoNoticeParagraphTV;
        private Button filterButton;
        private Button btnToggle;
        private AppCompatImageButton uploadButton;
        private Activity activity;
        /// <summary>
        /// Filled by Sync from TaxNoticeTask.Get; the year filter rebuild reads it too, so that
        /// rebuild depends on a finished Sync.
        /// </summary>
        private List<DivisionTaxNotice> payrollNoticeList;
        private ExpandableListView payrollNoticeELV;
        private PayrollNoticeExpandableAdapter adapter;
        private PopupWindow groupByPopup;
        /// <summary>
        /// Holds the filter button's text: its layout text at first, later the chosen popup entry,
        /// either "Show All" or a year. Each new adapter receives it.
        /// </summary>
        private string yearFilter;
        private SearchByListAdapter groupByAdapter;
        private ListView groupByListView;
        /// <summary>
        /// Notice types from TaxNoticeTask.GetTaxNoticeType; they are passed to every adapter and
        /// serialized into the details intent.
        /// </summary>
        private List<Enumish> taxNoticeTypeList;
        private SwipeRefreshLayout swipeRefreshLayout;
        private CustomProgressDialog progressDialog;
        /// <summary>
        /// Makes only the first Sync show the progress dialog; later pulls rely on the swipe
        /// spinner, and OnResume shows the dialog itself when forced.
        /// </summary>
        private bool firstLoad = true;

        /// <summary>
        /// When set, the next OnResume shows the progress dialog, reloads and clears the flag;
        /// because it is static, one flag covers every instance.
        /// </summary>
        public static bool force;

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            this.activity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(activity, () =>
            {
                // Each step runs through CatchAndLog under its own name, paired with the saved
                // state (null when there is none) and a step number from 1 to 5.
                logger.CatchAndLog("SvPayrollNoticesFragment.OnCreateView", new LogPair<Dictionary<string, object>, int>(savedInstanceState?.Serializable(), 1), () =>
                {
                    base.OnCreateView(inflater, container, savedInstanceState);

                    view = inflater.Inflate(Resource.Layout.empayrollnotices, container, false);
                });

                // SetupLayout must come before the rest, because SetupActions, SetupFonts and Sync
                // all use the views and the progress dialog it assigns.
                logger.CatchAndLog("SvPayrollNoticesFragment.SetupLayout", new LogPair<Dictionary<string, object>, int>(savedInstanceState?.Serializable(), 2), SetupLayout);
                logger.CatchAndLog("SvPayrollNoticesFragment.SetupActions", new LogPair<Dictionary<string, object>, int>(savedInstanceState?.Serializable(), 3), SetupActions);
                logger.CatchAndLog("SvPayrollNoticesFragment.SetupFonts", new LogPair<Dictionary<string, object>, int>(savedInstanceState?.Serializable(), 4), SetupFonts);
                logger.CatchAndLog("SvPayrollNoticesFragment.Sync", new LogPair<Dictionary<string, object>, int>(savedInstanceState?.Serializable(), 5), Sync);
            });

            return view;
        }

        /// <summary>
        /// Reloads both lists and redraws the list; it is called on creation, on pull to refresh
        /// and from OnResume when forced.
        /// </summary>
        private void Sync()
        {
            if (firstLoad == true)
            {
                progressDialog?.Show();
                firstLoad = false;
            }

            // The two fetches run one after the other on a pool thread, keeping the UI thread
            // free, and their results are stored in fields before any view is touched.
            System.Threading.ThreadPool.QueueUserWorkItem(async o =>
            {
                payrollNoticeList = await TaxNoticeTask.Get().ConfigureAwait(false);
                taxNoticeTypeList = await TaxNoticeTask.GetTaxNoticeType().ConfigureAwait(false);

                // Views may be changed only on the UI thread, so the spinner, the dialog and the
                // adapter are updated here.
                activity.RunOnUiThread(() =>
                {
                    swipeRefreshLayout.Refreshing = false;
                    progressDialog?.Dismiss();

                    // An empty result hides the divider and the filter button and shows the empty
                    // message; otherwise a new adapter is built with the current yearFilter.
                    if (payrollNoticeList.Any())
                    {
                        emptyViewTV.Visibility = ViewStates.Gone;
                        divider.Visibility = ViewStates.Visible;
                        filterButton.Visibility = ViewStates.Visible;

                        adapter = new PayrollNoticeExpandableAdapter(activity, payrollNoticeList, taxNoticeTypeList, yearFilter);
                        payrollNoticeELV.SetAdapter(adapter);

                        // The first group opens by default, but ExpandGroup(0) runs only when the
                        // adapter reports at least one group.
                        if (adapter.GroupCount > 0)
                            payrollNoticeELV.ExpandGroup(0);
                    }
                    else
                    {
                        divider.Visibility = ViewStates.Gone;
                        filterButton.Visibility = ViewStates.Gone;
                        emptyViewTV.Visibility = ViewStates.Visible;
                    }
                });
            });
        }

        public override void OnResume()
        {
            base.OnResume();

            // The progress dialog already exists because SetupLayout created it in OnCreateView.
            // The flag is cleared right after the reload is queued, so each setting causes one
            // reload.
            if (force == true)
            {
                progressDialog.Show();
                Sync();
                force = false;
            }
        }

        /// <summary>
        /// Called by the SwipeRefreshLayout on a pull; Sync turns the spinner off once the data
        /// arrives.
        /// </summary>
        public void OnRefresh()
        {
            Sync();
        }

        private void SetupLayout()
        {
            header = view.FindViewById<TextView>(Resource.Id.header);
            filterButton = view.FindViewById<Button>(Resource.Id.txtGroupBy);
            uploadButton = view.FindViewById<AppCompatImageButton>(Resource.Id.uploadButton);
            payrollNoticeELV = view.FindViewById<ExpandableListView>(Resource.Id.payrollNoticeELV);
            btnToggle = view.FindViewById<Button>(Resource.Id.btnToggle);
            swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_container);
            emptyViewTV = view.FindViewById<TextView>(Resource.Id.emptyViewTV);
            divider = view.FindViewById<View>(Resource.Id.divider);
            infoNoticeParagraphTV = view.FindViewById<TextView>(Resource.Id.infoNoticeParagraphTV);
            infoNoticeTitleTV = view.FindViewById<TextView>(Resource.Id.infoNoticeTitleTV);

            progressDialog = new CustomProgressDialog(activity, "Loading payroll notices...");

            swipeRefreshLayout.SetOnRefreshListener(this);
            // The filter button's layout text serves as the first year filter.
            yearFilter = filterButton.Text;

            var drawable = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.arrow_icon, null);
            // SetCompoundDrawables uses the drawable's own bounds, so they are set first. The
            // arrow is shrunk by 40 px in width and 25 px in height, e.g. an intrinsic 64 by 48
            // icon is drawn at 24 by 23.
            drawable.SetBounds(0, 0, drawable.IntrinsicWidth - 40, drawable.IntrinsicHeight - 25);
            filterButton.SetCompoundDrawables(null, null, drawable, null);
        }

        private void SetupFonts()
        {
            header.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            filterButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            emptyViewTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            infoNoticeParagraphTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            infoNoticeTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            // The menu button casts the host activity to SvMainActivity to open its side menu.
            btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ((SvMainActivity)Activity).OpenSideMenu();
                });
            };

            // Starts SvPayrollNoticeStep1Activity through an explicit class intent.
            uploadButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new Intent();
                    intent.SetClass(activity, typeof(SvPayrollNoticeStep1Activity));
                    StartActivity(intent);
                });
            };

            payrollNoticeELV.ChildClick += payrollNotice_ChildClick;
            payrollNoticeELV.GroupClick += payrollNotice_GroupClick;

            // The filter button toggles the year popup: a tap while the popup is showing only
            // closes it.
            filterButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    if (groupByPopup != null && groupByPopup.IsShowing)
                    {
                        groupByPopup.Dismiss();

                        return;
                    }

                    // The popup, its list and the year entries are built on the first open only
                    // and reused after that.
                    if (groupView == null)
                    {
                        groupView = activity.LayoutInflater.Inflate(Resource.Layout.SvGroupBySelect, null);

                        // The popup matches the filter button's width, is 500 px tall and takes
                        // focus.
                        groupByPopup = new PopupWindow(groupView, filterButton.Width, 500, true);

                        groupByPopup.Focusable = true;
                        groupByPopup.OutsideTouchable = true;
                        // PopupWindow needs a background drawable on older Android versions before
                        // outside touches will dismiss it.
                        groupByPopup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                        groupByListView = groupByPopup.ContentView.FindViewById<ListView>(Resource.Id.groupByListView);

                        var timeCardService = new MyTimeCardService();
                        // Years count back from the server's date rather than the device clock.
                        var currentDate = timeCardService.GetServerDateTime();

                        // Entries are "Show All", the current year Y, then Y-1 through Y-4: six
                        // rows covering five years.
                        var list = new List<string>();
                        list.Add("Show All");
                        list.Add(currentDate.Year.ToString());
                        for (int i = 0; i < 4; i++)
                        {
                            currentDate = currentDate.AddYears(-1);
                            list.Add(currentDate.Year.ToString());
                        }

                        groupByAdapter = new SearchByListAdapter(activity, list, false);

                        groupByListView.Adapter = groupByAdapter;
                        groupByListView.ItemsCanFocus = false;
                    }

                    // On a choice, every row in SearchByListAdapter.groupByDictionary is painted
                    // grey and the chosen row blue, and the button text becomes the new filter.
                    groupByListView.ItemClick += (s, ev) =>
                    {
                        Helper.Debounce(() =>
                        {
                            Helper.ActionWrapper(activity, () =>
                            {
                                groupByListView = groupByPopup.ContentView.FindViewById<ListView>(Resource.Id.groupByListView);

                                var choiceString = ((SearchByListAdapter)groupByListView.Adapter).GetItemAtPosition(ev.Position);

                                foreach (KeyValuePair<int, View> gv in SearchByListAdapter.groupByDictionary)
                                {
                                    gv.Value.FindViewById<TextView>(Resource.Id.textview_title).SetTextColor(Color.ParseColor("#373737"));
                                }

                                var referenceView = SearchByListAdapter.groupByDictionary[ev.Position].FindViewById<TextView>(Resource.Id.textview_title);
                                referenceView.SetTextColor(Color.ParseColor("#0288D2"));

                                filterButton.Text = choiceString;
                                yearFilter = filterButton.Text;

                                // The list is rebuilt from the notices already loaded, using the
                                // new filter; when none were loaded, only the popup closes.
                                if (payrollNoticeList.Any())
                                {
                                    adapter = new PayrollNoticeExpandableAdapter(activity, payrollNoticeList, taxNoticeTypeList, yearFilter);
                                    payrollNoticeELV.SetAdapter(adapter);

                                    if (adapter.GroupCount > 0)
                                        payrollNoticeELV.ExpandGroup(0);
                                }


                                groupByPopup.Dismiss();
                            });
                        });
                    };

                    // The negative y offset lifts the popup by the button's height plus 15 px, so
                    // it covers the button instead of opening below it.
                    groupByPopup.ShowAsDropDown(filterButton, 0, -(filterButton.Height + 15));
                });
            };
        }

        /// <summary>
        /// Expansion is toggled by hand, and the group's arrow image is swapped to match: the down
        /// arrow when collapsing, the up arrow when expanding.
        /// </summary>
        private void payrollNotice_GroupClick(object clickedView, ExpandableListView.GroupClickEventArgs e)
        {
            var ev = (ExpandableListView)clickedView;
            // The group's row is the GroupPosition-th view in the adapter's static groupIndicator
            // dictionary, counted in its enumeration order.
            var groupView = PayrollNoticeExpandableAdapter.groupIndicator.Values.ElementAt(e.GroupPosition);
            var imageView = groupView.FindViewById<ImageView>(Resource.Id.groupIndicator);

            if (ev.IsGroupExpanded(e.GroupPosition))
            {
                imageView.SetImageResource(Resource.Drawable.arrow_icon);
                ev.CollapseGroup(e.GroupPosition);
            }
            else
            {
                imageView.SetImageResource(Resource.Drawable.arrow_up_icon);
                ev.ExpandGroup(e.GroupPosition);
            }
        }

        /// <summary>
        /// Opens the details screen for the tapped notice, passing the notice as JSON under "tax"
        /// and the whole notice type list as JSON under "taxRateList".
        /// </summary>
        private void payrollNotice_ChildClick(object sender, ExpandableListView.ChildClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                var groupDate = adapter.GetItemByPosition(e.GroupPosition, e.ChildPosition);

                var intent = new Intent();
                intent.PutExtra("tax", groupDate.ToJson());
                intent.PutExtra("taxRateList", JsonConvert.SerializeObject(taxNoticeTypeList));

                intent.SetClass(activity, typeof(SvPayrollNoticeDetailsActivity));
                StartActivity(intent);
            });
        }
    }
}
