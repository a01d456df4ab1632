/*
 * Lists the locally stored reports of one category and opens the report details screen for a
 * tapped one. The category number and header text come from the "ParentPosition" and "TopLable"
 * intent extras. GetList reads the matching rows from the SQLite Report table. Whenever the search
 * text changes and the throttle fires, SearchList rebuilds the ReportListAdapter from that list
 * and the current text. The search bar and submit button start hidden.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Presentation.Mobile;
using SQLite;
using KeyEventArgs = Android.Views.KeyEventArgs;
using PopupMenu = Android.Support.V7.Widget.PopupMenu;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "ReportCategory", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ReportCategory : Activity {
        /// <summary>
        /// Static, so every instance of this activity shares one throttle with a one-second window.
        /// </summary>
        private static readonly LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(System.TimeSpan.FromSeconds(1.0));
        private ReportListAdapter adapter;
        /// <summary>
        /// Holds the category number from the intent, which is -1 when the extra is missing; in
        /// that case only reports whose Category is -1 are listed.
        /// </summary>
        private int               ParentPostion       { get; set; }
        
        /// <summary>
        ///     Gets the list.
        /// </summary>
        private List<Report> GetList()
        {
            // Opens a new connection on each call. ToList must run inside the using block, because
            // returning the lazy query would run it after the connection is disposed.
            using (var db = new DataContext().GetDataContextConnection())
            {
                var _reports = from s in db.Table<Report>()
                               where s.Category== ParentPostion
                               select s;
                return _reports.ToList();
            }
        }

        private void SearchList()
        {
            var txtSearch = FindViewById<EditText>(Resource.Id.txtsearch);
            var listView = FindViewById<ListView>(Resource.Id.listView);
            // Reloads the full category from the database on every search and hands the adapter
            // the unfiltered list together with the search text.
            adapter = new ReportListAdapter(this, GetList(), txtSearch.Text);
            listView.Adapter = adapter;
        }

        /// <summary>
        /// Called when the activity is starting.
        /// </summary>
        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);

            // Set your view from the "main" layout resource
            SetContentView(Resource.Layout.report_category);
            ParentPostion = this.Intent.GetIntExtra("ParentPosition", -1);
            var txtTopLable = FindViewById<TextView>(Resource.Id.txtTopLable);
            var btnSubmit = FindViewById<Button>(Resource.Id.btnSearchReports);
            var backButton = FindViewById<Button>(Resource.Id.repBackToPunch);
            var listView = FindViewById<ListView>(Resource.Id.listView);
            var txtSearch = FindViewById<EditText>(Resource.Id.txtsearch);
            var btnCancel = FindViewById<ImageButton>(Resource.Id.btnCancel);
            var searchView = FindViewById<LinearLayout>(Resource.Id.SearchBar);

            txtTopLable.Text = Intent.GetStringExtra("TopLable");
            btnSubmit.Visibility = ViewStates.Gone;
            searchView.Visibility = ViewStates.Gone;
            //Set the font.
            txtTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            backButton.Click += delegate {Helper.Debounce(Finish, 350); };
            
            //Search the List
            adapter = new ReportListAdapter(this, GetList(), "");
            listView.Adapter = adapter;
            listView.ItemClick += OnListItemClick;

            // Keeps the keyboard closed when the screen appears; ImeAction.Search puts a search
            // key on it once it opens.
            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            txtSearch.ImeOptions = ImeAction.Search;
            txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);
            // The 19 dp left padding is converted to device pixels by Helper.ConvertDpToPixel
            // before SetPadding, which takes pixels.
            var xPixels = Helper.ConvertDpToPixel(this, 19);
            txtSearch.SetPadding(xPixels, 0, 0, 0);

            var tempSearchBox = "";
            txtSearch.TextChanged += (sender, e) => {
                // View access is posted through RunOnUiThread. Comparing with tempSearchBox skips
                // a rebuild when the text equals the last searched value, for example after typing
                // a letter and deleting it within the window.
                SearchThrottle.Execute((() =>
                {
                    RunOnUiThread(() =>
                    {
                        if (!tempSearchBox.Equals(txtSearch.Text))
                        {
                            tempSearchBox = txtSearch.Text;
                            SearchList();
                        }
                    });
                }));
            };

            btnCancel.Click += ((a, b) =>
            {
                // Reruns the search with whatever text is in the box, through the same 350
                // debounce as the other buttons.
                Helper.Debounce(SearchList, 350); 
            });
        }

        private void OnListItemClick (object sender, AdapterView.ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                // e.Position indexes the adapter built by the latest search, so the item fetched
                // matches the row that was shown and tapped.
                var item = adapter.GetItemAtPosition(e.Position);

                var intent = new Intent();
                // ReportDetails receives the report id under "ParentPosition" plus its
                // description, export type and two hide flags, and is started with request code 0.
                intent.SetClass(this, typeof(ReportDetails));
                intent.PutExtra("ParentPosition", item.ReportID);
                intent.PutExtra("TopLable", item.Description);
                intent.PutExtra("ExportType", item.ExportType);
                intent.PutExtra("HideDateRow", item.HideDateRow);
                intent.PutExtra("HideEmpSelector", item.HideEmployeeSelecter);
                StartActivityForResult(intent, 0);
            }, 350);
            
        }

    }
}
