/*
 * Runs the first step of adding a time-off request: the user picks an absence policy, sees its
 * accrual balance and continues. ShowLookupForm opens LookupEntityForm, and its result comes back
 * to OnActivityResult. There the chosen policy is shown and a background balance lookup starts,
 * and that lookup's result is applied on the UI thread only if no later choice has replaced it.
 * Continue passes the policy description, balance text and ID to TimeOffStep2and3Activity; when
 * that returns OK with its FromClass marker, this activity also finishes with OK. Each close path
 * resets the shared LookupEntityForm.selectedAbsencePos to 0, and setting the static clear field
 * makes the activity close on its next resume.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Activities;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.Logging;

using Activity = Android.App.Activity;

namespace ZalroTro.Mobile.Android
{
    [Activity(
        Label = "AbsenceRequest",
        Theme = "@android:style/Theme.NoTitleBar",
        ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.StateHidden
    )]
    public class TimeOffAddActivity
        : MainActivity
    {
        /// <summary>
        /// One logger is shared by all instances, and OnCreate passes each setup step through it
        /// separately with a step number.
        /// </summary>
        private static readonly CatchLogger logger = new CatchLogger("TimeOffDetailActivity"){LogStart = false, LogFinish = false};
        ListView costCenterLV;
        CustomProgressDialog _progressDialog;

        Button btnBack;
        Button continueButton;
        Button cancelButton;
        TextView mainText;
        TextView absenceRequestTitle;
        TextView absenceRequestDescription;
        TextView absenceSelectedTitleTV;
        TextView absenceSelectedValueTV;
        AppCompatImageView hoursIcon;
        MenuEntityAdapter adapter;
        LinearLayout vacationBalanceLL;

        bool isEdit;
        /// <summary>
        /// Balance text that is shown to the user and passed on by Continue; it stays empty until a
        /// lookup succeeds.
        /// </summary>
        string balance;
        string policyDesc;
        /// <summary>
        /// ID of the chosen policy, read from the lookup result's "ID" extra, or 0 when that extra
        /// is missing.
        /// </summary>
        int policyId;
        /// <summary>
        /// Counter stamped on each balance lookup. Every new choice, including choosing none,
        /// increments it so that results of older lookups are dropped.
        /// </summary>
        int balanceLookup;

        /// <summary>
        /// Static so other screens can ask this activity to close; any non-empty value triggers the
        /// close in OnResume.
        /// </summary>
        public static string clear;

        /// <summary>
        /// Looks the button up on every access rather than keeping it in a field.
        /// </summary>
        public Button btnPolicyType => FindViewById<Button>(Resource.Id.btnPolicyType);

        protected override void OnCreate(Bundle bundle)
        {
            logger.CatchAndLog("TimeOffDetailActivity.OnCreate", new { Dictionary = bundle == null ? null : IntentHelper.Serializable(bundle), SavedState = 1 }, () =>
            {
                base.OnCreate(bundle);
                SetContentView(Resource.Layout.TimeOffAddLayout);
                this.isEdit = this.Intent.GetBooleanExtra("isEdit", false);
            });
            // SetupLayout has to run before SetupFonts and SetupActions, which use the views it
            // assigns.
            logger.CatchAndLog("TimeOffDetailActivity.SetupLayout", new { Step = 2 }, () => this.SetupLayout());
            logger.CatchAndLog("TimeOffDetailActivity.SetupFonts", new {Step = 3}, () => this.SetupFonts());
            logger.CatchAndLog("TimeOffDetailActivity.SetupActions", new { Step = 4 }, () => this.SetupActions());
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The value is cleared after use so that a single request closes the activity only
            // once.
            if(!string.IsNullOrEmpty(clear))
            {
                LookupEntityForm.selectedAbsencePos = 0;
                clear = "";
                this.Finish();
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The lookup form and the next step both use request code 0, so their results are told
            // apart by the FromClass and ParentPosition extras.
            var fromClass = data?.GetStringExtra("FromClass");
            // The next step finished successfully, so this step also closes with OK and forwards
            // that result.
            if (resultCode == Result.Ok && !string.IsNullOrEmpty(fromClass) && fromClass == "TimeOffStep2and3Activity")
            {
                LookupEntityForm.selectedAbsencePos = 0;
                this.SetResult(Result.Ok);
                this.Finish();
            }
            else if (resultCode == Result.Ok)
            {
                // -1 means the result carries no ParentPosition; that case is a policy choice and
                // is handled in the else branch below.
                int position = data.GetIntExtra("ParentPosition", -1);
                if (position > -1)
                {
                    var view = costCenterLV.GetChildAt(position);
                    RelativeLayout rl = view.FindViewById<RelativeLayout>(Resource.Id.accrual_textrl);
                    TextView tv = view.FindViewById<TextView>(Resource.Id.absence_selectedListItemDesc);
                    TextView tdesc = view.FindViewById<TextView>(Resource.Id.absence_policy_desc);
                    ImageView imgv = view.FindViewById<ImageView>(Resource.Id.listImage);
                    // Code "{none}" puts the row back to its blue "Select" look; any other code
                    // shows the returned description in green with a check.
                    if ((data.GetStringExtra("Code")) == "{none}")
                    {
                        tdesc.SetTextColor(Color.ParseColor("#373737"));
                        tv.SetTextColor(Color.ParseColor("#0288D2"));
                        imgv.SetImageResource(Resource.Drawable.Blue_plus);
                        rl.SetBackgroundResource(Resource.Drawable.Blue_border);
                        tv.Text = "Select";
                    }
                    else
                    {
                        tdesc.SetTextColor(Color.ParseColor("#2CA14C"));
                        tv.SetTextColor(Color.ParseColor("#2CA14C"));
                        imgv.SetImageResource(Resource.Drawable.Green_check);
                        rl.SetBackgroundResource(Resource.Drawable.Green_border);
                        tv.Text = data.GetStringExtra("Description");
                    }
                }
                else
                {
                    // A null or "None" description clears the choice, and incrementing
                    // balanceLookup makes any lookup still in flight discard its result.
                    if (data.GetStringExtra("Description") == null || data.GetStringExtra("Description") == "None")
                    {
                        btnPolicyType.Text = "Select";
                        absenceSelectedTitleTV.Visibility = ViewStates.Gone;
                        vacationBalanceLL.Visibility = ViewStates.Gone;
                        balanceLookup++;
                    }
                    else
                    {
                        policyDesc = data.GetStringExtra("Description");
                        btnPolicyType.Text = policyDesc;
                        policyId = Convert.ToInt32(data.GetIntExtra("ID",0));
                        balance = "";
                        // The policy ID and the counter are copied into locals so the background
                        // work uses the values of this choice and not of later ones.
                        var selectedPolicyId = policyId;
                        var lookup = ++balanceLookup;
                        ThreadPool.QueueUserWorkItem(async o =>
                        {
                            // OrDefaultOnError turns a failed request into null, which the null
                            // branch below handles by hiding the balance.
                            var results = await OrDefaultOnError(() => AbsenceRequestsTasks.GetEmployeePTOAccrualBalance(GlobalContext.PresentationManager.SelectedEmployeeID, selectedPolicyId))
                                .ConfigureAwait(false);
                            // View changes happen back on the UI thread. For example, if policy A
                            // starts lookup 1 and policy B then starts lookup 2, a late result for
                            // A finds 1 != 2 and is ignored.
                            RunOnUiThread(() =>
                            {
                                // Only the result of the latest choice is applied.
                                if (lookup != balanceLookup)
                                    return;
                                if (results == null || results.Balance == null)
                                {
                                    balance = "";
                                    absenceSelectedTitleTV.Visibility = ViewStates.Gone;
                                    vacationBalanceLL.Visibility = ViewStates.Gone;
                                }
                                else
                                {
                                    var firsttext = "For " + data.GetStringExtra("Description") + " you have:";
                                    absenceSelectedTitleTV.Visibility = ViewStates.Visible;
                                    vacationBalanceLL.Visibility = ViewStates.Visible;
                                    absenceSelectedTitleTV.Text = firsttext;
                                    // N2 formats the balance with two decimals, so a balance of
                                    // 7.5 shows as "7.50 Hours".
                                    balance = results.Balance?.ToString("N2");
                                    // In minutes format, TimeTools converts the decimal hours and
                                    // that text replaces balance, so Continue passes the same text
                                    // that is shown.
                                    if (TimeTools.GetHourFormat() == (int)ZalroTro.Presentation.Mobile.Enums.HourFormat.Minutes)
                                    {
                                        var balString = TimeTools.GetHoursAndMinutesFromDecimalHours(results.Balance.Value);
                                        absenceSelectedValueTV.Text = balString + " Hours";
                                        balance = balString;
                                    }
                                    else
                                    {
                                        absenceSelectedValueTV.Text = balance + " Hours";
                                    }
                                    // Only a positive balance is green; a zero or negative balance
                                    // shows red with a red clock.
                                    if (results.Balance > 0)
                                    {
                                        absenceSelectedValueTV.SetTextColor(Color.ParseColor("#2CA14C"));
                                        hoursIcon.SetImageResource(Resource.Drawable.ic_absence_request_clock_icon_green);
                                    }
                                    else
                                    {
                                        absenceSelectedValueTV.SetTextColor(Color.ParseColor("#DE2424"));
                                        hoursIcon.SetImageResource(Resource.Drawable.ic_absence_request_clock_icon_red);
                                    }
                                }
                            });
                        });
                    }
                }
            }
        }

        void SetupLayout()
        {
            btnBack = FindViewById<Button>(Resource.Id.btnBackTop);
            mainText = FindViewById<TextView>(Resource.Id.lbl_TopBanner);
            absenceRequestTitle = FindViewById<TextView>(Resource.Id.ModifyTimeOffTitle);
            absenceRequestDescription = FindViewById<TextView>(Resource.Id.ModifyTimeOffDescription);
            absenceSelectedTitleTV = FindViewById<TextView>(Resource.Id.absence_selectedTitleTV);
            absenceSelectedValueTV = FindViewById<TextView>(Resource.Id.absence_selectedValueTV);
            hoursIcon = FindViewById<AppCompatImageView>(Resource.Id.absence_selectedHoursIcon);
            vacationBalanceLL = FindViewById<LinearLayout>(Resource.Id.vacation_balanceLL);
            cancelButton = FindViewById<Button>(Resource.Id.cancel_buttonTA);
            continueButton = FindViewById<Button>(Resource.Id.continue_buttonTA);

            // SetCompoundDrawables draws using the drawable's current bounds, so the bounds are
            // set first; here they are 40 pixels narrower and 25 shorter than the arrow's
            // intrinsic size.
            Drawable dd = ResourcesCompat.GetDrawable(this.Resources, Resource.Drawable.Down_arrow, null);
            dd.SetBounds(0, 0, dd.IntrinsicWidth - 40, dd.IntrinsicHeight - 25);
            btnPolicyType.SetCompoundDrawables(null, null, dd, null);
        }

        void SetupFonts()
        {
            var subheaderTextView = FindViewById<TextView>(Resource.Id.lbl_SubBanner);
            mainText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnPolicyType.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            subheaderTextView.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            cancelButton.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            btnBack.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            continueButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            absenceRequestTitle.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            absenceRequestDescription.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            absenceSelectedTitleTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            absenceSelectedValueTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
        }

        void SetupActions()
        {
            // Cancel and the top back button behave the same way: they reset the shared lookup
            // position, hide the keyboard and close without setting a result.
            cancelButton.Click += delegate {
                Helper.Debounce(() =>
                {
                    LookupEntityForm.selectedAbsencePos = 0;
                    HideKeyboard();
                    Finish();
                });
            };

            btnBack.Click += delegate {
                Helper.Debounce(() =>
                {
                    LookupEntityForm.selectedAbsencePos = 0;
                    HideKeyboard();
                    Finish();
                });
            };

            continueButton.Click += delegate {
                Helper.Debounce(() =>
                {
                    // "Select" is the button text when no policy is chosen, so Continue stops and
                    // shows an error message.
                    if (btnPolicyType.Text == "Select")
                    {
                        // Declared before the box is constructed so that the OK callback can close
                        // this same box.
                        CustomMessageBox message = null;
                        message = new CustomMessageBox(this, "Error", "Please select a Type of Absence to continue", CustomMessageBox.MessageType.Error, false, true, false, null, "OK",true, null, () => { message.Close(); }, null, false);
                        message.Show();
                    }
                    else
                    {
                        Intent TimeOffDetailStep1Activity = new Intent();
                        TimeOffDetailStep1Activity.SetClass(this, typeof(TimeOffStep2and3Activity));
                        TimeOffDetailStep1Activity.PutExtra("AbsenceTypeName", policyDesc);
                        TimeOffDetailStep1Activity.PutExtra("AbsenceBalance", balance);
                        TimeOffDetailStep1Activity.PutExtra("AbsencePolicyID", policyId);
                        // Started with request code 0; its OK result with FromClass set to
                        // "TimeOffStep2and3Activity" closes this activity in OnActivityResult.
                        StartActivityForResult(TimeOffDetailStep1Activity, 0);
                    }
                });
            };

            btnPolicyType.Click += delegate {
                Helper.Debounce(() => ShowLookupForm());
            };
        }

        void HideKeyboard()
        {
            // Without a focused view there is no window token to pass, so nothing is hidden.
            View view = this.CurrentFocus;
            if (view != null)
            {
                var inputMethodManager = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.NotAlways);
            }
        }

        /// <summary>
        /// Catches any exception from the call and returns default(T) instead, which is null for
        /// reference types, so the caller only has to check for null.
        /// </summary>
        private static async Task<T> OrDefaultOnError<T>(Func<Task<T>> call)
        {
            try
            {
                return await call().ConfigureAwait(false);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        void ShowLookupForm()
        {
            Intent TODAdd = new Intent();
            TODAdd.SetClass(this, typeof(LookupEntityForm));
            TODAdd.PutExtra("isEdit", isEdit);
            TODAdd.PutExtra("TopLable", "Absence Policy");
            TODAdd.PutExtra("ComesFromClass", "TimeOffAddActivity");
            // "Select Type" is sent as an empty selection; any other text, including "Select", is
            // sent as the current selection.
            TODAdd.PutExtra("Selected", btnPolicyType.Text == "Select Type" ? "" : btnPolicyType.Text);
            StartActivityForResult(TODAdd, 0);
        }
    }
}
