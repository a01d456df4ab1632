/*
 * Shows a supervisor a searchable list of employees, lets them step between payroll periods, and
 * opens the time sheet of a tapped employee. The list is rebuilt by `SearchEmployee`, which
 * creates a new `EmployeeListAdapter` from the search box text and the saved "search by" setting.
 * The search box, the Go button and the search-by popup all end in that call. The payroll buttons
 * change `GlobalContext.PresentationManager.CurrentPayrollID` and redraw the period label through
 * `ResetPeriodText`. A row tap stores the employee ID in `GlobalContext` before starting
 * `SupervisorTimeSheet`.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using ZalroTro.Presentation.Mobile;
using System;
using Android.Views.InputMethods;
using Android.Support.V7.App;
using ZalroTro.Mobile.Android.Classes;
using AlertDialog = System.Object;
using Android.Content;
using ZalroTro.Mobile.Android.Tools;
using Android.Content.PM;
using ZalroTro.Mobile.Shared;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content.Res;
using WebService;
using ZalroTroMobileTimeCardService = WebService.ZalroTroMobileTimeCardService;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// The activity has no title bar and is locked to portrait; it inflates the
    /// `SupervisorEmployeeListReview` layout.
    /// </summary>
    [Activity(Label = "SupervisorEmployeeListReview", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SupervisorEmployeeListReview : Activity
    {

        ZalroTroMobileTimeCardService.TimeCardService _timeCardService;
        /// <summary>
        /// Holds the search-by popup between clicks, so the option button can tell whether a popup
        /// is already showing and close it.
        /// </summary>
        PopupWindow popup;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(Resource.Layout.SupervisorEmployeeListReview);

            Button btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            // Cancel only closes this activity, and it goes through `Helper.Debounce` like every
            // other handler here.
            btnCancel.Click += delegate { Helper.Debounce(() => this.Finish()); };


            EditText txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);

            ListView mainListView = FindViewById<ListView>(Resource.Id.employeelistView1);
            // The first list is built the same way as in `SearchEmployee`, so it already uses the
            // saved search-by setting and the box's current text.
            mainListView.Adapter = new EmployeeListAdapter(this, false, true, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), false, false, false, null);
            mainListView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(employeelistView_ItemClick);


            mainListView.FindFocus();

            // `AdjustPan` pans the window when the soft keyboard opens instead of resizing the
            // layout.
            Window.SetSoftInputMode(global::Android.Views.SoftInput.AdjustPan);

            txtSearch.ImeOptions = ImeAction.Search;
            txtSearch.SetRawInputType(global::Android.Text.InputTypes.ClassText);
            // Any editor action hides the keyboard and is marked handled, but only the Search
            // action runs a search.
            txtSearch.EditorAction += (sender, e) =>
            {


                if (e.ActionId == ImeAction.Search)
                {

                    SearchEmployee();

                }

                InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(txtSearch.WindowToken, HideSoftInputFlags.None);
                // Handling the event
                e.Handled = true;
            };



            ImageButton btnSearch = FindViewById<ImageButton>(Resource.Id.btnGo);
            btnSearch.Click += delegate
            {


                Helper.Debounce(() =>
                {
                    SearchEmployee();
                });

            };

            Button btnSearchBy = FindViewById<Button>(Resource.Id.btnOption);
            btnSearchBy.Click += delegate
            {


                Helper.Debounce(() =>
                {
                    // A tap while the popup is showing only closes it, so the option button works
                    // as a toggle.
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                        return;
                    }

                    // Each time it opens, a new 400 by 500 pixel popup is inflated with a fresh
                    // adapter, so it reflects the setting saved at that moment.
                    popup = new PopupWindow(LayoutInflater.Inflate(Resource.Layout.SearchByPopup, null), 400, 500, true);

                    popup.Focusable = true;
                    popup.OutsideTouchable = true;
                    popup.SetBackgroundDrawable(new ColorDrawable(Color.White));

                    ListView searchByListView = popup.ContentView.FindViewById<ListView>(Resource.Id.searchByListView1);
                    searchByListView.Adapter = new SearchByListAdapter(this, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), true);
                    searchByListView.ItemsCanFocus = false;

                    searchByListView.ItemClick += (sender, e) =>
                    {

                        Helper.Debounce(() =>
                        {

                            // The list is looked up again through the `popup` field, which at
                            // click time is the popup holding this list.
                            ListView lstSearchBy = popup.ContentView.FindViewById<ListView>(Resource.Id.searchByListView1);

                            string selection = ((SearchByListAdapter)lstSearchBy.Adapter).GetItemAtPosition(e.Position);
                            // The selection is saved before `SearchEmployee` runs, because that
                            // method reads the setting back to build the new adapter.
                            Helper.SaveSetting(this, Constants.EmployeeListSearchBy, selection);

                            SearchEmployee();

                            popup.Dismiss();

                        });

                    };


                    // The drop-down is shifted 20 pixels right and pulled up by the search
                    // button's height plus 15. For example, a height of 60 gives a y offset of
                    // -75.
                    popup.ShowAsDropDown(btnSearchBy, 20, -(btnSearch.Height + 15));


                });

            };



            Button btnNextPayroll = FindViewById<Button>(Resource.Id.btnNextPayroll);
            Button btnPreviusPayroll = FindViewById<Button>(Resource.Id.btnPreviusPayroll);

            btnNextPayroll.Click += delegate
            {


                Helper.Debounce(() =>
                {

                    // A result of 0 from `GetNextPayroll` means there is no later payroll. The
                    // user gets a message and the current ID stays unchanged.
                    if (Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
                    {
                        CustomMessageBox messagebox = null;

                        messagebox = new CustomMessageBox(this,
                                        "Payroll Selection",
                                        "This is the last payroll available.",
                                        CustomMessageBox.MessageType.Information,
                                        false, true, false,
                                        null, "OK", true,
                                        null, () => messagebox.Close(), null, false);

                        messagebox.Show();

                        return;

                    }

                    // `GetNextPayroll` is called again here to get the new ID, then the label is
                    // refreshed to match.
                    GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID);

                    ResetPeriodText();

                });

            };


            btnPreviusPayroll.Click += delegate
            {

                Helper.Debounce(() =>
                {

                    // The result is kept in a local, so the previous-payroll lookup runs only
                    // once, and 0 means there is no earlier payroll.
                    int previousPayroll = Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID);

                    if (previousPayroll == 0)
                    {
                        CustomMessageBox messagebox = null;

                        messagebox = new CustomMessageBox(this,
                                        "Payroll Selection",
                                        "This is the 1st payroll available.",
                                        CustomMessageBox.MessageType.Information,
                                        false, true, false,
                                        null, "OK", true,
                                        null, () => messagebox.Close(), null, false);

                        messagebox.Show();

                        return;

                    }

                    GlobalContext.PresentationManager.CurrentPayrollID = previousPayroll;

                    ResetPeriodText();


                });

            };



            // Runs once at creation so the label shows the current payroll before any button is
            // pressed.
            ResetPeriodText();

        }



        /// <summary>
        /// Finds the payroll entry whose `Code` equals the current ID as text; for example, ID 42
        /// matches `Code` "42". If none matches, the label keeps its old text, but the bold font is
        /// still applied.
        /// </summary>
        private void ResetPeriodText()
        {

            TextView periodTextView = FindViewById<TextView>(Resource.Id.lblPayrollSelect);
            Typeface face = Typeface.CreateFromAsset(Assets, "fonts/HelveticaNeue.otf");
            // `SingleOrDefault` returns null when nothing matches and throws if two entries share
            // the same code.
            var selectedPayroll = DroidGlobalContext.PayrollList.SingleOrDefault(a => a.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString());
            if (selectedPayroll != null)
            {
                periodTextView.Text = selectedPayroll.Description;
            }

            periodTextView.SetTypeface(face, TypefaceStyle.Bold);
        }

        /// <summary>
        /// Searches by replacing the whole adapter rather than filtering the existing one. The text
        /// and the search-by value are read at call time.
        /// </summary>
        private void SearchEmployee()
        {

            EditText txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            ListView mainListView = FindViewById<ListView>(Resource.Id.employeelistView1);
            mainListView.Adapter = new EmployeeListAdapter(this, false, true, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), false, false, false, null);

        }


        /// <summary>
        /// Takes the employee at the tapped position from the current adapter, which
        /// `SearchEmployee` may have replaced since creation.
        /// </summary>
        private void employeelistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {

            Helper.Debounce(() =>
            {

                ListView mainListView = FindViewById<ListView>(Resource.Id.employeelistView1);
                ZalroTro.Presentation.Mobile.Employee item = ((EmployeeListAdapter)mainListView.Adapter).GetItemAtPosition(e.Position);

                // The ID must be stored before the time sheet starts, since the `Intent` carries
                // no extras and this global is the only data passed on.
                GlobalContext.PresentationManager.SelectedEmployeeID = item.EmployeeID;

                Intent intentView = new Intent();
                intentView.SetClass(this, typeof(SupervisorTimeSheet));
                StartActivityForResult(intentView, 0);

            });

        }

    }

}
