/*
 * Runs as a started Android service that watches location updates while a stored job-tracking
 * record shows the worker punched in, and reports the first time a fix lands outside the job
 * perimeter. StartServiceIfNeeded checks the record and punch status on a pool thread before
 * starting the service. OnStartCommand takes a wake lock, goes foreground and registers for
 * location updates. OnStartAsync then either resumes reporting or enables tracking. A fix outside
 * the radius saves the record and unregisters, and InformServer retries every two minutes until
 * the admin and user steps finish. DeleteRecordAndDoNotTrack ends every path: it deletes the
 * record, cancels the retries, clears the static instance slot guarded by _instanceLock, and stops
 * the service.
 */
using Android.App;
using System;
using System.Threading.Tasks;
using Android.Content;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.BackgroundTasks;
using Android.OS;
using Android.Runtime;
using ZalroTro.Mobile.Android.UI.Tools.PushNotification;
using System.Threading;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Shared.Tools;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Enums;
using ZalroTro.Mobile.Shared.SwagProxy;
using ZalroTro.Mobile.Android.BackgroundTasks;

namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
    [Service(Enabled = true)]
    public class JobLocationTrackingService : Service, UI.Tools.Interfaces.IAddressListener
    {
        /// <summary>
        /// Guards _lastInstance, which the constructor and DeleteRecordAndDoNotTrack write from
        /// different threads.
        /// </summary>
        static readonly SlimLock _instanceLock = new SlimLock();
        private static readonly string ZALROTRO_CHANNEL = "ZalrotroNotificationChannel";
        /// <summary>
        /// The registered instance that StopServiceIfNeeded reaches. The constructor requires this
        /// to be null, so a new instance can register only after the previous one cleared it.
        /// </summary>
        private static JobLocationTrackingService _lastInstance = null;

        protected static FenceLogger Catcher { get; } = new FenceLogger("JobLocationTrackingService");
        private Handler _handler;
        private PowerManager.WakeLock _wakeLock;
        /// <summary>
        /// Set true only in OnStartAsync for a record that has not yet left the perimeter.
        /// OnAddressChanged ignores every update while it is false.
        /// </summary>
        private bool _needsToTrackJobLocation;
        private readonly LeadingThrottle _addressChangedThrottle = new LeadingThrottle(450);
        /// <summary>
        /// Cancelled once by DeleteRecordAndDoNotTrack and never replaced. A cancel during the
        /// two-minute wait makes Task.Delay throw, so InformServer leaves by exception instead of
        /// reaching its final delete.
        /// </summary>
        private CancellationTokenSource stopInformingServer = new CancellationTokenSource();

        /// <summary>
        /// Throws if an earlier instance is still registered. Otherwise it registers this instance
        /// under the lock.
        /// </summary>
        public JobLocationTrackingService()
        {
            Catcher.DebugLog("Constructor");

            _instanceLock.Lock(() =>
            {
                if (_lastInstance != null)
                {
                    throw new ArgumentNullException(nameof(_lastInstance), "Should *be* null");
                }

                _lastInstance = this;
            });
        }

        /// <summary>
        /// Returns at once. The record lookup and the punch-status call run on a pool thread, and
        /// the service starts only if a record is returned.
        /// </summary>
        public static void StartServiceIfNeeded(ContextWrapper context)

        {
            Quwi(() => StartServiceIfNeededAsync(context));
        }

        /// <summary>
        /// Does nothing when no instance is registered. Otherwise it deletes the stored record and
        /// stops that instance.
        /// </summary>
        public static void StopServiceIfNeeded()
        {
            Catcher.CatchAndLog(nameof(StopServiceIfNeeded), new { hasInstance = _lastInstance != null }, () =>
            {
                _lastInstance?.DeleteRecordAndDoNotTrack(new { source = nameof(StopServiceIfNeeded) });
            });
        }

        #region Location-change event handling
        public void MockLocationDetected()
        {
        }

        /// <summary>
        /// Called by LocationListenerSingleton after OnStartCommand registers this service.
        /// locationDisabled is only logged. Only tracked, non-null fixes reach the distance check,
        /// which runs off the calling thread.
        /// </summary>
        public void OnAddressChanged(string newAddress, bool locationDisabled, BestLocation.Location loc)
        {
            Catcher.CatchAndLog(nameof(OnAddressChanged), new { newAddress, locationDisabled, loc, _needsToTrackJobLocation }, () =>
            {
                if (!_needsToTrackJobLocation || loc == null)
                {
                    return;
                }

                Quwi(() => OnAddressChangedAsync(newAddress, loc));
            });
        }
        #endregion

        /// <summary>
        /// Returning null means the service cannot be bound, so it can only be started.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            // IBinder interface necessary, but not needed here
            Catcher.DebugLog(nameof(OnBind));
            return null;
        }

        public override void OnCreate()
        {
            Catcher.CatchAndLog(nameof(OnCreate), () =>
            {
                base.OnCreate();
                // The parameterless Handler attaches to the current thread's looper, which is the
                // main thread in OnCreate. HandlerPost relies on this.
                _handler = new Handler();
            });
        }

        public override void OnDestroy()
        {
            Catcher.DebugLog(nameof(OnDestroy));
            // Releases the partial wake lock from OnStartCommand. That lock was acquired without a
            // timeout.
            if (_wakeLock != null && _wakeLock.IsHeld)
            {
                _wakeLock.Release();
            }
            base.OnDestroy();
        }

        [return: GeneratedEnum]
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            // The task from CatchAndLog is not awaited, so Sticky is returned while OnStartAsync
            // is still running.
            Catcher.CatchAndLog(nameof(OnStartCommand), new { intent = IntentHelper.Serializable(intent), flags, startId }, async () =>
            {
                // The lock is taken once per instance, even when OnStartCommand runs again.
                if (_wakeLock == null)
                {
                    var powerManager = (PowerManager)GetSystemService(PowerService);
                    _wakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial, nameof(JobLocationTrackingService));
                    _wakeLock.Acquire();
                }

                StartForegroundViaNotification();

                LocationListenerSingleton.AddListener(this);
                await OnStartAsync().ConfigureAwait(false);
            });

            // Sticky asks Android to recreate the service after killing it. The recreated service
            // calls OnStartCommand again, and the stored record then decides what happens.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// When the task is removed, a one-shot alarm 60000 ms of elapsed realtime later starts
        /// this service again. The ElapsedRealtime type does not wake the device, so the alarm can
        /// fire late.
        /// </summary>
        public override void OnTaskRemoved(Intent rootIntent)
        {
            Catcher.CatchAndLog(nameof(OnTaskRemoved), new { rootIntent = rootIntent == null ? null : IntentHelper.Serializable(rootIntent) }, () =>
            {
                /* Restart service in 60 seconds */
                var restartService = new Intent(ApplicationContext, this.Class);
                restartService.SetPackage(PackageName);
                var restartServicePI = PendingIntent.GetService(
                    ApplicationContext, 1, restartService,
                    PendingIntentFlags.OneShot);

                AlarmManager alarmService = (AlarmManager)ApplicationContext.GetSystemService(AlarmService);
                alarmService.Set(AlarmType.ElapsedRealtime, global::Android.OS.SystemClock.ElapsedRealtime() + 60000, restartServicePI);
                base.OnTaskRemoved(rootIntent);
            });
        }
        /// <summary>
        /// Starts as punched_out, and only a completed status call changes it. Callers therefore
        /// treat a failed lookup as not punched in. The stored password is decrypted just for this
        /// call.
        /// </summary>
        private static async Task<PunchStatusEnum> GetEmployeeClockStatusAsync(JobLocationTrackingModel jobLocationTrackingModel)
        {
            var result = PunchStatusEnum.punched_out;
            await Catcher.CatchAndLog(nameof(GetEmployeeClockStatusAsync), new { jobLocationTrackingModel, result }, async () =>
            {
                string pw = SimpleAES.DecryptString(jobLocationTrackingModel.Password);
                result = await PunchStatusTask.IsCurrentlyPunchedIn(jobLocationTrackingModel.UserName, pw,
                    jobLocationTrackingModel.UserType, jobLocationTrackingModel.EmployeeID, false).ConfigureAwait(false);
            }).ConfigureAwait(false);

            return result;
        }

        /// <summary>
        /// Perimeter is compared against a distance in miles in OnAddressChangedAsync. For example,
        /// a Perimeter of 0.25 with a fix 0.3 miles away counts as outside.
        /// </summary>
        private static (BestLocation.Location jobLocation, float radius) GetJobLocationFromModel(JobLocationTrackingModel model)
        {
            if (model == null)
            {
                return (null, 0);
            }

            var loc = LocationTools.GetLocationFromCoordinates(model.JobCoordinates);
            return (loc, (float)model.Perimeter);
        }
        private static Task<JobLocationTrackingModel> GetTrackingModelIfInStatus()
            => Catcher.CatchAndLog(nameof(GetTrackingModelIfInStatus), async () =>
            {
                var jobLocationTrackingModel = DataContext.GetJobLocationTrackingModel();

                bool shouldTrack = jobLocationTrackingModel != null;
                // Example: if the server still reports punched_in 26 hours after tracking started,
                // the record is not tracked. Any status other than punched_in (punched out, or the
                // default after a failed status call) also stops tracking.
                if (shouldTrack)
                {
                    var status = await GetEmployeeClockStatusAsync(jobLocationTrackingModel).ConfigureAwait(false);
                    
                    // Even if STILL punched in, don't do it if they punched in a day ago, because keep alive punch status is valid for up to 23 hours, 
                    // which meant this alarm was going off one day longer than the employee's shift :)
                    shouldTrack = status == PunchStatusEnum.punched_in && jobLocationTrackingModel.TimeOfTrackingStart.AddDays(1) > DateTimeOffset.Now;
                }

                // A null result makes StartServiceIfNeededAsync skip the start, and makes
                // OnStartAsync delete the record.
                return shouldTrack ? jobLocationTrackingModel : null;
            });

        /// <summary>
        /// Fire-and-forget: the task from func is not awaited, so callers return immediately and
        /// failures show up only in the log.
        /// </summary>
        private static void Quwi(Func<Task> func)
            => System.Threading.ThreadPool.QueueUserWorkItem((_) => Catcher.CatchAndLog(nameof(Quwi), func));

        private static Task StartServiceIfNeededAsync(ContextWrapper context)
            => Catcher.CatchAndLog(nameof(StartServiceIfNeededAsync), async () =>
            {
                var model = await GetTrackingModelIfInStatus().ConfigureAwait(false);
                if (model != null)
                {
                    context.StartService(new Intent(context, typeof(JobLocationTrackingService)));
                }
            });

        /// <summary>
        /// The record is deleted first, so a sticky or alarm restart finds no record and stops in
        /// OnStartAsync. The cancel is wrapped so an exception from it cannot skip the listener
        /// removal, the slot release or StopSelf.
        /// </summary>
        private void DeleteRecordAndDoNotTrack(object extra)
        => Catcher.CatchAndLog(nameof(DeleteRecordAndDoNotTrack), new { extra }, () =>
        {
            DataContext.DeleteJobLocationTrackingModel(new { service = nameof(JobLocationTrackingService), method = nameof(DeleteRecordAndDoNotTrack), extra });
            _needsToTrackJobLocation = false;
            LocationListenerSingleton.RemoveListener(this);

            if (!stopInformingServer.IsCancellationRequested)
            {
                try
                {
                    stopInformingServer.Cancel();
                }
                catch
                { }
            }

            _instanceLock.Lock(() =>
            {
                // Clears the slot only if it still points here, so an older instance cannot
                // unregister a newer one.
                if (_lastInstance == this)
                {
                    _lastInstance = null;
                }
            });
            StopSelf();
        });

        /// <summary>
        /// Moves a two-step state kept in the record. First it logs in and reports the location
        /// change; a non-null action marks the admin as notified and stores the action value. Next
        /// it marks the user as notified. Returns true only after both steps are done. Otherwise it
        /// saves progress and returns false, so InformServer tries again.
        /// </summary>
        private Task<bool> DoJobLocationActionAsync(JobLocationTrackingModel jobLocationTrackingModel)
            => Catcher.CatchAndLog(nameof(DoJobLocationActionAsync), new { jobLocationTrackingModel }, async () =>
            {
                if (!jobLocationTrackingModel.NotifiedAdmin)
                {
                    string pw = SimpleAES.DecryptString(jobLocationTrackingModel.Password);
                    await ApiLoginTask.DoApiLogin(jobLocationTrackingModel.UserName, pw, jobLocationTrackingModel.UserType).ConfigureAwait(false);
                    // Uses the geocoded address when it has text, and falls back to the coordinate
                    // text saved in LeftPerimeterFirstTimeAsync.
                    string locationString = string.IsNullOrWhiteSpace(jobLocationTrackingModel.GeocodedAddress) ?
                        jobLocationTrackingModel.CoordinatesOfLocationChange : jobLocationTrackingModel.GeocodedAddress;
                    var action = await JobLocationTrackingTasks.OnLocationChange(jobLocationTrackingModel.TimeOfLocationChange,
                        locationString).ConfigureAwait(false);
                    Catcher.DebugLog(nameof(DoJobLocationActionAsync), new { message = "had not (but now have) notifiedAdmin, and now received action", action });
                    // A null action leaves NotifiedAdmin false. The record is then saved unchanged
                    // and this step repeats on the next attempt.
                    if (action != null)
                    {
                        jobLocationTrackingModel.NotifiedAdmin = true;
                        jobLocationTrackingModel.LocationChangeActionEnum = (int)action.Action;
                    }
                }

                if (jobLocationTrackingModel.NotifiedAdmin && !jobLocationTrackingModel.NotifiedUser)
                {
                    // The banner is shown only for a stored action value of 1. NotifiedUser is set
                    // either way, so other values finish without a banner.
                    if (jobLocationTrackingModel.LocationChangeActionEnum == 1)
                    {
                        // Notifying in UI thread for sure
                        HandlerPost(() =>
                        {
                            NotificationHelper.ShowBanner("Out of Job Site", "Oops. Seems like you left the job site without clocking out. This is detected based on your estimated location. If you are still on-site you can ignore this message.");
                        });
                    }
                    jobLocationTrackingModel.NotifiedUser = true;
                }

                if (jobLocationTrackingModel.NotifiedAdmin && jobLocationTrackingModel.NotifiedUser)
                {
                    // Done, so clear out DB, and stop tracking
                    DeleteRecordAndDoNotTrack(new { source = nameof(DoJobLocationActionAsync), jobLocationTrackingModel });
                    return true;
                }

                // Saves any partial progress, so a restart does not repeat the steps that already
                // completed.
                DataContext.InsertJobLocationTrackingModel(jobLocationTrackingModel);
                return false;
            });

        /// <summary>
        /// Runs action on the thread of the Handler created in OnCreate. The banner is shown from
        /// there.
        /// </summary>
        private void HandlerPost(Action action)
                    => _handler.Post(
            new Java.Lang.Runnable(() => Catcher.CatchAndLog(nameof(HandlerPost), action)));


        /// <summary>
        /// Example: attempt 1 gets no valid answer and waits two minutes, then attempt 2 finishes
        /// and breaks. After the loop, the record is deleted and the service stops.
        /// </summary>
        private async Task InformServer()
        {
            int cnt = 0;
            while (!stopInformingServer.IsCancellationRequested)
            {
                var done = await Catcher.CatchAndLog(nameof(InformServer), new { attempt = ++cnt }, TryToInformServer).ConfigureAwait(false);
                if (!done)
                {
                    // Did not inform the server (or at least did not receive a valid respone); try again in 2 minutes
                    await Task.Delay(TimeSpan.FromMinutes(2), stopInformingServer.Token).ConfigureAwait(false);
                }
                else
                {
                    // Successfully informed the server of the change to the tracking model; stop *this* service from informing,
                    // since if we left earlier and returned back within the window (say 10 minutes allowed away), we don't want to stomp all over that.
                    break;
                }
            }
            DeleteRecordAndDoNotTrack(new { source = nameof(InformServer) });
        }

        /// <summary>
        /// The record is saved with LeftPerimeter set before any server call. If the service
        /// restarts, OnStartAsync then goes straight to InformServer instead of watching again. The
        /// listener is removed so later fixes cannot start a second report.
        /// </summary>
        private Task LeftPerimeterFirstTimeAsync(JobLocationTrackingModel jobLocationTrackingModel, string newAddress, BestLocation.Location loc)
            => Catcher.CatchAndLog(nameof(LeftPerimeterFirstTimeAsync), () => new { jobLocationTrackingModel, newAddress, loc }, async () =>
            {
                jobLocationTrackingModel.LeftPerimeter = true;
                jobLocationTrackingModel.TimeOfLocationChange = LocationListenerSingleton.UnixToDateTime(loc.Time);
                jobLocationTrackingModel.CoordinatesOfLocationChange = $"{{\"Latitude\":{loc.Latitude}, \"Longitude\": {loc.Longitude} }}";
                jobLocationTrackingModel.GeocodedAddress = newAddress;
                DataContext.InsertJobLocationTrackingModel(jobLocationTrackingModel);

                LocationListenerSingleton.RemoveListener(this);
                await InformServer().ConfigureAwait(false);
            });

        /// <summary>
        /// A missing record or missing coordinates deletes the record and stops the service. After
        /// LeftPerimeter is set, updates do nothing. A null distance, a fix inside the radius, or a
        /// worker no longer punched in leaves tracking unchanged.
        /// </summary>
        private Task OnAddressChangedAsync(string newAddress, BestLocation.Location loc)
            => _addressChangedThrottle.Execute(() =>
            Catcher.CatchAndLog(nameof(OnAddressChangedAsync), new { newAddress, loc }, async () =>
            {
                var jobLocationTrackingModel = DataContext.GetJobLocationTrackingModel();
                (BestLocation.Location jobLocation, float radius) = GetJobLocationFromModel(jobLocationTrackingModel);
                if (jobLocation == null)
                {
                    DeleteRecordAndDoNotTrack(new { source = nameof(OnAddressChanged), newAddress, loc, jobLocation, jobLocationTrackingModel });
                    return;
                }

                if (!jobLocationTrackingModel.LeftPerimeter)
                {
                    var milesAwayFromLoc = LocationTools.GetDistanceInMiles(loc, jobLocation);
                    if (milesAwayFromLoc != null && milesAwayFromLoc > radius)
                    {
                        var status = await GetEmployeeClockStatusAsync(jobLocationTrackingModel).ConfigureAwait(false);
                        // Only a worker still punched in is reported for leaving.
                        if (status == PunchStatusEnum.punched_in)
                        {
                            await LeftPerimeterFirstTimeAsync(jobLocationTrackingModel, newAddress, loc).ConfigureAwait(false);
                        }
                    }
                }
            }));

        /// <summary>
        /// Has three outcomes. With no qualifying record, the service stops. If the worker already
        /// left, reporting resumes. Otherwise tracking is enabled for OnAddressChanged.
        /// </summary>
        private Task OnStartAsync()
            => Catcher.CatchAndLog(nameof(OnStartAsync), async () =>
            {
                var jobLocationTrackingModel = await GetTrackingModelIfInStatus().ConfigureAwait(false);

                if (jobLocationTrackingModel == null)
                {
                    DeleteRecordAndDoNotTrack(new { source = nameof(OnStartAsync), jobLocationTrackingModel });
                    return;
                }

                if (jobLocationTrackingModel.LeftPerimeter)
                {
                    await InformServer().ConfigureAwait(false);
                }
                else
                {
                    _needsToTrackJobLocation = true;
                    SingletonSelector.MaybeSetSingletonMode(global::Android.App.Application.Context, SingletonMode.Background);
                }
            });

        /// <summary>
        /// On API 26 and later, a foreground service needs a channel. Creating a channel with an
        /// existing id updates it instead of adding a new one. Any exception is written to the
        /// console, and the service keeps running without going foreground.
        /// </summary>
        private void StartForegroundViaNotification()
        {
            try
            {
                Notification notification;
                if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    string str_NAME = "Job Fencing";
                    NotificationImportance user_Importance = NotificationImportance.None;

                    NotificationManager notificationManager = global::Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;
                    NotificationChannel mChannel = new NotificationChannel(ZALROTRO_CHANNEL, str_NAME, user_Importance);
                    mChannel.EnableVibration(true);
                    // Configure the notification channel.
                    mChannel.LockscreenVisibility = NotificationVisibility.Secret;
                    notificationManager.CreateNotificationChannel(mChannel);

                    notification = new Notification.Builder(global::Android.App.Application.Context, ZALROTRO_CHANNEL)
                        .SetContentTitle("Zalrotro")
                        .SetSmallIcon(2131231217)
                        .SetContentText("Location fencing")
                        .SetChannelId(ZALROTRO_CHANNEL)
                        .Build();
                }
                else
                {
                    // https://stackoverflow.com/questions/43324198/how-to-start-android-service-in-android-oreo
                    // as mentioned, setting up notification chanel not necessary on all systems aparently
                    notification = new Notification.Builder(ApplicationContext).SetContentTitle("Zalrotro")
                    .SetContentText("Location fencing").Build();
                }
                StartForeground(1, notification);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error " + e);
            }
        }

        /// <summary>
        /// Returns true when no record remains, since nothing is left to report. A record that has
        /// not left the perimeter leaves finished false, so the result is false and InformServer
        /// waits and tries again.
        /// </summary>
        private async Task<bool> TryToInformServer()
        {
            JobLocationTrackingModel model = DataContext.GetJobLocationTrackingModel();
            if (model != null)
            {
                bool finished = false;
                if (model.LeftPerimeter)
                {
                    finished = await DoJobLocationActionAsync(model).ConfigureAwait(false);
                }

                if (!finished)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
