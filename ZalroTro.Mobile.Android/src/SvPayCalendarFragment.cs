using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Presentation.Mobile;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WebService.ZalroTroMobileTimeCardService;
namespace ZalroTro.Mobile.Android
{
    /// <summary>
    /// Marked obsolete, so any code that still references this fragment gets a compiler warning.
    /// </summary>
    [Obsolete]
    public class SvPayCalendarFragment : Fragment, IRunPayrollAsyncResponse
    {
        TimeCardService _timeCardService;
        CancelPayrollProcessSyncTask _cancelTask;

        //Run Payroll
        ImageButton _customImageButton, _cancelImageButton, _restartImageButton, _skipImageButton;
        RelativeLayout _runPayrollLayout;
        Activity _mActivity;
        CustomMessageBox _messageBox = null;
        PayCalendar _mostRecentPayroll;
        View _mView;
        TextView _txtMainHeaderTex, _frmAccrualsTopLable, _frmAccrualsDataLable, _frmAbsencetxtBalanceText, _customTv, _cancelTV, _restartTV, _skipTV, _statusTV, _txtHoursTV, _payDateTV, _payrollActionTV, payPeriodTV, _startPayPeriodTV, _dashPayPeriodTV, _endPayPeriodTV, _emptyResults;
        ListView _saccruallistView;
        ImageView _refreshProgressBar;
        ImageView _statusIcon;
        Button _btnToggle;
        Button _btnSync;

        private readonly CatchLogger _logger = new CatchLogger(nameof(SvPayCalendarFragment)) { LogStart = false, LogFinish = false };

        public override void OnResume()
        {
            base.OnResume();
            // OnResume also fires on return from RunPayroll_Step1, so the list and header are
            // reloaded after a run or resume.
            RefreshPayCalanderList();
        }

        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            // The activity is stored here because OnCreateView and every action use it, and
            // OnAttach runs before OnCreateView.
            _mActivity = activity;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Helper.ActionWrapper(_mActivity, () =>
            {
                _logger.CatchAndLog($"{nameof(SvPayCalendarFragment)}.OnCreate", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 1 }, () =>
                {
                    base.OnCreateView(inflater, container, savedInstanceState);
                    _mView = inflater.Inflate(Resource.Layout.screen_sv_Payroll, container, false);
                    // The host must be SvMainActivity. The left menu selection is changed only
                    // when another item is marked as selected.
                    if (!((SvMainActivity)_mActivity).selectedFragment.Equals("RUN PAYROLL"))
                    {
                        Helper.ChangeLeftMenuSelection("RUN PAYROLL", ((SvMainActivity)_mActivity).adapter.listViews);
                    }
                    // The service is created once and reused if the view is recreated.
                    // RefreshPayCalanderList makes the same check before it syncs.
                    if (_timeCardService == null)
                    {
                        _timeCardService = new TimeCardService();
                    }
                });
                // The order matters here. SetupLayout must find the views before fonts, actions
                // and values use them, and the button lookup must come before the button handlers
                // are attached. The step number in each log payload shows which stage was running.
                _logger.CatchAndLog($"{nameof(SvPayCalendarFragment)}.{nameof(SetupLayout)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 2 }, SetupLayout);
                _logger.CatchAndLog($"{nameof(SvPayCalendarFragment)}.{nameof(SetupActions)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 3 }, SetupActions);
                _logger.CatchAndLog($"{nameof(SvPayCalendarFragment)}.{nameof(SetupPayrollButtonsLayout)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 4 }, SetupPayrollButtonsLayout);
                _logger.CatchAndLog($"{nameof(SvPayCalendarFragment)}.{nameof(SetupValues)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 5 }, SetupValues);
                _logger.CatchAndLog($"{nameof(SvPayCalendarFragment)}.{nameof(SetupPayrollButtonsActions)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 6 }, SetupPayrollButtonsActions);
                _logger.CatchAndLog($"{nameof(SvPayCalendarFragment)}.{nameof(SetupFonts)}", new { savedInstanceState = savedInstanceState == null ? null : IntentHelper.Serializable(savedInstanceState), step = 7 }, SetupFonts);
            });
            return _mView;
        }

        List<PayCalendar> GetPayrollList()
        {
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                // Sorting ascending by CheckDate puts the earliest check date first, and
                // SetupValues and LoadView treat that first row as the period to act on.
                return conn.Table<PayCalendar>().
                        Where(x => x.PayrollStatus != 13).OrderBy(x => x.CheckDate).ToList();
            }
        }

        void SetupActions()
        {
            _btnToggle.Click += (a, b) =>
            {
                Helper.Debounce(() =>
                {
                    ((SvMainActivity)Activity).OpenSideMenu();
                }, 350);
            };
            _btnSync.Click += (a, b) =>
            {
                Helper.Debounce(RefreshPayCalanderList, 350);
            };
        }

        void SetupLayout()
        {
            _saccruallistView = _mView.FindViewById<ListView>(Resource.Id.saccruallistView);
            // ListView shows this text view by itself whenever the adapter has no rows.
            _saccruallistView.EmptyView = _mView.FindViewById<TextView>(Resource.Id.emptyResults);
            //TextView
            _txtMainHeaderTex = _mView.FindViewById<TextView>(Resource.Id.txtMainHeaderTex);
            _frmAccrualsTopLable = _mView.FindViewById<TextView>(Resource.Id.frmAccrualsTopLable);
            _frmAccrualsDataLable = _mView.FindViewById<TextView>(Resource.Id.frmAccrualsDataLable);
            _frmAbsencetxtBalanceText = _mView.FindViewById<TextView>(Resource.Id.txtBalanceText);
            _customTv = _mView.FindViewById<TextView>(Resource.Id.customTv);
            _cancelTV = _mView.FindViewById<TextView>(Resource.Id.cancelTV);
            _restartTV = _mView.FindViewById<TextView>(Resource.Id.restartTV);
            _skipTV = _mView.FindViewById<TextView>(Resource.Id.skipTV);
            _statusTV = _mView.FindViewById<TextView>(Resource.Id.statusTV);
            _txtHoursTV = _mView.FindViewById<TextView>(Resource.Id.txtHoursTV);
            _payDateTV = _mView.FindViewById<TextView>(Resource.Id.payDateTV);
            _refreshProgressBar = _mView.FindViewById<ImageView>(Resource.Id.refreshProgressBar);
            _payrollActionTV = _mView.FindViewById<TextView>(Resource.Id.payrollActionTV);
            _statusIcon = _mView.FindViewById<ImageView>(Resource.Id.statusIcon);
            _runPayrollLayout = _mView.FindViewById<RelativeLayout>(Resource.Id.runPayrollLayout);
            payPeriodTV = _mView.FindViewById<TextView>(Resource.Id.payPeriodTV);
            _startPayPeriodTV = _mView.FindViewById<TextView>(Resource.Id.startPayPeriodTV);
            _endPayPeriodTV = _mView.FindViewById<TextView>(Resource.Id.endPayPeriodTV);
            _dashPayPeriodTV = _mView.FindViewById<TextView>(Resource.Id.dashPayPeriodTV);
            _btnToggle = _mView.FindViewById<Button>(Resource.Id.btnToggle);
            _btnSync = _mView.FindViewById<Button>(Resource.Id.btnSync);
            _emptyResults = _mView.FindViewById<TextView>(Resource.Id.emptyResults);
        }

        void SetupFonts()
        {
            _txtMainHeaderTex.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAccrualsTopLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAccrualsDataLable.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _frmAbsencetxtBalanceText.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _customTv.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _cancelTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _restartTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _skipTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _payrollActionTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _statusTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _txtHoursTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _payDateTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            payPeriodTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _startPayPeriodTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _endPayPeriodTV.SetTypeface(ZalroTroFonts.CeraMedium(), TypefaceStyle.Normal);
            _dashPayPeriodTV.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
            _emptyResults.SetTypeface(ZalroTroFonts.Cera(), TypefaceStyle.Normal);
        }

        void CancelPayrollAction()
        {
            // Cancel works on the latest completed payroll, which is not the pending period shown
            // in the header.
            PayCalendar lastCompletedPayroll = GetLastCompletedPayroll();
            if (lastCompletedPayroll != null)
            {
                _messageBox = new CustomMessageBox(_mActivity,
                "Cancel Payroll",
                string.Format("Would you like to cancel payroll for the pay period of <b>{0} - {1}</b> with the check date of <b>{2}</b>?", lastCompletedPayroll.PeriodBegin.ToString().Split(' ')[0], lastCompletedPayroll.PeriodEnd.ToString().Split(' ')[0], lastCompletedPayroll.CheckDate.ToString().Split(' ')[0]),
                CustomMessageBox.MessageType.Information,
                true,
                true,
                false,
                "No",
                "Yes",
                false,
                () =>
                {
                    _messageBox.Close();
                },
                () =>
                {
                    _messageBox.Close();
                    // The failure lambda reads the _cancelTask field when it runs, not when it was
                    // created, so it reports whichever task was most recently assigned here.
                    _cancelTask = new CancelPayrollProcessSyncTask(_mActivity, _timeCardService, true, null, () => RefreshPayCalanderList(), () => { CancelPayrollDidFail(_cancelTask.failResponse); });
                    _cancelTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, lastCompletedPayroll.PayrollID);
                });
                _messageBox.Show();
            }
            else
            {
                Helper.Failed(_mActivity, "Cannot cancel any payroll since there are no payrolls run yet.");
            }
        }

        void CancelPayrollDidFail(string failMessage)
        {
            Helper.Failed(_mActivity, String.Format("Something went wrong and the payroll was not cancelled. <br><br>Error message: <b>{0}</b>.", failMessage));
        }

        void CustomPayrollAction()
        {
            // The Custom button always shows this notice and never starts a payroll from mobile.
            _messageBox = new CustomMessageBox(_mActivity,
                "Feature Unavailable",
               "Custom payroll is currently not available on mobile. Please log onto the website to run a custom payroll.",
                CustomMessageBox.MessageType.Error,
                 false,
                 true,
                 false,
                 "Cancel",
                 "OK",
                true, null, () => { _messageBox.Close(); });
            _messageBox.Show();
        }

        PayCalendar GetLastCompletedPayroll()
        {
            // Get the most recent complete payroll
            using (SQLiteConnection conn = new DataContext().GetDataContextConnection())
            {
                List<PayCalendar> completedPayrolls = conn.Table<PayCalendar>().
                                                        Where(x => x.PayrollStatus == 13).ToList();


                // The rows are sorted in memory after loading, newest check date first, so index 0
                // is the latest completed payroll.
                completedPayrolls = completedPayrolls.OrderByDescending(c => c.CheckDate).ToList();
                if (completedPayrolls.Count > 0)
                {
                    return completedPayrolls[0];
                }
                return null;
            }
        }

        void RestartPayrollAction()
        {
            if (_mostRecentPayroll == null)
            {
                return;
            }
            _messageBox = new CustomMessageBox(_mActivity,
                "Restart Payroll",
                string.Format("Would you like to restart payroll for the pay period of <b>{0} - {1}</b> with check date of <b>{2}</b>?", this._mostRecentPayroll.PeriodBegin.ToString().Split(' ')[0], this._mostRecentPayroll.PeriodEnd.ToString().Split(' ')[0], this._mostRecentPayroll.CheckDate.ToString().Split(' ')[0]),
                CustomMessageBox.MessageType.Information,
                true,
                true,
                false,
                "No",
                "Yes",
                false,
                () =>
                {
                    _messageBox.Close();
                },
                () =>
                {
                    _messageBox.Close();
                    // The status is checked only after the user confirms, so the dialog appears
                    // even for a period that has not been started.
                    if (_mostRecentPayroll.PayrollStatus == 1)
                    {
                        new PayrollRestartTask(_mActivity, () => RefreshPayCalanderList()).Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, _mostRecentPayroll.PayrollID);
                    }
                    else
                    {
                        Helper.Failed(_mActivity, "Cannot restart payroll, as it hasn't been started yet.");
                    }
                });
            _messageBox.Show();
        }

        void RunPayrollAction()
        {
            if (_mostRecentPayroll == null)
            {
                return;
            }
            var intent = new Intent();
            intent.SetClass(this._mActivity, typeof(RunPayroll_Step1));
            // "ResumePayroll" carries the raw PayrollStatus value, not a flag.
            intent.PutExtra("Id", _mostRecentPayroll.PayrollID);
            intent.PutExtra("ResumePayroll", _mostRecentPayroll.PayrollStatus);
            // Request code 0. The refresh on return comes from OnResume.
            StartActivityForResult(intent, 0);
        }

        void saccruallistView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var listView = _mView.FindViewById<ListView>(Resource.Id.saccruallistView);
            // The tapped position is looked up in the adapter that LoadView set most recently.
            PayCalendar item = ((PayrollListAdapter)listView.Adapter).GetItemAtPosition(e.Position);
            var intent = new Intent();
            intent.SetClass(this._mActivity, typeof(RunPayroll_Step1));
            intent.PutExtra("Id", item.PayrollID);
            intent.PutExtra("ResumePayroll", item.PayrollStatus);
            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// Every payroll button goes through Helper.Debounce with a 350 ms window, the same as the
        /// toggle and sync buttons.
        /// </summary>
        void SetupPayrollButtonsActions()
        {
            _customImageButton.Click += (a, b) =>
            {
                Helper.Debounce(CustomPayrollAction, 350);
            };
            _cancelImageButton.Click += (a, b) =>
            {
                Helper.Debounce(CancelPayrollAction, 350);
            };
            _restartImageButton.Click += (a, b) =>
            {
                Helper.Debounce(RestartPayrollAction, 350);
            };
            _skipImageButton.Click += (a, b) =>
            {
                Helper.Debounce(SkipPayrollAction, 350);
            };
            _runPayrollLayout.Click += (a, b) =>
            {
                Helper.Debounce(RunPayrollAction, 350);
            };
        }

        void SetupPayrollButtonsLayout()
        {
            _customImageButton = _mView.FindViewById<ImageButton>(Resource.Id.customImageButton);
            _cancelImageButton = _mView.FindViewById<ImageButton>(Resource.Id.cancelImageButton);
            _restartImageButton = _mView.FindViewById<ImageButton>(Resource.Id.restartImageButton);
            _skipImageButton = _mView.FindViewById<ImageButton>(Resource.Id.skipImageButton);
        }

        void SetupValues()
        {
            var payrollList = GetPayrollList();
            if (payrollList.Count > 0)
            {
                // This is the earliest pending check date, not the latest. When the list is empty
                // this field is set to null.
                _mostRecentPayroll = payrollList[0];
                // Status 1 is the only value shown as resumable, and it is the same value
                // RestartPayrollAction requires.
                if (_mostRecentPayroll.PayrollStatus == 1)
                {
                    _payrollActionTV.Text = "Resume Payroll";
                }
                else
                {
                    _payrollActionTV.Text = "Run Payroll";
                }
                // Both period dates must be set here, because reading Value on a null DateTime?
                // throws.
                _startPayPeriodTV.Text = _mostRecentPayroll.PeriodBegin.Value.ToString("ddd, MM/dd/yyyy");
                _endPayPeriodTV.Text = _mostRecentPayroll.PeriodEnd.Value.ToString("ddd, MM/dd/yyyy");
            }
            else
            {
                _mostRecentPayroll = null;
                _startPayPeriodTV.Text = string.Empty;
                _endPayPeriodTV.Text = string.Empty;
            }
        }

        void SkipPayrollAction()
        {
            if (_mostRecentPayroll == null)
            {
                return;
            }
            _messageBox = new CustomMessageBox(_mActivity,
                "Skip Payroll",
                string.Format("Would you like to skip payroll for the pay period of <b>{0} - {1}</b> with check date of <b>{2}</b>?", this._mostRecentPayroll.PeriodBegin.ToString().Split(' ')[0], this._mostRecentPayroll.PeriodEnd.ToString().Split(' ')[0], this._mostRecentPayroll.CheckDate.ToString().Split(' ')[0]),
                CustomMessageBox.MessageType.Information,
                true,
                true,
                false,
                "No",
                "Yes",
                false,
                () =>
                {
                    _messageBox.Close();
                },
                () =>
                {
                    _messageBox.Close();
                    // Skip has no status check and sends the request for any pending period.
                    new PayrollSkipTask(_mActivity, () => RefreshPayCalanderList()).Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType, _mostRecentPayroll.PayrollID);
                });
            _messageBox.Show();
        }

        public void LoadView()
        {
            //Load the payroll list for display
            CustomProgressDialog _progressDialog = null;

            // Without an attached activity no dialog is created, and the check at 373 means
            // nothing is loaded either.
            if (_mActivity != null)
            {
                _progressDialog = new CustomProgressDialog(_mActivity, "Loading Payroll List In Progress");
                _progressDialog.Show();
            }

            // The work item only switches back to the UI thread. The database read, the adapter
            // swap and the view updates all run there, because views may only be touched from that
            // thread.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(delegate {
                Helper.ActionWrapper(_mActivity, () =>
                {
                    if (_mActivity != null)
                    {
                        _mActivity.RunOnUiThread(() =>
                        {
                            Helper.ActionWrapper(_mActivity, () =>
                            {

                                var listView = _mView.FindViewById<ListView>(Resource.Id.saccruallistView);
                                listView.Adapter = new PayrollListAdapter(_mActivity, GetPayrollList());
                                listView.ItemClick -= saccruallistView_ItemClick;
                                listView.ItemClick += (o, e) =>
                                {
                                    Helper.Debounce(() =>
                                       {
                                           saccruallistView_ItemClick(o, e);
                                       }, 350);
                                };

                                // SetupValues runs again so the header follows the reloaded list.
                                // The dialog is dismissed only after that, so it stays up until
                                // the header has been updated.
                                SetupValues();
                                UITools.SafelyDismissDialog(_mActivity, _progressDialog);
                            });
                        });
                    }
                });
            }));
        }

        void RefreshPayCalanderList()
        {
            if (_timeCardService == null)
            {
                _timeCardService = new TimeCardService();
            }
            // The fragment passes itself as the task's response handler, through the
            // IRunPayrollAsyncResponse interface it implements.
            PayCalendarSyncTask _syncTask = new PayCalendarSyncTask(_mActivity, _timeCardService, true, this);
            _syncTask.Execute(GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType);
            // LoadView runs as soon as Execute returns, so it shows whatever rows are in the local
            // database at that moment.
            LoadView();
        }
    }
}
