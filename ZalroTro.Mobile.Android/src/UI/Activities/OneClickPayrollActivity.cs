/*
 * Runs a one-click payroll for the payroll id passed in the starting intent, showing a processing
 * panel, then either a success screen with the cash amount or a list of validation messages.
 * OnCreate inflates the layout, binds views, sets fonts and click handlers, then starts the
 * background task with forceWarnings false. The task runs on a thread-pool thread and stores its
 * result in _oneClickPayroll, which the success and warning screens read later on the UI thread.
 * Continue Anyway reruns the task with forceWarnings true. Edit and Finish both close with
 * Result.Ok, and Finish also adds a "finishProcess" extra.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Airbnb.Lottie;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks.Payroll;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.SwagProxy;
#pragma warning disable 618

namespace ZalroTro.Mobile.Android.UI.Activities
{
    [Activity(Label = "OneClickPayroll", Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OneClickPayrollActivity : Activity
    {
        /// <summary>
        /// Start and finish logging are turned off, so each wrapped step below is logged only
        /// through what CatchAndLog does with its action.
        /// </summary>
        private readonly CatchLogger _logger = new CatchLogger(nameof(OneClickPayrollActivity)){LogStart = false, LogFinish = false};
        private TextView _headerTV;
        private TextView _processingPayrollTV;
        private TextView _processingPayrollSecondTV;
        private TextView _payrollDescriptionTV;
        private TextView _awesomeTV;
        private TextView _payrollCashRequiredTV;
        private TextView _cashTV;
        private TextView _txtValidation;
        private TextView _dontCloseAppTV;
        private TextView _payrollErrorMessage;
        private int _payrollID;
        private LinearLayout _payrollProcessingLL;
        private RelativeLayout _warningsRL;
        private RelativeLayout _buttonBottomRL;
        private RelativeLayout _successRL;
        private ListView _validationListView;
        private Button _continueAnywayButton;
        private Button _editPayrollButton;
        private Button _finishButton;
        private LottieAnimationView _processingPayrollAnimationView;
        private LottieAnimationView _successAnimationView;
        /// <summary>
        /// Latest task result: Item2 is the validation message list (each with a Severity) shown on
        /// the warning screen, and Item5 is the decimal cash amount shown on the success screen.
        /// </summary>
        private TupleOfListOfCheckHeaderAndListOfPayrollValidationMessageAndBooleanAndStringAndDecimal _oneClickPayroll;
        private ScrollView _scrollView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            _logger.CatchAndLog("OneClickPayrollActivity.OnCreate", savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), () =>
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.OneClickPayroll);
                // Falls back to -1 when the intent carries no "Id" extra, and that value is still
                // passed to the task.
                _payrollID = Intent.GetIntExtra("Id", -1);
            });

            // SetupLayout must run before SetupFonts and SetupActions, because both use the view
            // fields it assigns.
            _logger.CatchAndLog("OneClickPayrollActivity.SetupLayout", SetupLayout);
            _logger.CatchAndLog("OneClickPayrollActivity.SetupFonts", SetupFonts);
            _logger.CatchAndLog("OneClickPayrollActivity.SetupActions", SetupActions);
            // The first run does not force past warnings, so validation messages can stop the
            // payroll and bring up the warning screen.
            _logger.CatchAndLog("OneClickPayrollActivity.RunInstantPayrollTask", () => { RunInstantPayrollTask(false); });
        }

        private void SetupFonts()
        {
            _headerTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _processingPayrollTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _processingPayrollSecondTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _payrollDescriptionTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Italic);
            _awesomeTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _payrollCashRequiredTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _cashTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dontCloseAppTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _txtValidation.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _continueAnywayButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _editPayrollButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _finishButton.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _payrollErrorMessage.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        private void SetupLayout()
        {
            _headerTV = FindViewById<TextView>(Resource.Id.headerTV);
            _processingPayrollTV = FindViewById<TextView>(Resource.Id.ProcessingPayrollTV);
            _processingPayrollSecondTV = FindViewById<TextView>(Resource.Id.ProcessingPayrollSecondTV);
            _payrollDescriptionTV = FindViewById<TextView>(Resource.Id.PayrollDescriptionTV);
            _processingPayrollAnimationView = FindViewById<LottieAnimationView>(Resource.Id.ProcessingPayrollAnimationView);
            _awesomeTV = FindViewById<TextView>(Resource.Id.AwesomeTV);
            _payrollCashRequiredTV = FindViewById<TextView>(Resource.Id.PayrollCashRequiredTV);
            _cashTV = FindViewById<TextView>(Resource.Id.CashTV);
            _successAnimationView = FindViewById<LottieAnimationView>(Resource.Id.SuccessAnimationView);
            _successRL = FindViewById<RelativeLayout>(Resource.Id.successRL);
            _warningsRL = FindViewById<RelativeLayout>(Resource.Id.warningsRL);
            _validationListView = FindViewById<ListView>(Resource.Id.listview_validationMessages);
            _payrollProcessingLL = FindViewById<LinearLayout>(Resource.Id.PayrollProcessingLL);
            _txtValidation = FindViewById<TextView>(Resource.Id.txtValidation);
            _dontCloseAppTV = FindViewById<TextView>(Resource.Id.DontCloseAppTV);
            _buttonBottomRL = FindViewById<RelativeLayout>(Resource.Id.ButtonBottomRL);
            _continueAnywayButton = FindViewById<Button>(Resource.Id.ContinueAnywayButton);
            _editPayrollButton = FindViewById<Button>(Resource.Id.EditPayrollButton);
            _finishButton = FindViewById<Button>(Resource.Id.FinishButton);
            _payrollErrorMessage = FindViewById<TextView>(Resource.Id.PayrollErrorMessage);
            _scrollView = FindViewById<ScrollView>(Resource.Id.ScrollView);
        }

        private void SetupActions()
        {
            // Shows the processing panel and bottom bar again, hides the warnings, and resubmits
            // with forceWarnings true.
            _continueAnywayButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    _payrollProcessingLL.Visibility = ViewStates.Visible;
                    _buttonBottomRL.Visibility = ViewStates.Visible;
                    _warningsRL.Visibility = ViewStates.Gone;
                    RunInstantPayrollTask(true);
                }, 350);
            };

            _editPayrollButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    // Result.Ok with no extras, so the caller can tell this apart from the Finish
                    // button, which adds "finishProcess".
                    SetResult(Result.Ok);
                    Finish();
                }, 350);
            };

            _finishButton.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    var intent = new global::Android.Content.Intent();
                    intent.PutExtra("finishProcess", true);
                    SetResult(Result.Ok, intent);
                    Finish();
                }, 350);
            };
        }

        private void ShowSucessScreen()
        {
            RunOnUiThread(() =>
            {
                _payrollProcessingLL.Visibility = ViewStates.Gone;
                _buttonBottomRL.Visibility = ViewStates.Gone;
                _warningsRL.Visibility = ViewStates.Gone;
                _successRL.Visibility = ViewStates.Visible;
                // A repeat count of 0 makes the success animation play once and stop.
                _successAnimationView.RepeatCount = 0;
                _successAnimationView.PlayAnimation();
            });
        }

        private void ShowWarningScreen()
        {
            RunOnUiThread(() =>
            {
                _payrollProcessingLL.Visibility = ViewStates.Gone;
                _successRL.Visibility = ViewStates.Gone;
                _buttonBottomRL.Visibility = ViewStates.Gone;
                _warningsRL.Visibility = ViewStates.Visible;

                _txtValidation.Text = Resources.GetString(Resource.String.txtValidation);

                // The adapter is built over the validation messages from the most recent task
                // result.
                var adapter = new OneClickPayrollValidationAdapter(this, _oneClickPayroll?.Item2);

                // The loop only counts, so count ends equal to Item2.Count, which is the number of
                // rows used for the list height.
                var count = 0;
                var totalHeight = 0;
                for (var i = 0; i < _oneClickPayroll.Item2.Count; i++)
                {
                    count++;
                }
                // One row, at position 1, is built and measured with an unspecified size (0, 0),
                // and its height is the only row height passed on.
                var listItem = adapter.GetView(1, null, _validationListView);
                if (listItem != null)
                {
                    listItem.Measure(0, 0);
                    totalHeight += listItem.MeasuredHeight;
                }

                // The row count, the measured row height and 1dp in pixels go to
                // Helper.GetListHeightReMastered, and its result is set as the ListView height
                // before the adapter is attached.
                _validationListView.LayoutParameters.Height = Helper.GetListHeightReMastered(count, 0, totalHeight, Helper.ConvertDpToPixel(this, 1));
                _validationListView.Adapter = adapter;
            });
        }

        private void RunInstantPayrollTask(bool forceWarnings)
        {
            // The async lambda runs on a thread-pool thread. Because of ConfigureAwait(false) the
            // code after the await is not on the UI thread either, so every view change is sent
            // through RunOnUiThread.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(async s =>
            {
                // The success and warning callbacks only record what to do in onResult. It runs
                // after the await has assigned _oneClickPayroll, so the screens read the new
                // result and not an earlier one.
                Action onResult = null;
                _oneClickPayroll = await OneClickPayrollTask.OneClickPayroll(_payrollID, forceWarnings,
                    () =>
                    {
                        onResult = () => RunOnUiThread(() =>
                        {
                            // "C" formats with the current culture's currency, for example 1250.5
                            // becomes "$1,250.50" under en-US.
                            _cashTV.Text = _oneClickPayroll.Item5.ToString("C");
                            ShowSucessScreen();
                        });
                    }, () => { onResult = ShowWarningScreen; }, () =>
                    {
                        // On a server error a message is shown whose retry action starts the task
                        // again with the same forceWarnings value.
                        RunOnUiThread(() => { Helper.ServerErrorMessage(this, () => { RunInstantPayrollTask(forceWarnings); }); });
                    }).ConfigureAwait(false);
                // onResult stays null when neither the success nor the warning callback was
                // invoked, for example after a server error, so nothing is shown in that case.
                onResult?.Invoke();
                RunOnUiThread(() =>
                {
                    // The comparison with true makes a null result or a null message list count as
                    // false. For example, severities [2, 4] give true, and [2, 3] give false.
                    var isErrorSeverity = _oneClickPayroll?.Item2?.Any(x => x.Severity == 4) == true;
                    _continueAnywayButton.Visibility = ViewStates.Visible;
                    if (isErrorSeverity)
                    {
                        _payrollErrorMessage.Visibility = ViewStates.Visible;
                        // Invisible, unlike Gone, keeps the button's space in the layout while
                        // hiding it. Together with the visible error message it prevents
                        // continuing past these messages.
                        _continueAnywayButton.Visibility = ViewStates.Invisible;
                        _scrollView.SetPadding(0, 0, 0, Helper.ConvertDpToPixel(this, 200));
                    }
                    else
                    {
                        _continueAnywayButton.Visibility = ViewStates.Visible;
                        _payrollErrorMessage.Visibility = ViewStates.Gone;
                        // Without blocking messages the bottom padding shrinks from 200dp to 85dp,
                        // and Continue Anyway stays visible.
                        _scrollView.SetPadding(0, 0, 0, Helper.ConvertDpToPixel(this, 85));
                    }
                });
            }));
        }
    }
}
