/*
 * Lets the user pick an employee from a searchable list and hands the pick back to the calling
 * activity. Each search rebuilds the list adapter from the search box text and the saved
 * EmployeeListSearchBy setting, which OnCreate resets to All and the search-by popup changes.
 * Typing triggers throttled searches, while the search button and popup choices trigger them
 * directly. Tapping a row returns its EmployeeID as the SelectedEmployeeID extra with Result.Ok.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using ZalroTro.Mobile.Shared;
using Android.Views;
using static ZalroTro.Mobile.Android.SearchByListAdapter;
using Android.Views.InputMethods;
using ZalroTro.Mobile.Android.Tools;
using static Android.Widget.AdapterView;
using ZalroTro.Mobile.Shared.Tools;
using Android.Graphics;
using Android.Text;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Shared.DataAccess;
using Android.Views.Animations;
using Android.Content.PM;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "EmployeeListLookup", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EmployeeListLookup : Activity
    {
        /// <summary>
        /// Created on the first Search By tap and reused, together with searchByListView, on later
        /// taps.
        /// </summary>
        PopupWindow popup;
        ListView searchByListView;
        /// <summary>
        /// Limits search-as-you-type to the one-second window given here.
        /// </summary>
        LeadingAndTrailingThrottle SearchThrottle = new LeadingAndTrailingThrottle(TimeSpan.FromSeconds(1));

        /// <summary>
        /// Reads the views on each call instead of caching the text, so typing, the search button
        /// and the popup all run the same search. Each call replaces the old adapter with a new
        /// EmployeeListAdapter and then calls ResetSelected on it.
        /// </summary>
        private void SearchEmployee()
        {
            EditText txtSearch = FindViewById<EditText>(Resource.Id.EditTextSearch);
            ListView employeeListView = FindViewById<ListView>(Resource.Id.employeelist);
            employeeListView.Adapter = new EmployeeListAdapter(this, false, false, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy));
            ((EmployeeListAdapter)employeeListView.Adapter).ResetSelected();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.EmployeeListLookup);
            Button backButton = FindViewById<Button>(Resource.Id.directoryEmployeeLookupBackButton);
            TextView lblTopLabel = FindViewById<TextView>(Resource.Id.lblTopLabel);
            EditText txtSearch = FindViewById<EditText>(Resource.Id.EditTextSearch);
            ImageButton btnSearch = FindViewById<ImageButton>(Resource.Id.ImageButtonSearch);
            Button btnSearchBy = FindViewById<Button>(Resource.Id.ButtonSearchBy);
            ListView employeelistView = FindViewById<ListView>(Resource.Id.employeelist);
            // Each new lookup starts with the search-by setting at All, before the SearchEmployee
            // call at the end of OnCreate reads it.
            Helper.SaveSetting(this, Constants.EmployeeListSearchBy, "All");

            backButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblTopLabel.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtSearch.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnSearchBy.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);

            backButton.Click += (a, b) => Helper.Debounce(this.Finish);
            employeelistView.ItemClick += employeelistView_ItemClick;
            employeelistView.FindFocus();
            // Keeps the keyboard closed when the screen opens.
            this.Window.SetSoftInputMode(SoftInput.StateHidden);

            txtSearch.ImeOptions = ImeAction.Search;
            txtSearch.SetRawInputType(InputTypes.TextFlagNoSuggestions);
            // Holds the text of the last search run by typing. It starts empty because OnCreate
            // already lists results for an empty box. When the text at run time equals this value,
            // e.g. after typing and then deleting a letter, no new adapter is built.
            String tempSearchBox = "";
            txtSearch.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                // The throttled action is posted to the UI thread because SearchEmployee touches
                // views, and it reads txtSearch.Text when it runs, not when the event fired.
                SearchThrottle.Execute(() =>
                    RunOnUiThread(() =>
                    {
                        if (!tempSearchBox.Equals(txtSearch.Text))
                        {
                            tempSearchBox = txtSearch.Text;
                            SearchEmployee();
                        }
                   })
                );
            };
            btnSearch.Click += (a, b) => Helper.Debounce(SearchEmployee);

            btnSearchBy.Click += delegate (object a, EventArgs b)
           {
               Helper.Debounce(() =>
               {
                   // A tap while the popup is open closes it instead of showing it again.
                   if (popup != null && popup.IsShowing)
                   {
                       popup.Dismiss();
                   }
                   else
                   {
                       if (popup == null)
                       {
                           // The popup is 400 by 500 pixels, and it is focusable and accepts
                           // outside touches, so a tap outside closes it.
                           popup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.SearchSimpineListView, null), 400, 500, true);
                           popup.Focusable = true;
                           popup.OutsideTouchable = true;
                           popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                           searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.listView1);
                           // The adapter is given the search-by value saved at the moment the
                           // popup is first built.
                           searchByListView.Adapter = new SearchByListAdapter(this, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), true);
                           searchByListView.ItemsCanFocus = false;
                       }


                       // Attached each time the popup is shown, on the list kept from the first
                       // build. A pick greys every row in searchByDictionary, highlights the row
                       // at e.Position, shows the item on the button, saves it as the search-by
                       // setting, and reruns the search before closing the popup.
                       searchByListView.ItemClick += (object sender, ItemClickEventArgs e) =>
                        {
                            Helper.Debounce(() =>
                            {
                                var listView = popup.ContentView.FindViewById<ListView>(Resource.Id.listView1);
                                string item = ((SearchByListAdapter)listView.Adapter).GetItemAtPosition(e.Position);

                                foreach (var search in searchByDictionary)
                                {
                                    search.Value.FindViewById<TextView>(Resource.Id.textview_title).SetTextColor(Color.ParseColor("#373737"));
                                }

                                var txt = searchByDictionary[e.Position].FindViewById<TextView>(Resource.Id.textview_title);
                                txt.SetTextColor(Color.ParseColor("#0288D2"));
                                btnSearchBy.Text = item;
                                Helper.SaveSetting(this, Constants.EmployeeListSearchBy, item);
                                this.SearchEmployee();
                                popup.Dismiss();
                            });
                        };

                       // Shifted 20 px right and up by the search button's height plus 15 px, e.g.
                       // a 60 px button moves the popup 75 px above the normal dropdown position.
                       popup.ShowAsDropDown(btnSearchBy, 20, -(btnSearch.Height + 15));
                    }
               });
           };
            SearchEmployee();
        }


        /// <summary>
        /// The row's EmployeeID goes back under SelectedEmployeeID with Result.Ok; Back finishes
        /// without a result, which the caller sees as canceled.
        /// </summary>
        void employeelistView_ItemClick(object sender, ItemClickEventArgs e)
        {
            Helper.Debounce(() =>
            {
                ListView employeeListView = FindViewById<ListView>(Resource.Id.employeelist);
                var employee = ((EmployeeListAdapter)employeeListView.Adapter).GetItemAtPosition(e.Position);
                Intent intent = new Intent();
                intent.PutExtra("SelectedEmployeeID", employee.EmployeeID);
                SetResult(Result.Ok, intent);
                this.Finish();
            });
        }



    }
}
