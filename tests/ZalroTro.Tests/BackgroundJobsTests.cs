using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.App;
using Android.Content;
using Android.Runtime;
using Firebase.Iid;
using ZalroTro.Mobile.Android;
using ZalroTro.Mobile.Android.Tools;
using ZalroTro.Mobile.Android.UI.Tools.Locations;
using ZalroTro.Mobile.Android.UI.Tools.PushNotification;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.InternalApiProxy;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Presentation.Mobile;
using WebService.ZalroTroMobileTimeCardService;
using Xunit;
using AppHost = ZalroTro.Tests.HostLoginTests.AppHost;
using Constants = ZalroTro.Mobile.Shared.Constants;

namespace ZalroTro.Tests
{
    /// <summary>
    /// The self-running jobs: job-site tracking, push messages and device registration, the
    /// server-requested database upload, crash logging and the activity stack. Where the app starts a
    /// job itself it runs in the host; where the trigger is outside the app (a location fix, a Firebase token,
    /// a crash) the test plays that part on the program's own classes, with its own database folder.
    /// </summary>
    [Collection("Server")]
    public class BackgroundJobsTests : IDisposable
    {
        readonly string server = Environment.GetEnvironmentVariable("ZALROTRO_SERVER");
        readonly string folder = Path.Combine(Path.GetTempPath(), "zalrotro-jobs-" + Guid.NewGuid().ToString("N"));
        readonly string log;
        readonly string[] user = { GlobalContext.UserName, GlobalContext.Password, GlobalContext.UserType };
        readonly object manager = GlobalContext.Context[Constants.PresentationManger];

        public BackgroundJobsTests(ServerFixture fixture)
        {
            AndroidHost.ResourceClass = typeof(Resource); // as the host sets it: the app's package version and layouts
            // The app's context points the database at the personal folder when first used; the test's folder comes after.
            DroidGlobalContext.AppVersion = DroidGlobalContext.AppVersion ?? "test";
            Directory.CreateDirectory(folder);
            log = Path.Combine(folder, "appcenter.log");
            Environment.SetEnvironmentVariable("APPCENTER_LOG", log);
            DataContext.FolderPath = folder;
            DataContext.InitilizeDatabase();
            GlobalContext.UserName = "emma@demo";
            GlobalContext.Password = "Emma#2026";
            GlobalContext.UserType = Constants.Employee;
            GlobalContext.Context[Constants.PresentationManger] = new PresentationManager { SelectedEmployeeID = 1003 };
        }

        public void Dispose()
        {
            GlobalContext.UserName = user[0];
            GlobalContext.Password = user[1];
            GlobalContext.UserType = user[2];
            GlobalContext.Context[Constants.PresentationManger] = manager;
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>Runs the UI queue until the condition holds (or 30 s pass).</summary>
        static bool Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(30)) return false;
                AndroidHost.WaitIdle(100);
            }
            return true;
        }

        static JobLocationTrackingService TrackingService()
        {
            lock (AndroidHost.Services) return AndroidHost.Services.OfType<JobLocationTrackingService>().FirstOrDefault();
        }

        // S1: a punch-in at a tracked job starts the tracking service; a fix outside the perimeter is
        // reported to the server, after which the record goes and the service stops.
        [Fact]
        public void JobSiteTrackingStartsAtThePunchAndReportsLeavingTheSite()
        {
            ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", Constants.Employee).GetAwaiter().GetResult();
            // The punch in has just recorded her as clocked in, as the punch screen does before this check.
            DataContext.InsertPunchStatusRecord(new PunchStatusRecord { PunchStatusEnum = (int)PunchStatusEnum.ClockedIn, Source = "PostPunch", TimeEntered = DateTime.UtcNow });

            LocationTools.CheckIfNeedsToTrackJobLocationAsync((ContextWrapper)Application.Context, "J100", "40.7129,-74.0061").GetAwaiter().GetResult();

            Assert.Equal("40.7128,-74.0060", DataContext.GetJobLocationTrackingModel().JobCoordinates);
            Assert.True(Until(() => TrackingService() != null), "the tracking service did not start");
            var service = TrackingService();
            var away = new BestLocation.Location { Latitude = 34.05, Longitude = -118.24, Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            Assert.True(Until(() => { service.OnAddressChanged("Los Angeles", false, away); return TrackingService() == null; }), "the service kept tracking");
            Assert.Null(DataContext.GetJobLocationTrackingModel());
        }

        // S1 for a worker who has punched out: when the tracking service starts again (as Android restarts a sticky
        // service) it finds her clocked out, drops the job's record and stops instead of watching her leave the site.
        [Fact]
        public void TrackingServiceStartedForAClockedOutWorkerStops()
        {
            ApiLoginTask.DoApiLogin("emma@demo", "Emma#2026", Constants.Employee).GetAwaiter().GetResult();
            LocationTools.CheckIfNeedsToTrackJobLocationAsync((ContextWrapper)Application.Context, "J100", "40.7129,-74.0061").GetAwaiter().GetResult();
            Assert.NotNull(DataContext.GetJobLocationTrackingModel());
            // Her punch out is recorded as the punch screen records it.
            DataContext.InsertPunchStatusRecord(new PunchStatusRecord { PunchStatusEnum = (int)PunchStatusEnum.ClockedOut, Source = "PostPunch", TimeEntered = DateTime.UtcNow });

            Application.Context.StartService(new Intent(Application.Context, typeof(JobLocationTrackingService)));

            Assert.True(Until(() => DataContext.GetJobLocationTrackingModel() == null && TrackingService() == null), "the service kept tracking a clocked-out worker");
        }

        // S2: a push delivered the way Firebase hands it over shows a banner; one for the signed-in user lands in her notifications, one for another user does not.
        [Fact]
        public void PushMessageGoesToTheNotificationsAndShowsABanner()
        {
            using (var host = new AppHost(server))
            {
                HostLoginTests.SignIn(host, "emma", "Emma#2026", "login_button");
                HostLoginTests.Do(host, "push ID=emma@demo message=Your shift starts at 07:00", "push ID=john@demo message=Swap shifts?");
                Assert.Contains("notification \"Push Notification\": Your shift starts at 07:00", host.Ask("screen"));

                HostLoginTests.Do(host, "tap EmNotificationShadowIB");
                var inbox = host.Ask("screen");
                Assert.Contains("SwipeListView RadListView  1 rows", inbox);
                Assert.Contains("Push Notification | Your shift starts at 07:00", inbox);
            }
        }

        // S3: when Firebase refreshes the token of a user who turned push on, the new token is kept and
        // registered with the server.
        [Fact]
        public void RefreshedTokenIsRegisteredForAUserWhoTurnedPushOn()
        {
            DataContext.AddPushNotificationRecord("emma@demo", "fcm-old", true);

            new MyFcmFirebaseInstanceIdService().OnTokenRefresh();

            using (var conn = new DataContext().GetDataContextConnection())
                Assert.Equal(FirebaseInstanceId.Instance.Token, conn.Table<PushNotificationRecord>().Single().DeviceID);
            Assert.DoesNotContain(Constants.CaughtException, File.Exists(log) ? File.ReadAllText(log) : "");
        }

        // S5: after login the app asks the server whether support wants its database and uploads it
        // for the open request (alice has one in the seed), which closes the request.
        [Fact]
        public void DatabaseRequestedByTheServerIsUploadedAfterLogin()
        {
            Guid? OpenRequest() => new ApiProxy().MultipleDb_GetDbPullRequestAsync().GetAwaiter().GetResult().DbRequestID;
            ApiLoginTask.DoApiLogin("alice@demo", "Admin#2026", Constants.Administrator).GetAwaiter().GetResult();
            Assert.NotNull(OpenRequest());

            using (var host = new AppHost(server))
            {
                HostLoginTests.Login(host, "alice", "Admin#2026", "btnSupervisor");
                Assert.Contains("activity SvMainActivity", host.Ask("screen"));
                // The upload runs in the background of the still-running app.
                var watch = Stopwatch.StartNew();
                while (OpenRequest() != null && watch.Elapsed < TimeSpan.FromSeconds(30)) System.Threading.Thread.Sleep(200);
                Assert.Null(OpenRequest());
            }
        }

        // S6: the application installs the uncaught-exception handler, which saves the crash as a caught exception.
        [Fact]
        public void UncaughtExceptionIsSavedByTheHandlerTheApplicationInstalls()
        {
            var before = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
            try
            {
                new MyApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
                Java.Lang.Thread.DefaultUncaughtExceptionHandler.UncaughtException(Java.Lang.Thread.CurrentThread(),
                    Java.Lang.Throwable.FromException(new InvalidOperationException("screen crashed")));

                Assert.Contains(File.ReadAllLines(log), l => l.Contains("\t" + Constants.CaughtException + "\tJavaExceptionHandler="));
            }
            finally
            {
                Java.Lang.Thread.DefaultUncaughtExceptionHandler = before;
            }
        }

        // S7: the activity stack is tracked, so after logging off, back on Login leaves only the splash, which ends the app.
        [Fact]
        public void BackOnLoginAfterLogOffEndsTheApp()
        {
            using (var host = new AppHost(server))
            {
                HostLoginTests.SignIn(host, "emma", "Emma#2026", "login_button");
                foreach (var command in new[] { "wait", "back", "dialog Log Off", "wait" }) HostLoginTests.Ok(host.Ask(command));
                Assert.Contains("activity Login   (stack: SplashActivity > Login)", host.Ask("screen"));

                HostLoginTests.Ok(host.Ask("back"));
                HostLoginTests.Ok(host.Ask("wait"));
                Assert.Contains("activity: none (the app has ended)", host.Ask("screen"));
            }
        }

        // S8: a directory sync whose deleted-employee query fails keeps the last sync time, so the next sync asks
        // for those deletions again. The server is reached through a relay that fails only that query.
        [Fact]
        public void DirectorySyncWhoseDeletionQueryFailsKeepsTheLastSyncTime()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var relay = new HttpListener();
            relay.Prefixes.Add("http://127.0.0.1:" + port + "/");
            relay.Start();
            new System.Threading.Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext call;
                    try { call = relay.GetContext(); } catch (Exception) { return; }
                    var action = call.Request.Headers["SOAPAction"] ?? "";
                    var body = new MemoryStream();
                    call.Request.InputStream.CopyTo(body);
                    if (action.Contains("GetDeleteEmployeesByDate"))
                        call.Response.StatusCode = 500;
                    else
                        using (var client = new WebClient())
                        {
                            client.Headers["Content-Type"] = call.Request.ContentType;
                            client.Headers["SOAPAction"] = action;
                            var answer = client.UploadData(server + "TimeCardService.asmx", body.ToArray());
                            call.Response.ContentType = client.ResponseHeaders["Content-Type"];
                            call.Response.OutputStream.Write(answer, 0, answer.Length);
                        }
                    call.Response.Close();
                }
            }) { IsBackground = true }.Start();
            try
            {
                var service = new TimeCardService { Url = "http://127.0.0.1:" + port + "/TimeCardService.asmx" };
                var credentials = new Java.Lang.Object[] { new Java.Lang.String(GlobalContext.UserName), new Java.Lang.String(GlobalContext.Password), new Java.Lang.String(GlobalContext.UserType) };
                DataContext.GetSystemModule(SystemModuleType.EmployeeDirecotry); // the first read makes the module's row
                var lastSync = DataContext.GetSystemModule(SystemModuleType.EmployeeDirecotry).LastUpdate;

                Assert.ThrowsAny<Exception>(() => DirectoryListSyncTask.Sync(credentials, service));

                Assert.Equal(lastSync, DataContext.GetSystemModule(SystemModuleType.EmployeeDirecotry).LastUpdate);
            }
            finally
            {
                relay.Close();
            }
        }
    }
}
