/*
 * Shows the employee's requests in two lists: pending ones in a swipeable list whose back view
 * offers deletion, and every other status grouped by status in a plain list. Each resume, and each
 * Ok result from a started screen, runs RequestsSyncTask with this fragment as callback. After a
 * successful sync the task calls LoadView, which waits for the presenter to report an update and
 * then rebuilds both adapters on the UI thread. Item taps open the locked request screen and the
 * add button opens the detail screen. Deletion goes through a confirm box, a background delete and
 * a refresh.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WebService;
using WebService.ZalroTroMobileTimeCardService;
using static ZalroTro.Mobile.Android.Classes.CustomMessageBox;

using static Com.Telerik.Widget.List.SwipeExecuteBehavior;
using Android.Content;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Android.Tools;
using Com.Telerik.Widget.List;
using BriteLio.TimeAttendance.Mobile.UI.Shared;
using ZalroTro.Mobile.Android.Classes;

namespace ZalroTro.Mobile.Android
{
    [Obsolete]
    public class GeneralRequestsFragment : Fragment, IRequestView, IRequestsAsyncResponse
    {
        /// <summary>
        /// Created in OnCreateView with this fragment as its view. It supplies the header text, the
        /// update flag polled by LoadView and the sorted request data.
        /// </summary>
        RequestPresenter _presenter;
        /// <summary>
        /// Created lazily by RefreshRequest and reused across refreshes.
        /// </summary>
        TimeCardService _timeCardService;
        Activity mActivity;
        View mView;



        /// <summary>
        /// Looked up again from the layout by each pending-list click handler; LoadView uses its
        /// own local of the same name.
        /// </summary>
        Com.Telerik.Widget.List.RadListView deletableList;

        TextView txtTopDate, txtMainHeaderTex, frmAbsenceTopLable;

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // Kept for view setup, dialogs and UI-thread calls from background work. Several casts
            // below require the host to be an EmMainActivity.
            mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // All setup runs inside Helper.ActionWrapper; mView is assigned inside it and returned
            // afterwards.
            Helper.ActionWrapper(mActivity, () =>
            {
                var rootView = base.OnCreateView(inflater, container, savedInstanceState);
                mView = inflater.Inflate(Resource.Layout.GeneralRequestsLayout, container, false);

                _presenter = new RequestPresenter(this);

                // Brings the side menu highlight into line when this fragment is shown without
                // "REQUESTS" being the selected entry.
                if (!((EmMainActivity)mActivity).selectedFragment.Equals("REQUESTS"))
                {
                    Helper.ChangeLeftMenuSelection("REQUESTS", ((EmMainActivity)mActivity).adapter.listViews);
                }

                txtTopDate = mView.FindViewById<TextView>(Resource.Id.txt_top_date);
                txtMainHeaderTex = mView.FindViewById<TextView>(Resource.Id.txt_main_header_text);
                frmAbsenceTopLable = mView.FindViewById<TextView>(Resource.Id.frm_absences_top_lable);

                // Long date in the current culture: weekday name, month name, two-digit day and
                // four-digit year.
                txtTopDate.Text = DateTime.Now.ToString("dddd, MMMM dd, yyyy");
                txtMainHeaderTex.Text = _presenter.GetTopDisplayText();

                SetupActions();
                SetupFonts();
                // Presenter initialisation runs last, after the views it may update have been
                // found and styled.
                _presenter.OnInitilizePreseneter();
            });

            return mView;
        }

        private void SetupFonts()
        {
            txtTopDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            frmAbsenceTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void SetupActions()
        {
            Button sideMenu = mView.FindViewById<Button>(Resource.Id.btn_side_menu);
            sideMenu.Click += delegate
            {
                // Every tap handler in this fragment is wrapped in Helper.Debounce.
                Helper.Debounce(delegate
                {
                    ((EmMainActivity)this.Activity).OpenSideMenu();
                });
            };

            ImageButton refresh = mView.FindViewById<ImageButton>(Resource.Id.btn_refresh);
            refresh.Click += delegate
            {
                Helper.Debounce(RefreshRequest);
            };

            ImageButton btnAdd = mView.FindViewById<ImageButton>(Resource.Id.btn_add_absence);

            btnAdd.Click += delegate
            {
                Helper.Debounce(delegate
                {
                    Intent intent = new Intent();
                    intent.SetClass(mActivity, typeof(GeneralRequestDetailActivity));
                    // Request code 0 is used for every started screen; OnActivityResult ignores
                    // the code and refreshes on any Ok result.
                    StartActivityForResult(intent, 0);
                });
            };
        }

        /// <summary>
        /// Builds one RequestTypeAdapter per status group, keyed by the EmployeeRequestStatus name
        /// of the group's number and added in ascending number order, and merges them into a single
        /// adapter for the plain list. For example, groups 2 and 1 are added as status 1 first,
        /// then status 2.
        /// </summary>
        private GeneralRequestsDataAdapter CreateAdapter(Dictionary<int, List<EmployeeRequest>> sortedObjects)
        {
            Dictionary<string, IAdapter> adapter = new Dictionary<string, IAdapter>();

            foreach (var item in sortedObjects.OrderBy(de => de.Key))
            {
                string key = Enum.GetName(typeof(EmployeeRequestStatus), item.Key);
                List<EmployeeRequest> value = item.Value;

                adapter.Add(key, new RequestTypeAdapter(mActivity, item.Value));
            }

            var mergedAdapter = new GeneralRequestsDataAdapter(mActivity, adapter);

            return mergedAdapter;
        }

        private void HandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(delegate
            {
                var listView = mView.FindViewById<ListView>(Resource.Id.list_requests);
                // The position counts across the whole merged list, so the merged adapter resolves
                // it to the request in the right section.
                EmployeeRequest req = ((GeneralRequestsDataAdapter)listView.Adapter).GetItemByPosition(e.Position);
                Intent intent = new Intent();
                intent.SetClass(mActivity, typeof(GeneralRequestLockedActivity));
                // The locked screen receives the request's id under the "RequestID" extra.
                intent.PutExtra("RequestID", req.EmployeeRequestId);
                StartActivityForResult(intent, 0);
            });
        }

        /// <summary>
        /// Called by RequestsSyncTask after a successful sync. A pool thread polls
        /// _presenter.Updated until it returns true, then the rebuild is posted to the UI thread,
        /// because views may only be changed there.
        /// </summary>
        public void LoadView()
        {
            ThreadPool.QueueUserWorkItem(o => Helper.ActionWrapper(mActivity, () =>
            {
                var updated = _presenter.Updated();
                // Checks again with no pause between calls; only Updated returning true ends the
                // loop.
                while (!updated)
                {
                    if (_presenter.Updated())
                    {
                        updated = true;
                    }
                }
                mActivity.RunOnUiThread(() => Helper.ActionWrapper(mActivity, () =>
                {
                    ListView view = null;
                    // Behaviours are cleared first because LoadView runs after every refresh;
                    // without this, each refresh would add another swipe behaviour.
                    RadListView deletableList = mView.FindViewById<RadListView>(Resource.Id.del_list_view);
                    deletableList.ClearBehaviors();

                    Com.Telerik.Widget.List.SwipeExecuteBehavior behavior = new Com.Telerik.Widget.List.SwipeExecuteBehavior();
                    deletableList.AddBehavior(behavior);
                    // Swipe travel is limited to 350 in each direction.
                    behavior.SwipeLimitStart = -350;
                    behavior.SwipeLimitEnd = 350;

                    // A new listener replaces the stored one on each load, attached to the new
                    // behaviour.
                    listViewListener = new RadListViewSwipeListener(mActivity);
                    behavior.AddListener(listViewListener);

                    // The divider decoration is added only while none exists, because decorations
                    // are not cleared and would otherwise stack on each reload.
                    if(deletableList.ItemDecorationCount == 0)
                    {
                        deletableList.AddItemDecoration(new ItemDecorationRecyclerView(true, true, false));
                    }

                    view?.Dispose();
                    view = mView.FindViewById<ListView>(Resource.Id.list_requests);
                    List<EmployeeRequest> employeeRequests = _presenter.GetRequestList();
                    Dictionary<int, List<EmployeeRequest>> sortedData = _presenter.GetSortedData(employeeRequests);

                    // Status number 0 holds the pending requests, which go to the swipeable list;
                    // every other number goes to the plain list.
                    Dictionary<int, List<EmployeeRequest>> trimmedDictionary = sortedData.Where(x => x.Key != 0).ToDictionary(key => key.Key, val => val.Value);
                    Dictionary<int, List<EmployeeRequest>> pendingDictionary = sortedData.Where(x => x.Key == 0).ToDictionary(key => key.Key, val => val.Value);

                    GeneralRequestsDataAdapter adapter = CreateAdapter(trimmedDictionary);

                    if(pendingDictionary.Any())
                    {
                        deletableList.Visibility = ViewStates.Visible;
                        List<EmployeeRequest> sublist = pendingDictionary.Values.ElementAt(0);
                        // A null is inserted at the front of the pending list, so adapter position
                        // 0 holds no request and real items start at position 1.
                        sublist.Insert(0, null);
                        pendingDictionary[0] = sublist;
                        // DeletableList_BackViewClicked is handed to the adapter as the callback
                        // for a tapped back view.
                        var pendingAdapter = new DeletableRequestsDataSourceAdapter(mActivity, pendingDictionary, DeletableList_BackViewClicked);
                        deletableList.ItemClick -= DeletableList_FrontViewClicked;
                        // Removing the handler before adding it keeps exactly one subscription
                        // across repeated loads. The same is done for the plain list below.
                        deletableList.ItemClick += DeletableList_FrontViewClicked;
                        deletableList.SetAdapter(pendingAdapter);
                    }
                    else
                    {
                        // With no pending requests the swipe list is hidden and takes no space.
                        deletableList.Visibility = ViewStates.Gone;
                    }

                    // height counts every request in the plain list's groups. For example, groups
                    // of 2 and 3 requests give 5, with a section count of 2.
                    int height = 0;
                    int viewHeight = 0;
                    for (int i = 0; i < trimmedDictionary.Count; i++)
                    {
                        height += trimmedDictionary.ElementAt(i).Value.Count;
                    }

                    // The row at position 1 is measured with unspecified size constraints, and its
                    // height is used as the row height for the whole list.
                    var m_view = adapter.GetView(1, null, view);
                    if(m_view != null)
                    {
                        m_view.Measure(0, 0);
                        viewHeight += m_view.MeasuredHeight;
                    }
                    

                    view.Adapter = adapter;
                    // The list gets a fixed height computed from item count, section count, row
                    // height and divider height, instead of sizing itself.
                    view.LayoutParameters.Height = Helper.GetListHeightReMastered(height, trimmedDictionary.Count, viewHeight, view.DividerHeight);
                    view.RequestLayout();
                    view.ItemClick -= HandleItemClick;
                    view.ItemClick += HandleItemClick;

                }));
            }));
        }

        /// <summary>
        /// Runs when a swiped row's back view is tapped. The request id is read before the box
        /// opens, so a confirmed delete uses the row that was chosen even if the list reloads
        /// meanwhile.
        /// </summary>
        private void DeletableList_BackViewClicked(int position)
        {
            deletableList = mView.FindViewById<RadListView>(Resource.Id.del_list_view);
            var dataItem = ((DeletableRequestsDataSourceAdapter)deletableList.GetAdapter()).GetItemByPosition(position);
            var reqId = dataItem.EmployeeRequestId;

            CustomMessageBox overlay = null;

            Helper.Debounce(() =>
            {
                mActivity.RunOnUiThread(() =>
                {
                    // overlay is assigned before either button can be pressed, so both actions
                    // close the box they belong to.
                    overlay = new CustomMessageBox(
                   mActivity, "Delete Pending Request", "Would you like to delete this pending request?", MessageType.Information, true, true, false,
                   "No", "Yes",
                   false,
                   new Action(() =>
                   {
                       overlay.Close();
                   }),
                   new Action(() =>
                   {
                       overlay.Close();
                       DeleteRequest(reqId);
                   }),
                   null, false);
                    overlay.Show();
                });
            });
        }



        /// <summary>
        /// Shows a progress dialog, then awaits GeneralRequestsTasks.Delete on a pool thread with a
        /// success callback and a failure callback. Both callbacks switch to the UI thread and
        /// dismiss the progress dialog before showing their result box. OK on success refreshes the
        /// list. Yes on failure calls DeleteRequest again with the same id, and each retry shows
        /// its own progress dialog.
        /// </summary>
        private void DeleteRequest(int EmployeeRequestID)
        {
            CustomMessageBox overlay = null;

            var _progressDialog = new ZalroTro.Mobile.Android.UI.Tools.Overlays.CustomProgressDialog(mActivity, "Deleting Request In Progress...");
            _progressDialog.Show();

            ThreadPool.QueueUserWorkItem(async _ =>
            {
                await GeneralRequestsTasks.Delete(EmployeeRequestID, () =>
                {
                    mActivity.RunOnUiThread(() =>
                    {
                        UITools.SafelyDismissDialog(mActivity, _progressDialog);
                        overlay = new CustomMessageBox(
                        mActivity, "Success", "Successfully deleted your request.", MessageType.Success, false, true, false,
                        "", "OK",
                        false,
                        new Action(() =>
                        {
                            overlay.Close();
                        }),
                        new Action(() =>
                        {
                            overlay.Close();
                            RefreshRequest();
                        }),
                        null, false);
                        overlay.Show();
                    });
                }, () =>
                {
                    mActivity.RunOnUiThread(() =>
                    {
                        UITools.SafelyDismissDialog(mActivity, _progressDialog);
                        overlay = new CustomMessageBox(
                                mActivity, "Error", "Unfortunately there was a server communication error while deleting your request, would you like to try again?", MessageType.Error, true, true, false,
                                "No", "Yes",
                                false,
                                new Action(() =>
                                {
                                    overlay.Close();
                                }),
                                new Action(() =>
                                {
                                    overlay.Close();
                                    DeleteRequest(EmployeeRequestID);
                                }),
                                null, false);
                        overlay.Show();
                    });
                });
            }/*end of lambda*/);
        }

        /// <summary>
        /// A tap on a pending row's front view opens the locked request screen. e.P0 is the tapped
        /// position, counted with the null first row included.
        /// </summary>
        private void DeletableList_FrontViewClicked(object sender, RadListView.ItemClickEventArgs e) => Helper.Debounce(delegate
                                                                                                        {
                                                                                                            deletableList = mView.FindViewById<RadListView>(Resource.Id.del_list_view);
                                                                                                            var item = ((DeletableRequestsDataSourceAdapter)deletableList.GetAdapter()).GetItemByPosition(e.P0);
                                                                                                            Intent intent = new Intent();
                                                                                                            intent.SetClass(mActivity, typeof(GeneralRequestLockedActivity));
                                                                                                            intent.PutExtra("RequestID", item.EmployeeRequestId);
                                                                                                            StartActivityForResult(intent, 0);
                                                                                                        });

        public override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any Ok result triggers a sync, whatever the request code.
            if (resultCode == Result.Ok)
            {
                RefreshRequest();
            }

        }

        public override void OnResume()
        {
            base.OnResume();

            // Refreshes every time the fragment resumes, including on return from the screens it
            // started.
            RefreshRequest();
        }

        /// <summary>
        /// Syncs with progress shown and this fragment as callback, so a successful sync ends in
        /// LoadView.
        /// </summary>
        public void RefreshRequest()
        {
            if (_timeCardService == null)
            {
                _timeCardService = new TimeCardService();
            }

            RequestsSyncTask syncTask = new RequestsSyncTask(mActivity, _timeCardService, true, this);
            // The task reads its parameters by position, so the order user name, password, user
            // type must be kept.
            syncTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
        }

        /// <summary>
        /// Replaced by LoadView on each rebuild.
        /// </summary>
        RadListViewSwipeListener listViewListener;
    }
}
