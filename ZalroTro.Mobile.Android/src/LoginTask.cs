/*
 * Runs the sign-in as an Android AsyncTask. OnPreExecute shows a progress dialog, and
 * DoInBackground checks the credentials, loads the presentation manager, and may block on a
 * multi-factor dialog. It then loads the employee list and the local database by role, starts the
 * API login and data tasks on pool threads, and saves the credentials. OnProgressUpdate turns
 * stage numbers into dialog titles. OnPostExecute waits on intEEtask and then opens the supervisor
 * or employee main activity, or shows an error. Results are shared through GlobalContext and the
 * saved settings.
 */
using Android.App;
using Android.OS;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Presentation.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Android
{
    public class LoginTask : AsyncTask
    {
        /// <summary>
        /// Static and set outside this class; every use goes through ?. so a null notifier is
        /// skipped.
        /// </summary>
        public static IPendingRequestNotifier PendingRequestNotifier;
        public CustomProgressDialog _progressDialog = null;
        /// <summary>
        /// Set by the caller before the task runs, and only counts when the saved trusted-device
        /// setting also names the current user.
        /// </summary>
        public bool IsDeviceTrustedFor2Factor { get; set; }
        private CustomMessageBox messageBox;
        private readonly Activity _context;
        private readonly WebService.MyClockService _loginService;
        private readonly ZalroTro.Mobile.Android.UI.Tools.DroidThreadHelper _threads;
        private bool _isSupervisor = false;
        private bool _passed2factor = false;
        /// <summary>
        /// Blocks the background thread until the multi-factor dialog reports success.
        /// </summary>
        private readonly ManualResetEventSlim _passed2factorEvent = new ManualResetEventSlim(false);
        bool fingerprintSignInSuccess = false;
        /* used to call this to restore Fingerprint visibility if login failed */
        private Action fpVisibility;

        /// <summary>
        /// Completed first by either the 30-second timer (false) or the background API login
        /// (true), and TrySetResult ignores the second completion. OnPostExecute waits on this
        /// before opening the main activity.
        /// </summary>
        readonly TaskCompletionSource<bool> intEEtask = new TaskCompletionSource<bool>();

        public LoginTask(Activity context, WebService.MyClockService loginService, Action fpVisibility = null)
        {
            _context = context;
            _loginService = loginService;
            _threads = new UI.Tools.DroidThreadHelper(context);
            this.fpVisibility = fpVisibility;
        }

        /// <summary>
        /// The arguments arrive in a fixed order: user name, company, password, user type, remember
        /// flag, and fingerprint success as a string that Convert.ToBoolean parses. User name and
        /// company are trimmed, and the password is used as entered.
        /// </summary>
        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            var success = false;
            var userName = @params[0].ToString().Trim();
            var company = @params[1].ToString().Trim();
            var password = @params[2].ToString();
            var userType = @params[3].ToString();
            var remember = @params[4].ToString();
            fingerprintSignInSuccess = Convert.ToBoolean(@params[5].ToString());
            try
            {
                // A supervisor login returns a numeric role, which GetAdminSupervisor maps to
                // "Administrator" or "Supervisor". The later branches test that mapped name.
                if (userType == "Supervisor")
                {
                    // The service login id is user@company, for example "ann" and "acme" become
                    // "ann@acme".
                    var svLoginResult = _loginService.LoginAdminSupervisor($"{userName}@{company}", password);
                    success = svLoginResult.Success;
                    userType = GetAdminSupervisor(svLoginResult.UserType);
                }
                else
                {
                    success = _loginService.Login($"{userName}@{company}", password, userType);
                }

                if (success)
                {
                    // Will not allow to proceed until user passes this 2factor stage
                    PublishProgress(1);
                    // Also sets GlobalContext.UserName to user@company, which the trusted-device
                    // check below compares against.
                    InitilizePresentationManager($"{userName}@{company}", password, userType);

                    // Multi-factor is skipped after a fingerprint sign-in or when the presentation
                    // manager does not require it. Otherwise it is shown unless the device is
                    // trusted and the saved trusted-device setting equals the current user@company
                    // name. For example, a trusted flag with a setting saved for another user
                    // still shows the dialog.
                    if (!fingerprintSignInSuccess && GlobalContext.PresentationManager.Require2Factor && (!IsDeviceTrustedFor2Factor || Helper.RetrieveSettings(_context, Constants.MultiFactorTrustDevice) != GlobalContext.UserName))
                    {
                        // The dialog is created on the UI thread, while Wait blocks only this
                        // background thread until the success callback sets the event.
                        _threads.RunOnUi(() => { new MulitFactor(_context, MulitFactor.MultiFactorType.Login, () => { _passed2factor = true; _passed2factorEvent.Set(); }, _loginService).Show(); });
                        _passed2factorEvent.Wait();
                    }

                    // Only supervisors and administrators load the active employee list, which is
                    // why stage 2 is published only here. The server time then seeds the local
                    // database.
                    if (userType == "Supervisor" || userType == "Administrator")
                    {
                        _isSupervisor = true;
                        PublishProgress(2);
                        InitilizeEmployeeList($"{userName}@{company}", password, userType);
                        PublishProgress(3);
                        var date = _loginService.GetServerDateTime();
                        PublishProgress(4);

                        InitlizeDatabase(GlobalContext.PresentationManager, date, $"{userName}@{company}", userType);
                    }

                    // An employee skips the employee list, and any other user type skips both
                    // database branches.
                    if (userType == "Employee")
                    {
                        PublishProgress(3);
                        var date = _loginService.GetServerDateTime();
                        PublishProgress(4);

                        InitlizeDatabase(GlobalContext.PresentationManager, date, $"{userName}@{company}", userType);
                    }

                    // Bounds the wait in OnPostExecute: if the API login has not finished after 30
                    // seconds, intEEtask completes with false and the main activity still opens.
                    ThreadPool.QueueUserWorkItem(async _ =>
                    {
                        await Task.Delay(TimeSpan.FromSeconds(30)).ConfigureAwait(false);
                        intEEtask.TrySetResult(false);
                    });
                    // The API login and the server database task run for every role, and
                    // supervisors also wait for the internal employee task before intEEtask is
                    // marked done.
                    ThreadPool.QueueUserWorkItem(async _ =>
                    {
                        await ApiLoginTask.DoApiLogin($"{userName}@{company}", password, userType).ConfigureAwait(false);
                        //get server daabase

                        ServerDbRequestTask.StartTask();

                        if (userType == "Supervisor" || userType == "Administrator")
                        {
                            await InternalEmployeeTask.StartTask().ConfigureAwait(false);
                            intEEtask.TrySetResult(true);
                        }
                        else
                        {
                            intEEtask.TrySetResult(true);
                        }
                    });

                    // if fingerprint sign in, user's account information is saved when first login through username and password
                    if (!fingerprintSignInSuccess)
                    {
                        Helper.SaveSetting(_context, Constants.UserName, userName);
                        Helper.SaveSetting(_context, Constants.Company, company);
                        Helper.SaveSetting(_context, Constants.Password, password);
                        Helper.SaveSetting(_context, Constants.UserType, userType);
                        Helper.SaveSetting(_context, Constants.Remember, remember);
                        Helper.SaveSetting(_context, Constants.LoggedBefore, "true");
                    }
                    Helper.LogSettings();
                    PublishProgress(5);
                    // The three request syncs are started and not awaited, so the main screen
                    // opens without waiting for them.
                    if (userType == "Supervisor" || userType == "Administrator")
                    {
                        GetRequestsInBackground();
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                // Only a DNS failure returns a marker string, which OnPostExecute reports as no
                // connection. Every other exception is logged with the non-secret inputs and the
                // task returns false.
                if (ex is WebException webExp)
                {
                    if (webExp.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        return "NameResolutionFailure";
                    }
                }

                DataContext.SaveException(
                "LoginTask.DoInBackground",
                ex,
                new
                {
                    userName
                    ,
                    company
                    ,
                    userType
                    ,
                    remember
                    ,
                    fingerprintSignInSuccess
                }
                );
            }
            // The bool is wrapped as a Java Boolean, whose text form is lowercase "true" or
            // "false", which is what OnPostExecute compares against.
            return success;
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
        
            if (result.ToString() == "true")
            {
                // The wait for intEEtask happens on a pool thread so the UI thread is not blocked
                // while the background login finishes.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    await intEEtask.Task.ConfigureAwait(false);
                    if (_isSupervisor)
                    {
                        // Request codes 600 and 601 let the calling activity tell a supervisor
                        // session from an employee session when it returns.
                        _context.StartActivityForResult(typeof(SvMainActivity), 600);
                    }
                    else
                    {
                        Console.WriteLine("LoginTask start EmMainActivity.");
                        _context.StartActivityForResult(typeof(EmMainActivity), 601);
                    }
                });
            }
            else
            {
                // A connection problem is checked first, so an offline fingerprint sign-in gets
                // the connection message and keeps its saved fingerprint user.
                if (!AppStatusTools.IsOnline() || result.ToString() == "NameResolutionFailure")
                {
                    Helper.ShowErrorMessage(_context, Constants.NoInternetConnectionTitle, Constants.NoInternetConnectionMessage, null);
                }
                else if (fingerprintSignInSuccess)
                {
                    // A failed fingerprint sign-in means the saved credentials no longer work. The
                    // stored fingerprint user is cleared, and the OK button restores the
                    // fingerprint control through fpVisibility.
                    messageBox = new CustomMessageBox(_context, "Login Error", "Please login with your updated credentials to link your fingerprint.", CustomMessageBox.MessageType.Error,
                    false, true, false, null, "OK", false, null, () =>
                    {
                        messageBox.Close();
                        fpVisibility?.Invoke();
                    });
                    // clear fingerprint database
                    Helper.SaveFingerprintUser(_context, new Models.FingerprintUser("", "", "", "", false));
                    messageBox.Show();
                }
                else
                {
                    // "Try Again" only closes the box so the user can retry, while "Exit" finishes
                    // the calling activity.
                    messageBox = new CustomMessageBox(_context, "Login Error", "Credentials are not valid!", CustomMessageBox.MessageType.Error, true, true, false, "Try Again", "Exit", false,
                    () =>
                    {
                        messageBox.Close();
                    },
                    () =>
                    {
                        _context.Finish();
                    });
                    messageBox.Show();
                }

                // Only the failure path dismisses the progress dialog here.
                UI.Tools.UITools.SafelyDismissDialog(_context, _progressDialog);
            }
            //dismiss switch user dialog
            LeftMenuListAdapter.switchUserDialog?.Dismiss();
        }

        protected override void OnPreExecute()
        {
            base.OnPreExecute();

            _progressDialog = new CustomProgressDialog(_context, "Login in Progress");
            _progressDialog.Show();
        }

        /// <summary>
        /// Stage numbers map to titles: 1 presentation, 2 employee data (supervisors only), 3 time
        /// data, 4 local database, 5 main UI. Each test is independent, so their order here does
        /// not matter.
        /// </summary>
        protected override void OnProgressUpdate(params Java.Lang.Object[] values)
        {
            if (values[0].ToString() == "1")
            {
                _progressDialog.SetTitle("Initializing Presentation");
            }
            if (values[0].ToString() == "2")
            {
                _progressDialog.SetTitle("Syncing Employee Data");
            }
            if (values[0].ToString() == "3")
            {
                _progressDialog.SetTitle("Syncing Time Data");
            }
            if (values[0].ToString() == "5")
            {
                _progressDialog.SetTitle("Preparing Main UI");
            }
            if (values[0].ToString() == "4")
            {
                _progressDialog.SetTitle("Syncing Local Database");
            }
            base.OnProgressUpdate(values);
        }

        /// <summary>
        /// 0 maps to "Administrator". Any other value, including 1, maps to "Supervisor".
        /// </summary>
        string GetAdminSupervisor(int userType)
        {
            if (userType == 0) return "Administrator";
            if (userType == 1) return "Supervisor";
            return "Supervisor";
        }
        void GetRequestsInBackground()
        {
            // The general, absence and expense request syncs run at the same time. Each success
            // callback refreshes the supervisor requests menu item, and the failure callbacks do
            // nothing.
            var backgroud = _threads.RunOnBg(async () =>
            {
                await GeneralRequestsTasks.Sync(
                    () =>
                    {
                        PendingRequestNotifier?.UpdateSupervisorRequestsMenuItem();
                    },
                    () =>
                    {

                    }
                ).ConfigureAwait(false);
            });

            var backgroud2 = _threads.RunOnBg(async () =>
            {
                await AbsenceRequestsTasks.Sync(
                    () =>
                    {
                        PendingRequestNotifier?.UpdateSupervisorRequestsMenuItem();
                    },
                    () =>
                    {

                    }
                ).ConfigureAwait(false);
            });

            var backgroud3 = _threads.RunOnBg(async () =>
            {
                await ExpenseRequestsTasks.Sync(
                    () =>
                    {
                        PendingRequestNotifier?.UpdateSupervisorRequestsMenuItem();
                    },
                    () =>
                    {

                    }
                ).ConfigureAwait(false);
            });
        }

        void InitilizeEmployeeList(string userName, string password, string type)
        {
            // Stores the active employees in GlobalContext.Context for other screens to read.
            GlobalContext.Context[Constants.EmployeeList] = EmployeeCollection.GetInstance(_loginService.GetActiveEmployees(userName, password, type));
        }
        void InitilizePayrollList(string userName, string password, string type)
        {
            var timecardservice = new WebService.ZalroTroMobileTimeCardService.TimeCardService();
            GlobalContext.Context[Constants.PayrollList] = timecardservice.GetPayrollLookup(userName, password, type);
        }
        /// <summary>
        /// Replaces each empty or null cost center lookup with an empty list and clears its label,
        /// and replaces null job and task lookups with empty lists, so later readers never get
        /// null. It then publishes the manager and the credentials through GlobalContext.
        /// </summary>
        void InitilizePresentationManager(string userName, string password, string type)
        {
            var presentationManager = PresentationManager.GetInstance(_loginService.GetMobilePresentationManager(userName, password, type));

            if (presentationManager.CostCenter1Lookup == null || !presentationManager.CostCenter1Lookup.Any())
            {
                presentationManager.CostCenterLable1 = "";
                presentationManager.CostCenter1Lookup = new List<LookupEntity>();
            }

            if (presentationManager.CostCenter2Lookup == null || !presentationManager.CostCenter2Lookup.Any())
            {
                presentationManager.CostCenterLable2 = "";
                presentationManager.CostCenter2Lookup = new List<LookupEntity>();
            }

            if (presentationManager.CostCenter3Lookup == null || !presentationManager.CostCenter3Lookup.Any())
            {
                presentationManager.CostCenterLable3 = "";
                presentationManager.CostCenter3Lookup = new List<LookupEntity>();
            }

            if (presentationManager.CostCenter4Lookup == null || !presentationManager.CostCenter4Lookup.Any())
            {
                presentationManager.CostCenterLable4 = "";
                presentationManager.CostCenter4Lookup = new List<LookupEntity>();
            }

            if (presentationManager.CostCenter5Lookup == null || !presentationManager.CostCenter5Lookup.Any())
            {
                presentationManager.CostCenterLable5 = "";
                presentationManager.CostCenter5Lookup = new List<LookupEntity>();
            }

            presentationManager.JobLookup = presentationManager.JobLookup ?? new List<LookupEntity>();
            presentationManager.TaskLookup = presentationManager.TaskLookup ?? new List<LookupEntity>();

            DataContext.AddDebugRecord(nameof(LoginTask), nameof(InitilizePresentationManager),
                new { userName, type, presentationManager });

            GlobalContext.Context[Constants.PresentationManger] = presentationManager;
            GlobalContext.UserName = userName;
            GlobalContext.Password = password;
            GlobalContext.UserType = type;
        }

        /// <summary>
        /// The database is created before the lookups and system records are written into it. The
        /// payroll call reads GlobalContext.Password, so it depends on InitilizePresentationManager
        /// having run first.
        /// </summary>
        void InitlizeDatabase(PresentationManager maneger, DateTime serverTime, string userName, string userType)
        {
            DataContext.InitilizeDatabase();
            DataContext.UpdateLookups(maneger);
            DataContext.UpdateSystemRecords(serverTime, userName, userType);
            InitilizePayrollList(userName, GlobalContext.Password, userType);
        }
    }
}
