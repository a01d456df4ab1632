/*
 * Shows the last step of a payroll run: it reads the payroll id and total cash from the launching
 * intent, loads the matching PayCalendar row from the local database, and fills in the check date,
 * pay period and cash total. Finish simply returns to SvMainActivity. Cancel asks for
 * confirmation, then runs CancelPayrollProcessSyncTask against the web service with the stored
 * credentials, passing this activity in as the callback target. PostCancelPayroll then returns to
 * SvMainActivity the same way Finish does. OnCreate must call SetPayroll before SetupView, because
 * SetupView reads _payroll.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Graphics;
using System.Linq;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.Classes;

namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// summary for runpayroll_step4 activity
    /// </summary>
    [Activity(Label = "RunPayroll_Step4",
                      Theme = "@android:style/Theme.NoTitleBar",
                      ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class RunPayroll_Step4 : Activity, IFinishPayrollAsyncResponse
    {
        #region Public Properties

        /// <summary>
        /// Contain Payroll ID
        /// </summary>
        private int PayrollID { get; set; }
        /// <summary>
        /// Contain calling activity name
        /// </summary>
        public const string DisplayPayroll = "DisplayPayroll";

        /// <summary>
        /// Contain Total Cash
        /// </summary>
        public const string TotalCash = "TotalCash";

        #endregion

        #region Private Fields
        /// <summary>
        /// Contain object of PayCalendar 
        /// </summary>
        private PayCalendar _payroll;
        /// <summary>
        /// Contain object of Webservice of Mobile TimeCard Service
        /// </summary>
        private TimeCardService _timeCardService;

        #endregion

        #region Private Methods

        /// <summary>
        /// Method to naviget to run payroll screen
        /// </summary>
        private void NavigateToRunPayroll()
        {
            // Both Finish and a completed cancellation end here, so they share one return path to
            // the main screen.
            Intent intent = new Intent();
            // ClearTop makes Android reuse an SvMainActivity already in the back stack and drop
            // the activities above it, instead of stacking a new copy.
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.SetClass(this, typeof(SvMainActivity));
            // The constant is used as both the extra's key and its value, so the receiver can
            // check for the key alone.
            intent.PutExtra(DisplayPayroll, DisplayPayroll);
            StartActivity(intent);
            // Closing this step removes it from the stack, so Back on the main screen cannot
            // reopen a payroll that is finished or cancelled.
            Finish();
        }
        /// <summary>
        /// Tis event is called when cancel proccess is gets finished
        /// </summary>
        public void PostCancelPayroll(string result)
        {
            // The result string is not inspected, so the user is sent back whatever the
            // cancellation returned.
            NavigateToRunPayroll();
        }
        /// <summary>
        /// Method to set payroll detail
        /// </summary>
        private void SetPayroll()
        {
            using (var connection = new DataContext().GetDataContextConnection())
            {
                // FirstOrDefault leaves _payroll null when no row has this id, for example when
                // the intent had no "Id" extra and PayrollID is -1.
                _payroll = connection.Table<PayCalendar>().Where(x => x.PayrollID == PayrollID).FirstOrDefault();
            }
        }
        #endregion

        #region Protected Methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.RunPayroll_Step4);
            // If the caller sent no "Id" extra, this falls back to -1.
            PayrollID = Intent.GetIntExtra("Id", -1);
            var btnCancelPayroll = FindViewById<TextView>(Resource.Id.btnCancelPayroll);
            var btnFinish = FindViewById<TextView>(Resource.Id.btnFinish);
            var btnBack = FindViewById<TextView>(Resource.Id.btnBack);
            var txtToday = FindViewById<TextView>(Resource.Id.txtToday);
            var btnHelp = FindViewById<TextView>(Resource.Id.btnHelp);
            var lblWelcome = FindViewById<TextView>(Resource.Id.lblWelcome);
            var lblDateRange = FindViewById<TextView>(Resource.Id.lblDateRange);
            var PayrollDetails = FindViewById<TextView>(Resource.Id.lblPayrollDetails);
            var lblPayrollDate = FindViewById<TextView>(Resource.Id.lblPayrollDate);
            var lblDate = FindViewById<TextView>(Resource.Id.lblDate);
            var lblPayrollPaid = FindViewById<TextView>(Resource.Id.lblPayrollPaid);
            var lblTotalCash = FindViewById<TextView>(Resource.Id.lblTotalCash);
            var lblPayrollCash = FindViewById<TextView>(Resource.Id.lblPayrollCash);

            // Every control uses the Cera font; only the heading and amount labels are bold.
            btnCancelPayroll.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnFinish.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnBack.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            txtToday.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnHelp.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblWelcome.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            lblDateRange.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            PayrollDetails.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            lblPayrollDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            lblDate.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            lblPayrollPaid.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            lblTotalCash.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);
            lblPayrollCash.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Bold);

            // The cancel and finish handlers both go through Helper.Debounce with the same 350d
            // argument rather than being called directly from Click.
            btnCancelPayroll.Click += (o, e) =>
            {
                Helper.Debounce(btnCancelPayroll_Click, 350d);
            };

            btnFinish.Click += (o, e) =>
            {
                Helper.Debounce(btnFinishPayroll_Click, 350d);
            };

            // The payroll row has to be loaded first, because SetupView dereferences _payroll's
            // dates.
            SetPayroll();
            SetupView(Intent.GetStringExtra(TotalCash));
        }

        /// <summary>
        /// Event called when user click on cancel payroll button
        /// </summary>
        private void btnCancelPayroll_Click()
        {
            // The variable is declared before it is assigned so that both callbacks below can
            // capture it and close the dialog they belong to.
            CustomMessageBox messageBox = null;
            messageBox =
                new CustomMessageBox(this, "Cancel Payroll Confirmation",
                    "<b>Are you sure you want to cancel the payroll? <br><br> Please note this process may take a few minutes.</b>",
                    CustomMessageBox.MessageType.Question,
                    true, true,
                    false
                    , "Cancel"
                    , "Continue",
                    false, () =>
                    {
                        // The first callback only closes the dialog, leaving the payroll
                        // untouched.
                        messageBox.Close();
                    },
                    () =>
                    {
                        messageBox.Close();
                        // The service is created the first time a cancellation is confirmed and
                        // reused if the user confirms again later.
                        if (_timeCardService == null)
                        {
                            _timeCardService = new TimeCardService();
                        }
                        // The activity is passed twice, once as the context and once as the
                        // response handler whose PostCancelPayroll runs when the task completes.
                        CancelPayrollProcessSyncTask cancelPayrollProcess =
                                new CancelPayrollProcessSyncTask(this,
                                    _timeCardService, true,
                                    this, null, null);
                        // The credentials are wrapped as Java.Lang.String objects for the task's
                        // parameters, and PayrollID identifies the payroll to cancel.
                        cancelPayrollProcess.Execute(new Java.Lang.String(GlobalContext.UserName),
                            new Java.Lang.String(GlobalContext.Password), new Java.Lang.String(GlobalContext.UserType),
                            PayrollID);
                    }, null, false);
            messageBox.Show();

        }

        /// <summary>
        /// Event called when user click on finish payroll button
        /// </summary>
        private void btnFinishPayroll_Click()
        {
            // Finishing makes no server call; by this step the payroll only needs to be dismissed.
            NavigateToRunPayroll();
        }
        /// <summary>
        /// Method to setup view
        /// </summary>
        private void SetupView(string totalCash)
        {
            var lblPayrollDate = FindViewById<TextView>(Resource.Id.lblPayrollDate);
            var lblDateRange = FindViewById<TextView>(Resource.Id.lblDateRange);
            var lblPayrollCash = FindViewById<TextView>(Resource.Id.lblPayrollCash);
            // Convert.ToDecimal turns a null string into 0 and throws FormatException on
            // non-numeric text. "C" formats with the current culture, so "1234.5" becomes
            // "$1,234.50" under en-US.
            lblPayrollCash.Text = Convert.ToDecimal(totalCash).ToString("C");
            // Calling .Value throws if CheckDate is null. The format gives the abbreviated
            // weekday, then the month, day and four-digit year.
            lblPayrollDate.Text = _payroll.CheckDate.Value.ToString("ddd, MM/dd/yyyy");
            // The pay period is shown as begin and end dates in the same format, joined by " - ".
            lblDateRange.Text = _payroll.PeriodBegin.Value.ToString("ddd, MM/dd/yyyy") + " - "
                                + _payroll.PeriodEnd.Value.ToString("ddd, MM/dd/yyyy");
        }
        #endregion
    }
}
