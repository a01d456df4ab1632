/*
 * Shows an employee's pay checks in a list. CheckHeaderAdapter narrows a check list by a search
 * field and filter text, then builds one cached row per position with the employee's name,
 * circular photo, net and gross pay, and cost center description. EmPayHistoryFragment inflates
 * the pay history tab and wires the menu and refresh buttons. Each refresh starts a ChecksSyncTask
 * with the global credentials, then reloads the list from the local Check table, newest first,
 * into a PayHistoryAdapter. Tapping a row opens PayHistoryDetail for that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using Check = ZalroTro.Presentation.Mobile.Check;
using LookupEntity = ZalroTro.Presentation.Mobile.LookupEntity;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Keeps one inflated row per position in _views and reuses it for that position only, so rows
    /// are not recycled between positions but are rebound on every GetView call.
    /// </summary>
    public class CheckHeaderAdapter : BaseAdapter<Check>
    {
        readonly bool[] _checkedValues;
        readonly bool _showArrow;
        readonly bool _showCheckMark;
        List<InternalEmployee> _employeeList;
        /// <summary>
        /// Keys are list positions; GetSelected reports the true ones and ResetSelected clears
        /// them, and no shown code adds entries.
        /// </summary>
        Dictionary<int, bool> _selected;
        Activity _context;
        List<Check> _items;
        Dictionary<int, View> _views;

        /// <summary>
        /// SetItems must run before _checkedValues is sized, because the array length comes from
        /// the filtered _items count. SetItems filters with the employeeList argument; the field
        /// copy set afterwards is what GetView uses to resolve names.
        /// </summary>
        public CheckHeaderAdapter(Activity context, bool showCheckMark, bool showArrow, string filterValue, string searchBy, List<InternalEmployee> employeeList, List<Check> checks)
        {
            _context = context;
            _showArrow = showArrow;
            _showCheckMark = showCheckMark;


            SetItems(filterValue, searchBy, employeeList, checks);

            _selected = new Dictionary<int, bool>();

            _checkedValues = new bool[this._items.Count];
            _views = new Dictionary<int, View>();
            _employeeList = employeeList;
        }

        /// <summary>
        /// Counts the filtered list, not the full check list passed in.
        /// </summary>
        public override int Count
        {
            get { return _items.Count; }
        }

        public override Check this[int position]
        {
            get
            {
                return _items[position];
            }
        }

        public Check GetItemAtPosition(int position)
        {
            return _items[position];
        }

        /// <summary>
        /// The id is just the position, so ids change whenever SetItems produces a different list.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Returns the positions whose flag is true, for example {0: true, 2: false, 3: true} gives
        /// [0, 3].
        /// </summary>
        public int[] GetSelected()
        {
            return _selected.Where(a => a.Value).Select(b => b.Key).ToArray();
        }

        /// <summary>
        /// view starts as convertView and is what gets returned, so with an empty list the incoming
        /// convertView comes back untouched. The body runs inside Helper.ActionWrapper with the
        /// activity as context.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            Helper.ActionWrapper(_context, () =>
            {
                if (this._items.Count != 0)
                {
                    Check item = this._items[position];

                    // Only the first request for a position inflates the layout, loads the font
                    // and builds the ViewHolder; later requests take the cached view and skip
                    // straight to rebinding.
                    if (!this._views.ContainsKey(position))
                    {

                        // The font is read from the app assets once per newly inflated row.
                        Typeface typeface = Typeface.CreateFromAsset(_context.Assets, "fonts/Cera.otf");

                        view = _context.LayoutInflater.Inflate(Resource.Layout.list_item_check_view, null);
                        ViewHolder vh = new ViewHolder();

                        vh.Name = view.FindViewById<TextView>(Resource.Id.listemployeename);
                        vh.EETypeTextView = view.FindViewById<TextView>(Resource.Id.patterntext);

                        vh.NetPay = view.FindViewById<TextView>(Resource.Id.netAmount);
                        vh.GrossPay = view.FindViewById<TextView>(Resource.Id.totalAmount);

                        vh.Image = view.FindViewById<ImageView>(Resource.Id.imgEmployee);

                        vh.GrossPay.SetTypeface(typeface, TypefaceStyle.Bold);
                        vh.NetPay.SetTypeface(typeface, TypefaceStyle.Bold);
                        vh.Name.SetTypeface(typeface, TypefaceStyle.Bold);
                        vh.EETypeTextView.SetTypeface(typeface, TypefaceStyle.Normal);
                        // The holder is stored in Tag so the binding code below can reach the
                        // child views without further FindViewById calls.
                        view.Tag = vh;
                        this._views[position] = view;
                    }
                    else
                    {
                        view = this._views[position];
                    }

                    ViewHolder holder = (ViewHolder)view.Tag;

                    // Assumes every check's EmployeeID exists in the employee list. The name is
                    // shown as last name, a spaced comma, then first name.
                    InternalEmployee employee = _employeeList.FirstOrDefault(a => a.EmployeeID == item.EmployeeID);
                    holder.Name.Text = employee.LastName + " , " + employee.FirstName;
                    global::Android.Content.Res.Resources resources = _context.Resources;
                    byte[] imgBytes;
                    // Queries the local EmployeeDirectory table on every bind. When no saved row
                    // or no image exists, the bundled noImageIcon is decoded instead of the stored
                    // bytes.
                    using (var dataContext = new ZalroTro.Mobile.Shared.DataAccess.DataContext().GetDataContextConnection())
                    {
                        ZalroTro.Presentation.Mobile.EmployeeDirectory savedEmployee = dataContext.Table<ZalroTro.Presentation.Mobile.EmployeeDirectory>().FirstOrDefault(ed => ed.EmployeeID == employee.EmployeeID);
                        imgBytes = savedEmployee?.Image;
                    }
                    Bitmap img = imgBytes == null ? BitmapFactory.DecodeResource(resources, Resource.Drawable.noImageIcon) : BitmapFactory.DecodeByteArray(imgBytes, 0, imgBytes.Length);
                    // Wraps the bitmap so it is drawn clipped to a circle.
                    RoundedBitmapDrawable dr = RoundedBitmapDrawableFactory.Create(resources, img);
                    dr.Circular = true;
                    holder.Image.SetImageDrawable(dr);
                    holder.Image.SetScaleType(ImageView.ScaleType.FitXy);
                    // "C" formats with the current culture's currency, e.g. 1234.5 becomes
                    // "$1,234.50/Net" under en-US.
                    holder.NetPay.Text = item.NetPay.ToString("C") + "/Net";
                    holder.GrossPay.Text = item.GrossPay.ToString("C") + "/Gross";

                    // SingleOrDefault returns null when no lookup has the employee's cost center
                    // code, and throws if more than one does.
                    LookupEntity costCenter1 = GlobalContext.PresentationManager.CostCenter1Lookup.SingleOrDefault(s => s.Code == employee.CostCenter1);
                    if (costCenter1 == null)
                    {
                        holder.EETypeTextView.Text = "";
                        // Invisible rather than Gone keeps the label's space so row layout stays
                        // the same with or without a description.
                        holder.EETypeTextView.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        holder.EETypeTextView.Text = costCenter1.Description;
                        holder.EETypeTextView.Visibility = ViewStates.Visible;
                    }

                    // _showArrow is readonly, so hiding the arrow once on a cached view never
                    // needs undoing.
                    if (!_showArrow)
                    {

                        ImageView arrow = view.FindViewById<ImageView>(Resource.Id.rightarrow);
                        arrow.Visibility = ViewStates.Gone;
                    }
                }
            });
            return view;


        }

        /// <summary>
        /// Sets every existing key to false instead of removing it, so the same positions stay in
        /// the dictionary.
        /// </summary>
        public void ResetSelected()
        {
            foreach (var item in _selected)
            {
                this._selected[item.Key] = false;
            }
        }

        /// <summary>
        /// A null or empty filter keeps the given list itself as _items. Otherwise a new list is
        /// built from the entries whose employee matches according to searchBy. Every comparison
        /// lowercases both sides, so matching ignores case.
        /// </summary>
        public void SetItems(string filterValue, string searchBy, List<InternalEmployee> employeeList, List<Check> payEntries)
        {
            if (string.IsNullOrEmpty(filterValue))
            {
                this._items = payEntries;
            }
            else {
                List<Check> newPayEntries = new List<Check>();



                switch (searchBy)
                {
                    // An entry matches if any of these hold: the name or employee number contains
                    // the filter, the first or second space-separated word of the name starts with
                    // it, or a non-empty job or cost center 1 starts with it. E.g. filter "104"
                    // with employee number "A1043" matches by containment. Each entry's test runs
                    // in its own ActionWrapper call.
                    case "All":
                        foreach (var entry in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == entry.EmployeeID);
                            Helper.ActionWrapper(_context, () =>
                            {
                                if (employee.Name.ToLower().Contains(filterValue.ToLower()) ||
                                employee.EmployeeNumber.ToLower().Contains(filterValue.ToLower()) ||
                                employee.Name.Split(' ')[0].ToLower().StartsWith(filterValue.ToLower()) ||
                                employee.Name.Split(' ')[1].ToLower().StartsWith(filterValue.ToLower()) ||
                                (!String.IsNullOrEmpty(employee.Job) && employee.Job.ToLower().StartsWith(filterValue.ToLower())) ||
                                (!String.IsNullOrEmpty(employee.CostCenter1) && employee.CostCenter1.ToLower().StartsWith(filterValue.ToLower())))
                                {
                                    newPayEntries.Add(entry);
                                }
                            });

                        }
                        break;

                    // Substring match anywhere in the full name.
                    case "Name":
                        foreach (var entry in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == entry.EmployeeID);

                            if (employee.Name.ToLower().Contains(filterValue.ToLower()))
                            {
                                newPayEntries.Add(entry);
                            }
                        }
                        break;

                    // Prefix match on the last name only, e.g. "sm" matches "Smith" but not
                    // "Goldsmith".
                    case "Last":
                        foreach (var entry in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == entry.EmployeeID);

                            if (employee.LastName.ToLower().StartsWith(filterValue.ToLower()))
                            {
                                newPayEntries.Add(entry);
                            }
                        }

                        break;

                    // Prefix match on the first name only.
                    case "First":
                        foreach (var entry in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == entry.EmployeeID);

                            if (employee.FirstName.ToLower().StartsWith(filterValue.ToLower()))
                            {
                                newPayEntries.Add(entry);
                            }
                        }
                        break;
                    // Substring match on the employee number.
                    case "Employee #":
                        foreach (var entry in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == entry.EmployeeID);

                            if (employee.EmployeeNumber.ToLower().Contains(filterValue.ToLower()))
                            {
                                newPayEntries.Add(entry);
                            }
                        }
                        break;

                    // Prefix match on the job, skipping employees with no job.
                    case "Job":
                        foreach (var entry in payEntries)
                        {
                            var employee = employeeList.FirstOrDefault(a => a.EmployeeID == entry.EmployeeID);

                            if (!String.IsNullOrEmpty(employee.Job) && employee.Job.ToLower().StartsWith(filterValue.ToLower()))
                            {
                                newPayEntries.Add(entry);
                            }
                        }

                        break;
                    // Any other searchBy filters by cost center 1 prefix only when it equals the
                    // configured cost center label. Otherwise nothing is added and the list ends
                    // up empty.
                    default:
                        if (!string.IsNullOrEmpty(GlobalContext.PresentationManager.CostCenterLable1)
                            && searchBy == GlobalContext.PresentationManager.CostCenterLable1)
                        {
                            foreach (var entry in payEntries)
                            {
                                var employee = employeeList.FirstOrDefault(a => a.EmployeeID == entry.EmployeeID);

                                if (!String.IsNullOrEmpty(employee.CostCenter1) && employee.CostCenter1.ToLower().StartsWith(filterValue.ToLower()))
                                {
                                    newPayEntries.Add(entry);
                                }
                            }
                        }
                        break;
                }

                // Cached row views stay keyed by position and are rebound from this new list on
                // their next GetView.
                this._items = newPayEntries;
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object because View.Tag only holds Java objects.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public TextView EETypeTextView { get; set; }
            public TextView GrossPay { get; set; }
            public ImageView Image { get; set; }
            public TextView Name { get; set; }
            public TextView NetPay { get; set; }
        }
    }

    public class EmPayHistoryFragment : Fragment, IPayHistoryAsyncResponse
    {
        /// <summary>
        /// Created on first need by either OnCreateView or RefreshPayHistory, then reused for later
        /// syncs.
        /// </summary>
        private TimeCardService _timeCardService;

        Activity mActivity;
        View mView;

        AnimationDrawable progressAnimationDrawable;
        ImageView refreshProgress;

        /// <summary>
        /// ToList runs the query while the connection is still open, before the using block
        /// disposes it, and orders checks by CheckDate descending.
        /// </summary>
        List<Check> GetCheckList()
        {
            using (var dataContext = new DataContext().GetDataContextConnection())
            {
                return dataContext.Table<Check>().OrderByDescending(a => a.CheckDate).ToList();
            }
        }
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
            }
        }
        /// <summary>
        /// mActivity set here is the context used by OnCreateView, LoadView and the item click
        /// handler.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            this.mActivity = activity;
        }

        /// <summary>
        /// Inflates the tab layout and wires the buttons, then triggers the first refresh. The
        /// casts below assume the host activity is an EmMainActivity.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(mActivity, () =>
            {
                View view = base.OnCreateView(inflater, container, savedInstanceState);

                mView = inflater.Inflate(Resource.Layout.EmployeePayHistorytabs, container, false);

                TextView empHistory = mView.FindViewById<TextView>(Resource.Id.empHistory);
                TextView checkpayHistory = mView.FindViewById<TextView>(Resource.Id.checkpayHistory);

                empHistory.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
                checkpayHistory.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

                // Keeps the side menu highlight in step when this fragment is shown without the
                // menu having selected it.
                if (!((EmMainActivity)mActivity).selectedFragment.Equals("PAY HISTORY"))
                {
                    Helper.ChangeLeftMenuSelection("PAY HISTORY", ((EmMainActivity)mActivity).adapter.listViews);
                }

                if (_timeCardService == null)
                {
                    _timeCardService = new TimeCardService();
                }

                ListView saccruallistView = mView.FindViewById<ListView>(Resource.Id.sliphistorylistView);
                // The empHistory text is shown in place of the list whenever the adapter has no
                // rows.
                saccruallistView.EmptyView = mView.FindViewById<TextView>(Resource.Id.empHistory);
                Button moreButton = mView.FindViewById<Button>(Resource.Id.btn_more_menu);
                moreButton.Click += delegate
                {
                    // Debounced by 350 ms so rapid taps open the side menu once.
                    Helper.Debounce(() =>
                    {
                        ((EmMainActivity)Activity).OpenSideMenu();
                    }, 350);
                };
                Button refreshButton = mView.FindViewById<Button>(Resource.Id.refreshButton);
                // The animation is attached to the refresh progress image once per view creation.
                progressAnimationDrawable = (AnimationDrawable)ContextCompat.GetDrawable(mActivity, Resource.Drawable.progress_animation);
                refreshProgress = mView.FindViewById<ImageView>(Resource.Id.progressRefresh);
                refreshProgress.SetImageDrawable(progressAnimationDrawable);
                refreshButton.Click += delegate
                {
                    // Debounced like the menu button so rapid taps do not start several syncs.
                    Helper.Debounce(RefreshPayHistory, 350);
                };

                // The first refresh runs as soon as the view is created, so the list fills without
                // a tap.
                RefreshPayHistory();
            }
            );

            return mView;
        }

        /// <summary>
        /// Maps the tapped position to a check through the current PayHistoryAdapter and opens
        /// PayHistoryDetail with its CheckHeaderID. The request code is 0, so the result comes back
        /// to OnActivityResult.
        /// </summary>
        private void saccruallistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                ListView _saccruallistView = mView.FindViewById<ListView>(Resource.Id.sliphistorylistView);

                Check item = ((PayHistoryAdapter)_saccruallistView.Adapter).GetItemAtPosition(e.Position);

                Intent intent = new Intent();
                intent.SetClass(mActivity, typeof(PayHistoryDetail));
                intent.PutExtra("Id", item.CheckHeaderID);
                StartActivityForResult(intent, 0);
            }, 350);
        }

        /// <summary>
        /// The progress dialog is shown only when the fragment has an activity. The thread pool
        /// work immediately posts back to the UI thread, so GetCheckList and adapter binding both
        /// run on the UI thread.
        /// </summary>
        public void LoadView()
        {
            CustomProgressDialog _progressDialog = null;

            if (mActivity != null)
            {
                _progressDialog = new CustomProgressDialog(mActivity, "Loading Pay History In Progress...");
                _progressDialog.Show();
            }

            ThreadPool.QueueUserWorkItem(v =>
            {
                Helper.ActionWrapper(mActivity, () =>
                {
                    if (mActivity != null)
                    {

                        mActivity.RunOnUiThread(() =>
                        {

                            Helper.ActionWrapper(mActivity, () =>
                            {
                                ListView _saccruallistView = mView.FindViewById<ListView>(Resource.Id.sliphistorylistView);

                                _saccruallistView.Adapter = new PayHistoryAdapter(mActivity, GetCheckList());
                                // Removing before adding keeps exactly one click handler, since
                                // every refresh rebinds the list.
                                _saccruallistView.ItemClick -= saccruallistView_ItemClick;
                                _saccruallistView.ItemClick += saccruallistView_ItemClick;
                                // The dialog is dismissed only after the new adapter is in place.
                                UITools.SafelyDismissDialog(mActivity, _progressDialog);
                            });
                        });
                    }
                });
            });
        }

        /// <summary>
        /// Starts a ChecksSyncTask with the global user name, password and user type, passing this
        /// fragment as the response receiver. LoadView is called right after Execute returns, so
        /// the list reloads from local storage without waiting for the sync.
        /// </summary>
        void RefreshPayHistory()
        {
            if (_timeCardService == null)
            {
                _timeCardService = new TimeCardService();
            }
            ChecksSyncTask syncTask = new ChecksSyncTask(mActivity, _timeCardService, true, this);
            syncTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);

            LoadView();
        }
    }
}
