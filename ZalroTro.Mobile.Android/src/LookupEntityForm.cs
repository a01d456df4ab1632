/*
 * Shows a searchable list of lookup entries picked by the "TopLable" intent extra, and either
 * hands the tapped entry back to the calling activity or toggles multi-select checkboxes. OnCreate
 * reads the extras and wires the buttons and search box. It then loads the list with GetList on a
 * thread-pool thread and binds a LookupEntityAdapter on the UI thread. Typing, the search button
 * and the search-by popup each rebuild the adapter over the same ccEntityList with the current
 * search text and search-by choice. Tapping a row either writes the checkbox state into
 * SvDailyFragment.FullsetOfCCs or returns ID, Code, Description, ParentPosition, TopLable and
 * ComesFromClass as an OK result and finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Support.V4.Content.Res;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Fragments;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Android.UI.Views.DataAdapters;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using static ZalroTro.Mobile.Shared.GlobalContext;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using static ZalroTro.Presentation.Mobile.Enums;

using static Android.Views.View;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Locked to portrait with no title bar, so the activity is not recreated by rotation.
    /// </summary>
    [Activity(Label = "LookupEntityForm", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LookupEntityForm : MainActivity
    {
        /// <summary>
        /// Row position in the calling screen, read from the "ParentPosition" extra and echoed back
        /// unchanged in the result intent.
        /// </summary>
        public int ParentPostion
        {
            get { return _parentPosition; }
            set { _parentPosition = value; }
        }

        /// <summary>
        /// When non-empty, the "Job" list is loaded through
        /// LocationTools.GetJobListWithFirstNearest instead of the cached JobLookup; it is also
        /// passed to the adapter and returned in the result.
        /// </summary>
        public string comesFromClass;
        /// <summary>
        /// Static, so it keeps the last chosen row index across instances of this activity until
        /// another single-select tap overwrites it.
        /// </summary>
        public static int selectedAbsencePos = 0;
        private int _parentPosition;
        private PopupWindow popup;
        private Button btnSearchBy;
        /// <summary>
        /// From the "WithCheckBox" extra; switches row taps from return-and-finish to toggling
        /// checkboxes.
        /// </summary>
        private bool withCheckBox = false;
        /// <summary>
        /// From the "isEdit" extra; when true, the "Absence Policy" list also includes inactive
        /// entries.
        /// </summary>
        private bool isAbsenceEdit = false;
        /// <summary>
        /// Filled once by the background load in OnCreate and reused by every later adapter
        /// rebuild; the search text is handed to the adapter rather than filtering this list.
        /// </summary>
        private List<LookupEntity> ccEntityList;
        private View popupView;
        private ListView searchByListView;
        private TextView txtTopLable;
        private LookupEntityAdapter adapter;

        /// <summary>
        /// Static, so the one-second throttle is shared by every instance of this form; it limits
        /// how often typing rebuilds the list.
        /// </summary>
        private static LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

        #region " Methods "
        /// <summary>
        /// The checks are independent ifs, not else-ifs, so a later matching label overwrites an
        /// earlier result. A label that matches none of them yields an empty list.
        /// </summary>
        async Task<List<LookupEntity>> GetList()
        {
            List<LookupEntity> entityList = new List<LookupEntity>();

            if (Intent.GetStringExtra("TopLable") == GlobalContext.PresentationManager.CostCenterLable1)
            {
                entityList = GlobalContext.PresentationManager.CostCenter1Lookup;
            }

            if (Intent.GetStringExtra("TopLable") == GlobalContext.PresentationManager.CostCenterLable2)
            {
                entityList = GlobalContext.PresentationManager.CostCenter2Lookup;
            }

            if (Intent.GetStringExtra("TopLable") == GlobalContext.PresentationManager.CostCenterLable3)
            {
                entityList = GlobalContext.PresentationManager.CostCenter3Lookup;
            }

            if (Intent.GetStringExtra("TopLable") == GlobalContext.PresentationManager.CostCenterLable4)
            {
                entityList = GlobalContext.PresentationManager.CostCenter4Lookup;
            }

            if (Intent.GetStringExtra("TopLable") == GlobalContext.PresentationManager.CostCenterLable5)
            {
                entityList = GlobalContext.PresentationManager.CostCenter5Lookup;
            }

            // "Job" with a non-empty comesFromClass is the only branch that awaits.
            // ConfigureAwait(false) lets the rest of the method continue off the caller's context.
            if (Intent.GetStringExtra("TopLable") == "Job")
            {
                if (!string.IsNullOrEmpty(this.comesFromClass))
                {
                    entityList = await LocationTools.GetJobListWithFirstNearest().ConfigureAwait(false);
                }
                else
                {
                    entityList = GlobalContext.PresentationManager.JobLookup;
                }
            }

            if (Intent.GetStringExtra("TopLable") == "Task")
            {
                entityList = GlobalContext.PresentationManager.TaskLookup;
            }

            // Policies come from OtherLookups, keeping only entries whose LookupType equals
            // LookupType.Policy.
            if (Intent.GetStringExtra("TopLable") == "Policy")
            {
                var luEntities = new List<LookupEntity>();
                foreach (var entity in GlobalContext.PresentationManager.OtherLookups)
                {
                    if (entity.LookupType == (int)LookupType.Policy) luEntities.Add(entity);
                }

                entityList = luEntities;
            }

            // Returns early, so the final InActive filter is skipped and isAbsenceEdit alone
            // decides whether inactive policies appear.
            if (Intent.GetStringExtra("TopLable") == "Absence Policy")
            {
                entityList = GetLookupByType(LookupType.AbsencePolicy, isAbsenceEdit);

                return entityList;
            }
            if (Intent.GetStringExtra("TopLable") == "Request Type")
            {
                entityList = DataContext.GetLookupByType(LookupType.AjustmaentType);
            }
            if (Intent.GetStringExtra("TopLable") == "Earnings")
            {
                entityList = DataContext.GetLookupByType(LookupType.EarningTypes);
            }
            if (Intent.GetStringExtra("TopLable") == "Deductions")
            {
                entityList = DataContext.GetLookupByType(LookupType.DeductionTypes);
            }
            if (Intent.GetStringExtra("TopLable") == "Expenses")
            {
                entityList = DataContext.GetLookupByType(LookupType.ExpenseTypes);
            }
            // Every branch except "Absence Policy" reaches here. Inactive entries are removed,
            // e.g. a task list of five with two inactive yields three.
            return entityList.Where(x => !x.InActive).ToList();
        }

        /// <summary>
        /// Opens its own data-context connection per call; the using block disposes it after the
        /// query has been materialised by ToList.
        /// </summary>
        List<LookupEntity> GetLookupByType(LookupType type, bool fetchInactive)
        {
            using (var context = new DataContext().GetDataContextConnection())
            {
                if (fetchInactive)
                    return context.Table<LookupEntity>().Where(a => a.LookupType == (int)type).ToList();

                return context.Table<LookupEntity>().Where(a => a.LookupType == (int)type && a.InActive == false).ToList();
            }
        }

        /// <summary>
        /// Rebuilds the adapter from ccEntityList with the current search box text and search-by
        /// button text; job is passed through to the adapter.
        /// </summary>
        void SearchList(bool job)
        {
            var search = FindViewById<EditText>(Resource.Id.txtCCSearchBox);
            var list = FindViewById<ListView>(Resource.Id.listdailyCCs);
            this.adapter = new LookupEntityAdapter(this, ccEntityList, Intent.GetStringExtra("Selected"),
                withCheckBox, this.btnSearchBy.Text, search.Text, comesFromClass, job);
            list.Adapter = this.adapter;
        }

        #endregion
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(Resource.Layout.LookupEntityForm);

            // Defaults to -1 when the caller supplied no position.
            ParentPostion = Intent.GetIntExtra("ParentPosition", -1);
            withCheckBox = Intent.GetBooleanExtra("WithCheckBox", false);
            this.comesFromClass = Intent.GetStringExtra("ComesFromClass");
            this.isAbsenceEdit = Intent.GetBooleanExtra("isEdit", false);
            txtTopLable = FindViewById<TextView>(Resource.Id.txtTopLable);
            var btnSearch = FindViewById<ImageButton>(Resource.Id.btnCCEntSearch);
            var btnApply = FindViewById<Button>(Resource.Id.btnCCEntSearchApply);
            var txtSearch = FindViewById<EditText>(Resource.Id.txtCCSearchBox);
            // Both variables resolve to Resource.Id.btnFilterBy, so the search icon set at the end
            // of OnCreate appears on the search-by button.
            var btnClearSearch = FindViewById<Button>(Resource.Id.btnFilterBy);
            btnSearchBy = FindViewById<Button>(Resource.Id.btnFilterBy);

            txtTopLable.Text = Intent.GetStringExtra("TopLable");

            txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            this.btnSearchBy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnApply.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            // Finishes without calling SetResult, so the caller gets a canceled result. In
            // checkbox mode the selections have already been written to SvDailyFragment by each
            // tap.
            btnApply.Click += delegate { Helper.Debounce(this.Finish, 350); };
            btnSearchBy.Click += delegate
            {
                Helper.Debounce(() =>
                {
                    // Tapping the search-by button while the popup is open closes it instead of
                    // reopening it.
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                    }
                    else
                    {
                        // The popup and its list are inflated once and reused on later openings.
                        if (popupView == null)
                        {
                            popupView = LayoutInflater.Inflate(Resource.Layout.searchby_layout, null);
                            // 400 pixels wide and as tall as its content; focusable, so outside
                            // touches can dismiss it.
                            popup = new PopupWindow(popupView, 400, ViewGroup.LayoutParams.WrapContent, true);

                            popup.Focusable = true;
                            popup.OutsideTouchable = true;
                            // get a reference to the searchByListView and attach the adapter to it
                            searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.searchbyListView);
                            searchByListView.Adapter = new CostCenterSearchByListAdapter(this);
                            searchByListView.ItemsCanFocus = false;
                        }
                        // The handler resolves the clicked search-by value from
                        // CostCenterSearchByListAdapter and saves it under
                        // Constants.EmployeeListSearchBy. It recolours the rows, updates the
                        // button text, rebuilds the list through SearchEntity and closes the
                        // popup.
                        searchByListView.ItemClick += async (sender, e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                //get a reference to the ccSearchByListView because we are inside of a lambda here and a reference to a 
                                //property or previously created instance cannot be accessed, therefore we need a local reference to the search list
                                var ccSearchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.searchbyListView);
                                //get a reference to the adapter which has stored text data for the list items
                                var selectedSearchByValue = ((CostCenterSearchByListAdapter)ccSearchByListView.Adapter).GetItemAtPosition(e.Position);

                                Helper.SaveSetting(this, Constants.EmployeeListSearchBy, selectedSearchByValue);

                                //check the dictionary that stores the items from the search list, and set the value to black because we will select a new item which should be blue
                                if (SearchByListAdapter.searchByDictionary != null && SearchByListAdapter.searchByDictionary.Any())
                                {
                                    foreach (var item in SearchByListAdapter.searchByDictionary)
                                    {
                                        item.Value.FindViewById<TextView>(Resource.Id.costcenterSearchByItemText).SetTextColor(Color.ParseColor("#373737"));
                                    }
                                    // searchByDictionary is keyed by row position, so the clicked
                                    // row's view is found with e.Position. Every row is reset to
                                    // the dark colour first so that only the new choice shows
                                    // blue.
                                    var itemToChangeColor = SearchByListAdapter.searchByDictionary[e.Position];
                                    //change the clicked item to blue from the default black
                                    var txtSearchByListItem = itemToChangeColor.FindViewById<TextView>(Resource.Id.costcenterSearchByItemText);
                                    txtSearchByListItem.SetTextColor(Color.ParseColor("#0288D2"));
                                }

                                //update the filterButton with what is selected from the CostCenterSearchByListAdapter
                                btnSearchBy.Text = selectedSearchByValue;

                                //get the Lookup CostCenter list based on what is selected for SearchBy and repopulate the list
                                SearchEntity();

                                //collapse the popup
                                popup.Dismiss();
                            }, delayInMilliseconds: 350);
                        };

                        // Anchored under btnSearchBy, shifted 20 px right and pulled up by the
                        // search button's height plus 15 px so it overlaps the header.
                        popup.ShowAsDropDown(btnSearchBy, 20, -(btnSearch.Height + 15));

                    }
                }, delayInMilliseconds: 350);
            };

            var listView = FindViewById<ListView>(Resource.Id.listdailyCCs);

            // GetList may touch the database or location services, so it runs on a pool thread.
            // Binding the adapter and the click handler is marshalled back with RunOnUiThread
            // because views may only be changed on the UI thread.
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                this.ccEntityList = await this.GetList();

                RunOnUiThread(() =>
                {
                    // The job flag is true only for the "Job" label. The initial search text is
                    // empty, so the whole loaded list is offered.
                    if (Intent.GetStringExtra("TopLable").Equals("Job"))
                    {
                        adapter = new LookupEntityAdapter(this, ccEntityList, Intent.GetStringExtra("Selected"),
                            withCheckBox, btnSearchBy.Text, "", comesFromClass, true);
                    }
                    else
                    {
                        adapter = new LookupEntityAdapter(this, ccEntityList, Intent.GetStringExtra("Selected"),
                            withCheckBox, btnSearchBy.Text, "", comesFromClass, false);
                    }
                    listView.Adapter = adapter;
                    // The row click handler is attached only after the list has loaded and been
                    // bound.
                    listView.ItemClick += ListView_ItemClick;

                });
            });

            // Keeps the keyboard closed when the form opens, even though the search box exists.
            this.Window.SetSoftInputMode(SoftInput.StateHidden);
            txtSearch.ImeOptions = ImeAction.Search;
            txtSearch.SetRawInputType(global::Android.Text.InputTypes.TextFlagNoSuggestions);
            // Holds the last search text that caused a rebuild; the TextChanged closure captures
            // and updates it.
            var tempSearchBox = string.Empty;

            txtSearch.TextChanged += (sender, e) =>
            {
                SearchThrottle.Execute(() =>
                {
                    this.RunOnUiThread(() =>
                    {
                        // Skips the rebuild when the text equals the last handled value, e.g. a
                        // trailing throttle call after "ab" was already searched.
                        if (tempSearchBox.Equals(txtSearch.Text) == false)
                        {
                            tempSearchBox = txtSearch.Text;

                            // Mirrors the initial load: the job flag is true only for the "Job"
                            // label.
                            var job = Intent.GetStringExtra("TopLable").Equals("Job") ? true : false;

                            SearchList(job);
                        }
                    });
                });
            };
            // The search button always passes job as false, unlike the typing path, which passes
            // true for "Job".
            btnSearch.Click += delegate { Helper.Debounce(() => SearchList(false), 350); };
            var searchDrawable = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.searchicon, theme: null);
            // Scales the icon to half its intrinsic size, e.g. 48×48 becomes 24×24;
            // SetCompoundDrawables draws using these bounds.
            searchDrawable.SetBounds(0, 0, (int)(searchDrawable.IntrinsicWidth * 0.5), (int)(searchDrawable.IntrinsicHeight * 0.5));
            btnClearSearch.SetCompoundDrawables(null, null, searchDrawable, null);
        }

        /// <summary>
        /// Passes the Selected extra as the selected value and an empty ComesFromClass. Both
        /// list.Adapter and the adapter field are replaced.
        /// </summary>
        private void SearchEntity()
        {
            var search = FindViewById<EditText>(Resource.Id.txtCCSearchBox);
            var list = FindViewById<ListView>(Resource.Id.listdailyCCs);
            // Uses the adapter constructor without the job argument. This is the rebuild taken
            // after a search-by choice, and it keeps the current search box text.
            this.adapter = new LookupEntityAdapter(this, ccEntityList, Intent.GetStringExtra("Selected"),
                withCheckBox, btnSearchBy.Text, search.Text, "");
            list.Adapter = this.adapter;
        }
        /// <summary>
        /// Checkbox mode toggles the row and mirrors the state into SvDailyFragment under the
        /// displayed row's lookup Id, the key SelectedCC is filled by.
        /// </summary>
        void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Debounced by 350 ms like the other taps in this form.
            Helper.Debounce(() =>
            {
                if (withCheckBox)
                {
                    var chkBox = e.View.FindViewById<CheckBox>(Resource.Id.chkBox);
                    var relativeLayout = e.View.FindViewById<RelativeLayout>(Resource.Id.relativeLayout);
                    // Toggling also swaps the row background between the selected and unselected
                    // colours, so the look follows the checkbox.
                    if (!chkBox.Checked)
                    {
                        chkBox.Checked = true;
                        relativeLayout.SetBackgroundColor(this.Resources.GetColor(Resource.Color.dailyCCSelectBack));

                    }
                    else
                    {
                        chkBox.Checked = false;
                        relativeLayout.SetBackgroundColor(this.Resources.GetColor(Resource.Color.dailyCCUnSelectBack));
                    }

                    //update dictionary for multi select
                    SvDailyFragment.FullsetOfCCs[SvDailyFragment.parentCostCenterItemInfo.Title].SelectedCC[adapter.GetItemAtPosition(e.Position).Id].CCSelected = chkBox.Checked;
                }
                else
                {
                    // Single-select path: the entry is taken from the current adapter, so after a
                    // search the position refers to the displayed rows.
                    var item = adapter.GetItemAtPosition(e.Position);
                    Intent intent = new Intent();
                    intent.PutExtra("ID", item.Id);
                    intent.PutExtra("Code", item.Code);
                    intent.PutExtra("Description", item.Description);
                    intent.PutExtra("ParentPosition", ParentPostion);
                    intent.PutExtra("TopLable", txtTopLable.Text);
                    intent.PutExtra("ComesFromClass", comesFromClass);
                    // Recorded before finishing so other code can read which row was chosen
                    // through the static field.
                    selectedAbsencePos = e.Position;
                    // The caller receives Result.Ok with the chosen entry, e.g. ID, Code and
                    // Description plus the same ParentPosition, TopLable and ComesFromClass it
                    // sent.
                    SetResult(Result.Ok, intent);
                    Finish();
                }
            }, 350);
        }
    }
}
