/*
 * Shows a supervisor a searchable employee list for approving time cards, along with the same
 * payroll-period navigation as the review screen. `SearchEmployee` rebuilds the list with a new
 * `EmployeeListAdapter`, taking the search box text and the saved search-by setting. Here the
 * adapter's first two flags are true and false, the reverse of the review screen. The search box,
 * Go button and search-by popup all lead to that rebuild. The payroll buttons change
 * `GlobalContext.PresentationManager.CurrentPayrollID` and refresh the period label.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using ZalroTro.Presentation.Mobile;
using System;
using System.Linq;
using Android.Views.InputMethods;
using Android.Support.V7.App;
using ZalroTro.Mobile.Android.Classes;
using AlertDialog = System.Object;

using Context = Android.Content.Context;
using Android.Views;
using Android.Graphics;
using WebService;
using Android.Graphics.Drawables;
using ZalroTro.Mobile.Android.Tools;
using Android.Content.PM;
using ZalroTro.Mobile.Shared;
using ColorDrawable = Android.Graphics.Drawables.ColorDrawable;
using Android.Support.V4.Content.Res;

namespace ZalroTro.Mobile.Android
{
    [Activity(Label = "SupervisorTimeCardApprove", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SupervisorTimeCardApprove : Activity
    {

        MyTimeCardService _timeCardService;
        /// <summary>
        /// Keeps the open search-by popup, so a second tap on the option button closes it instead
        /// of stacking another.
        /// </summary>
        PopupWindow popup;

        /// <summary>
        /// Sets the label to the description of the payroll whose `Code` is the current ID as text.
        /// With no match the old text stays, and a duplicate code makes `SingleOrDefault` throw.
        /// </summary>
        private void ResetPeriodText()
        {

            TextView periodTextView = FindViewById<TextView>(Resource.Id.lblPayrollSelect);
            Typeface face = Typeface.CreateFromAsset(Assets, "fonts/HelveticaNeue.otf");
            var selectedPayroll = DroidGlobalContext.PayrollList.SingleOrDefault(a => a.Code == GlobalContext.PresentationManager.CurrentPayrollID.ToString());
            if (selectedPayroll != null)
            {
                periodTextView.Text = selectedPayroll.Description;
            }

            periodTextView.SetTypeface(face, TypefaceStyle.Bold);
        }

        /// <summary>
        /// Replaces the adapter instead of filtering it, reading the search text and search-by
        /// setting at call time.
        /// </summary>
        private void SearchEmployee()
        {

            EditText txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);
            ListView mainListView = FindViewById<ListView>(Resource.Id.employeelistView1);
            mainListView.Adapter = new EmployeeListAdapter(this, true, false, txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), false, false, false, null);

        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            SetContentView(Resource.Layout.SupervisorTimeCardApprove);

            Button btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            btnCancel.Click += delegate { Helper.Debounce(() => this.Finish()); };

            EditText txtSearch = FindViewById<EditText>(Resource.Id.txtSearch);

            ListView mainListView = FindViewById<ListView>(Resource.Id.employeelistView1);
            // The first list uses the same arguments as `SearchEmployee`, so the saved search-by
            // choice applies from the start.
            mainListView.Adapter = new EmployeeListAdapter(this, true, false,  txtSearch.Text, Helper.RetrieveSettings(this, Constants.EmployeeListSearchBy), false, false, false, null);
            mainListView.FindFocus();

            // `AdjustPan` pans the window rather than resizing it when the keyboard appears.
            Window.SetSoftInputMode(SoftInput.AdjustPan);

            txtSearch.ImeOptions = ImeAction.Search;
            txtSearch.SetRawInputType(global::Android.Text.InputTypes.ClassText);
            // Each editor action hides the keyboard and is consumed, but only the Search action
            // runs `SearchEmployee`.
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
                    // Acts as a toggle: if the popup is already showing, it is closed and nothing
                    // new is built.
                    if (popup != null && popup.IsShowing)
                    {
                        popup.Dismiss();
                        return;
                    }

                    // A new 400 by 500 pixel popup and adapter are built on each opening, so the
                    // list shows the currently saved search-by value as selected input.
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

                            ListView lstSearchBy = popup.ContentView.FindViewById<ListView>(Resource.Id.searchByListView1);

                            string selection = ((SearchByListAdapter)lstSearchBy.Adapter).GetItemAtPosition(e.Position);
                            // Saved before `SearchEmployee`, which reads this setting back when it
                            // builds the new adapter.
                            Helper.SaveSetting(this, Constants.EmployeeListSearchBy, selection);

                            SearchEmployee();

                            popup.Dismiss();

                        });

                    };

                    // Placed 20 pixels right of the option button and raised by the search
                    // button's height plus 15; a height of 60 gives -75.
                    popup.ShowAsDropDown(btnSearchBy, 20, -(btnSearch.Height + 15));


                });

            };



            Button btnNextPayroll = FindViewById<Button>(Resource.Id.btnNextPayroll);
            Button btnPreviusPayroll = FindViewById<Button>(Resource.Id.btnPreviusPayroll);

            btnNextPayroll.Click += delegate
            {


                Helper.Debounce(() =>
                {

                    // When `GetNextPayroll` returns 0, the user is told this is the last payroll
                    // and the ID is left as it was.
                    if (Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID) == 0)
                    {
                        CustomMessageBox messagebox = null;

                        messagebox = new CustomMessageBox(this,
                                        "Payroll Selection",
                                        "This is the last payroll available!",
                                        CustomMessageBox.MessageType.Information,
                                        false, true, false,
                                        null, "OK", true,
                                        null, () => messagebox.Close(), null, false);

                        messagebox.Show();

                        return;

                    }

                    GlobalContext.PresentationManager.CurrentPayrollID = Helper.GetNextPayroll(GlobalContext.PresentationManager.CurrentPayrollID);

                    ResetPeriodText();

                });

            };


            btnPreviusPayroll.Click += delegate
            {


                Helper.Debounce(() =>
                {

                    // Looked up once and stored; 0 stops the move and shows the first-payroll
                    // message.
                    int previousPayroll = Helper.GetPreviusPayroll(GlobalContext.PresentationManager.CurrentPayrollID);

                    if (previousPayroll == 0)
                    {
                        CustomMessageBox messagebox = null;

                        messagebox = new CustomMessageBox(this,
                                        "Payroll Selection",
                                        "This is the 1st payroll available!",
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



            // The icon is scaled to half its intrinsic size; for example, 48 by 48 becomes 24 by
            // 24. The bounds must be set first because `SetCompoundDrawables` uses the drawable's
            // own bounds.
            var img = ResourcesCompat.GetDrawable(Resources, Resource.Drawable.ic_searchlist, null);
            img.SetBounds(0, 0, (int)(img.IntrinsicWidth * 0.5), (int)(img.IntrinsicHeight * 0.5));
            btnSearchBy.SetCompoundDrawables(null, null, img, null);

            // Fills the period label for the current payroll once the screen is set up.
            ResetPeriodText();


        }

    }
}
