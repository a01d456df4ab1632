/*
 * Keeps one shared instance that repeatedly asks every Android location provider for a single fix,
 * keeps the best fix, turns it into an address string and pushes it to registered listeners. An
 * IntervalTask built with a 10-second span drives LocationIteration. Each iteration reads
 * _interval under slimLock, publishes its own cancellation source in _token, and awaits
 * RequestSingleUpdate. That method issues one request per provider on the UI thread and finishes
 * when every provider answers or the iteration is cancelled. Each fix then flows through
 * AttemptLocationUpdate, BestLocation.Best, LocToStr and the throttled
 * NotifyListenersOfAddressChange. Listeners, the geocode cache, the flags and the singleton share
 * the static slimLock.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using ZalroTro.Mobile.Android.UI.Tools.Interfaces;
using ZalroTro.Mobile.Shared.Logging;
using ZalroTro.Mobile.Shared.Tools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AndroidLocation = Android.Locations.Location;

namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
    public partial class LocationListenerSingleton : Activity
    {
        /// <summary>
        /// Receivers of address changes, changed only under slimLock; entries that are finishing or
        /// destroyed Activities are pruned by CleanListeners.
        /// </summary>
        private static readonly List<IAddressListener> addressListeners = new List<IAddressListener>();
        private static readonly CatchLogger catchAndIgnore = new CatchLogger(nameof(LocationListenerSingleton))
        { IgnoreEx = true };
        private static readonly CatchLogger catchAndThrow = new CatchLogger(nameof(LocationListenerSingleton))
        { IgnoreEx = false };
        /// <summary>
        /// Geocode results keyed by the JSON of latitude and longitude, each stored with the UTC
        /// time it was added; UpdateGeoCache trims it to geoCacheMax entries, oldest first.
        /// </summary>
        private static readonly Dictionary<string, Tuple<DateTime, global::Android.Locations.Address>> geoCache = new Dictionary<string, Tuple<DateTime, global::Android.Locations.Address>>();
        private static readonly Int32 geoCacheMax = 20;
        /// <summary>
        /// Both intervals are in milliseconds: 300000 (5 minutes) here and 45000 below, and
        /// RequestSingleUpdate adds 30 seconds to either to get its provider timeout.
        /// </summary>
        private static readonly Int32 IntervalForBackground = 5 * 60 * 1000;
        private static readonly Int32 IntervalForForeground = 45 * 1000;
        private static readonly SlimLock slimLock = new SlimLock();
        /// <summary>
        /// Volatile so the unlocked read in GetInstance sees a fully constructed instance.
        /// </summary>
        private static volatile LocationListenerSingleton _single = null;

        /// <summary>
        /// Private so instances come only from GetInstance; resolves the system location manager
        /// and a geocoder from the application context.
        /// </summary>
        private LocationListenerSingleton()
        {
            _locMgr = (LocationManager)Application.Context.GetSystemService(LocationService);
            _geocoder = new Geocoder(Application.Context);
            _repeater = new IntervalTask(() => LocationIteration(), TimeSpan.FromSeconds(10));
        }

        public readonly Geocoder _geocoder;

        private readonly LocationManager _locMgr;
        private readonly IntervalTask _repeater;
        /// <summary>
        /// Every listener notification goes through this, constructed with a 1-second window.
        /// </summary>
        private readonly LeadingThrottle _throttle = new LeadingThrottle(TimeSpan.FromSeconds(1));
        private readonly SlimLock _updatesLock = new SlimLock();
        /// <summary>
        /// Null until the first SetMode call, so that first call applies its interval whichever
        /// mode it asks for.
        /// </summary>
        private Boolean? _inForeground;
        /// <summary>
        /// While true, iterations return without requesting fixes and newly added listeners get no
        /// immediate callback.
        /// </summary>
        private Boolean _dontLocate = false;
        private Boolean LocationsDisabled => _dontLocate;
        private Int32 _interval = IntervalForBackground;
        /// <summary>
        /// Cancellation source of the running iteration, or null; cancelling it stops that
        /// iteration's provider requests and its padding delay.
        /// </summary>
        private CancellationTokenSource _token = null;

        /// <summary>
        /// Best fix so far as chosen by BestLocation.Best; null until a first fix arrives.
        /// </summary>
        public BestLocation.Location LastKnownAddress { get; private set; }

        /// <summary>
        /// Last non-blank result of LocToStr; reset to null when LastKnownAddress is null.
        /// </summary>
        private String LastKnownAddressStr { get; set; }

        /// <summary>
        /// Only contexts that implement IAddressListener are registered, duplicates are ignored,
        /// and the work runs on the thread pool so the caller returns at once.
        /// </summary>
        public static void AddListener(Context ctx)
        {
            if (ctx is IAddressListener listener)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                catchAndIgnore.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(AddListener)}", () =>
                {
                    slimLock.Lock(() =>
                    {
                        if (!addressListeners.Contains(listener))
                        {
                            addressListeners.Add(listener);
                        }
                    },
                    "if (!contains) {add(listner)}");

                    // Each new registration also prunes dead Activities, then hands the listener
                    // the current address unless locations are disabled.
                    _single.CleanListeners();

                    if (!_single._dontLocate)
                    {
                        listener.OnAddressChanged(_single.LastKnownAddressStr, _single.LocationsDisabled, _single.LastKnownAddress);
                    }
                }
                ));
            }
        }

        /// <summary>
        /// Joins the non-blank address lines with ", ", dropping a line that is exactly "USA" and
        /// removing ", USA" from the rest; lines "A", "B, USA", "USA" give "A, B".
        /// </summary>
        public static String Addr2Str(global::Android.Locations.Address address)
        {
            var addrAry = new List<String>();
            // MaxAddressLineIndex is inclusive, hence <=; an address with no lines yields an empty
            // string.
            for (Int32 i = 0; i <= address.MaxAddressLineIndex; i++)
            {
                var ad = address.GetAddressLine(i);
                if (!String.IsNullOrWhiteSpace(ad) && ad != "USA")
                {
                    ad = ad.Replace(", USA", "");
                    addrAry.Add(ad);
                }
            }
            return String.Join(", ", addrAry);
        }

        /// <summary>
        /// The unlocked test skips the lock on the common path; the second test inside the lock
        /// stops two threads each creating an instance.
        /// </summary>
        public static LocationListenerSingleton GetInstance()
        {
            if (_single == null)
            {
                slimLock.Lock(() =>
                {
                    if (_single == null)
                    {
                        _single = new LocationListenerSingleton();
                    }
                }, "Check+Set _single");
            }
            return _single;
        }

        /// <summary>
        /// Looks the coordinates up in a copy of the geocode cache; a hit returns the formatted
        /// address, a miss returns the key itself, e.g. {"Latitude":1.5,"Longitude":2.5}.
        /// </summary>
        public static Task<String> LocToStr(BestLocation.Location location)
            => catchAndThrow.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(LocToStr)}", async () =>
             {
                 var geokey = JsonConvert.SerializeObject(new { location.Latitude, location.Longitude });
                 // The copy is taken under slimLock so the lookup itself runs outside the lock.
                 var cacheCopy = slimLock.Lock(() => geoCache.ToDictionary(key => key.Key, val => val.Value), "geoCache1");

                 if (cacheCopy.ContainsKey(geokey))
                 {
                     var itm = cacheCopy[geokey];
                     return Addr2Str(itm.Item2);
                 }
                 var ins = _single;
                 var geo = ins._geocoder;
                 return geokey;
             });

        /// <summary>
        /// Removes the listener under the lock, then prunes finished or destroyed Activities even
        /// when ctx was not a listener.
        /// </summary>
        public static void RemoveListener(Context ctx) => catchAndIgnore.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(RemoveListener)}", () =>
        {
            if (ctx is IAddressListener listener)
            {
                slimLock.Lock(() => { addressListeners.Remove(listener); }, "removeListener");
            }

            _single.CleanListeners();
        });

        /// <summary>
        /// Treats the value as milliseconds since the Unix epoch in UTC and converts to device
        /// local time; 86400000 is one day after the epoch.
        /// </summary>
        public static DateTime UnixToDateTime(Int64 dt)
        {
            double d = Convert.ToDouble(dt);
            DateTime uTCTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            uTCTime = uTCTime.AddMilliseconds(d);
            return uTCTime.ToLocalTime();
        }

        /// <summary>
        /// Sets the flag and cancels the running iteration together under slimLock, so that
        /// iteration ends early and later ones skip.
        /// </summary>
        public void DisableLocations()
        {
            slimLock.Lock(() =>
            {
                _dontLocate = true;
                CancelIterationToken();

            }, "");
        }

        /// <summary>
        /// Only clears the flag; the next LocationIteration run picks it up.
        /// </summary>
        public void EnableLocations()
        {
            slimLock.Lock(() => _dontLocate = false, "");
        }

        public void OnProviderDisabled(String provider)
        {
        }

        public void OnProviderEnabled(String provider)
        {
        }

        public void OnStatusChanged(String provider, Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// Acts only on a change of mode or the first call; repeated calls with the same mode do
        /// nothing, and other SingletonMode values are ignored.
        /// </summary>
        public void SetMode(SingletonMode mode) => catchAndThrow.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(SetMode)}.{mode.ToString()}", () =>
        {

            if (mode == SingletonMode.Foreground)
            {
                if (!_inForeground.HasValue || !_inForeground.Value)
                {
                    RequestUpdates(IntervalForForeground);
                    _inForeground = true;
                }
            }
            else if (mode == SingletonMode.Background)
            {
                if (!_inForeground.HasValue || _inForeground.Value)
                {
                    RequestUpdates(IntervalForBackground);
                    _inForeground = false;
                }
            }
        });

        /// <summary>
        /// Makes at most two geocoder calls, since ++tries &lt; 3 holds for tries 1 and 2; an
        /// IOException or empty result moves on to the next try, and null is returned after both.
        /// </summary>
        public static Task<String> TryGeocode(BestLocation.Location location, String geokey, Geocoder geo)
            => catchAndIgnore.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(TryGeocode)}", async () =>
            {
                var tries = 0;
                while (true && ++tries < 3)
                {
                    try
                    {
                        var newAddress = (await geo.GetFromLocationAsync(location.Latitude, location.Longitude, 1).ConfigureAwait(false)).LastOrDefault();
                        if (newAddress != null)
                        {
                            return Addr2Str(newAddress);
                        }
                    }
                    catch (Java.IO.IOException)
                    {
                    }
                }
                return null;
            });

        /// <summary>
        /// Stamps the entry with the current UTC time; when the count passes 20, the oldest stamps
        /// are removed until 20 remain, so 21 entries lose exactly one.
        /// </summary>
        private static void UpdateGeoCache(String geokey, global::Android.Locations.Address address) =>
            catchAndThrow.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(UpdateGeoCache)}", () =>
        {
            slimLock.Lock(() =>
            {
                geoCache[geokey] = Tuple.Create(DateTime.UtcNow, address);
                if (geoCache.Count > geoCacheMax)
                {
                    var toRemove = geoCache
                       .OrderBy(y => y.Value.Item1)
                       .Select(y => y.Key)
                       .Take(geoCache.Count - geoCacheMax)
                       .ToList();
                    toRemove.ForEach(y => geoCache.Remove(y));
                }
            }, nameof(UpdateGeoCache));
        });

        /// <summary>
        /// Null fixes are ignored; otherwise the new fix is weighed against the previous best, and
        /// listeners are refreshed whether or not the best changed.
        /// </summary>
        private Task AttemptLocationUpdate(AndroidLocation location) =>
            catchAndIgnore.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(AttemptLocationUpdate)}", async () =>
            {
                if (location != null)
                {
                    LastKnownAddress = BestLocation.Best(BestLocation.Location.FromAndroidLocation(location), LastKnownAddress, out Boolean chgd);
                    if (chgd)
                    {
                        chgd = true;
                    }
                    else
                    {
                        chgd = false;
                    }
                    await GetStrLocationAndNotifyListeners().ConfigureAwait(false);
                }
            });

        /// <summary>
        /// Callers hold slimLock here; an ObjectDisposedException is ignored because
        /// LocationIteration disposes its source with using when it ends.
        /// </summary>
        private void CancelIterationToken()
        {
            try
            {
                _token?.Cancel();
                _token = null;
            }
            catch (ObjectDisposedException)
            { }
        }

        /// <summary>
        /// Removes listeners that are Activities already finishing or destroyed, taking the lock
        /// only when at least one is found.
        /// </summary>
        private void CleanListeners()
        {
            var killCandidates = addressListeners.Where(a => a is Activity act && (act.IsDestroyed || act.IsFinishing));
            if (killCandidates.Any())
            {
                slimLock.Lock(() => addressListeners.RemoveAll(a => a is Activity act && (act.IsDestroyed || act.IsFinishing)), "");
            }
        }

        /// <summary>
        /// A blank result from LocToStr leaves the previous LastKnownAddressStr in place.
        /// </summary>
        private Task GeocodeThenCallAddressChanged()
           => catchAndThrow.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(GeocodeThenCallAddressChanged)}", async () =>
            {
                if (LastKnownAddress != null)
                {
                    var curLoc = await LocToStr(LastKnownAddress).ConfigureAwait(false);
                    if (!String.IsNullOrWhiteSpace(curLoc))
                    {
                        LastKnownAddressStr = curLoc;
                    }
                }
            });

        /// <summary>
        /// With no best fix the string is cleared under the lock, otherwise it is refreshed;
        /// listeners are notified in both cases.
        /// </summary>
        private Task GetStrLocationAndNotifyListeners()
            => catchAndThrow.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(GetStrLocationAndNotifyListeners)}", async () =>
            {
                if (LastKnownAddress == null)
                {
                    slimLock.Lock(() => { LastKnownAddressStr = null; return null as String; }, "clear lastKnwon string");
                }
                else
                {
                    await GeocodeThenCallAddressChanged().ConfigureAwait(false);
                }

                NotifyListenersOfAddressChange();
            });

        /// <summary>
        /// One cycle: claim the interval and publish a cancellation source unless disabled, request
        /// a fix from every provider, then pad the cycle before releasing _token.
        /// </summary>
        private async Task LocationIteration()
        {
            using var currentToken = new CancellationTokenSource();
            // Stays -1 only on the disabled path, which returns before using it.
            var currentInterval = -1;
            var skip = slimLock.Lock(() =>
            {
                if (!_dontLocate)
                {
                    currentInterval = _interval;
                    _token = currentToken;
                }
                else
                {
                    // When disabled, a still-published source from an earlier iteration is
                    // cancelled.
                    CancelIterationToken();
                }
                return _dontLocate;
            }, "");

            if (skip) return;

            var sw = Stopwatch.StartNew();
            await catchAndThrow.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(LocationIteration)}", new { Interval = currentInterval, Token = currentToken?.Token }, () =>
             {
                 return RequestSingleUpdate(currentInterval, currentToken.Token);
             });

            var nextInterval = slimLock.Lock(() => _interval, "");

            // Pads only if the interval did not shrink meanwhile and nothing cancelled; the pad is
            // the interval's remainder capped at 1000 ms, so 45000 with 44500 elapsed waits 500
            // ms, 2000 elapsed waits 1000 ms, and 46000 elapsed waits 0.
            if (nextInterval >= currentInterval && !currentToken.IsCancellationRequested)
            {
                var remaining = TimeSpan.FromMilliseconds(Math.Max(0, Math.Min(1000, currentInterval - sw.ElapsedMilliseconds)));
                await Task.Delay(remaining, currentToken.Token).ConfigureAwait(false);
            }

            // Unpublishes the source before the using block disposes it.
            slimLock.Lock(() => _token = null, "");
        }

        /// <summary>
        /// The listener list is snapshotted under the lock so callbacks run outside it; each gets
        /// the string, the disabled flag and the best fix.
        /// </summary>
        private void NotifyListenersOfAddressChange()
        {
            _throttle.Execute(() =>
            {
                var lists = slimLock.Lock(() => addressListeners.ToList(), "listner.ToList");
                catchAndIgnore.CatchAndLog($"{nameof(LocationListenerSingleton)}.{nameof(GeocodeThenCallAddressChanged)}.1",
                () =>
                {
                    lists.ForEach(x => x.OnAddressChanged(LastKnownAddressStr, LocationsDisabled, LastKnownAddress));
                });
            });
        }

        /// <summary>
        /// Requests one fix per provider and returns a task that completes when every provider task
        /// has ended or the caller's token fires; the timeout is interval plus 30 seconds, 75 s in
        /// foreground and 330 s in background, linked with canceler.
        /// </summary>
        private Task RequestSingleUpdate(Int32 interval, CancellationToken canceler)
        {
            try
            {
                var timerToken = new CancellationTokenSource(TimeSpan.FromMilliseconds(interval).Add(TimeSpan.FromSeconds(30)));
                var comboToken = CancellationTokenSource.CreateLinkedTokenSource(timerToken.Token, canceler);
                var tcsList = new List<TaskCompletionSource<Boolean>>();

                _locMgr.AllProviders.ToList().ForEach(pro =>
                {
                    var tcs = new TaskCompletionSource<Boolean>();
                    tcsList.Add(tcs);

                    // Per-provider callback: if the linked token already fired, the provider's
                    // task is cancelled; otherwise the fix is processed and its outcome copied
                    // onto tcs.
                    void callback(AndroidLocation location) =>
                        catchAndThrow.CatchAndLog(nameof(AttemptLocationUpdate) + ".2", () =>
                        {
                            if (comboToken?.IsCancellationRequested ?? false)
                            {
                                tcs.TrySetCanceled();
                            }
                            else
                            {
                                AttemptLocationUpdate(location).ContinueWith(task =>
                                {
                                    if (task.IsCanceled || (comboToken?.IsCancellationRequested ?? false))
                                    {
                                        tcs.TrySetCanceled();
                                    }
                                    else if (task.IsFaulted)
                                    {
                                        tcs.TrySetException(task.Exception);
                                    }
                                    else if (task.Status == TaskStatus.RanToCompletion)
                                    {
                                        tcs.TrySetResult(true);
                                    }
                                    else
                                    {
                                        tcs.TrySetException(new Exception("internal inconsistency - should not be possible to get here."));
                                    }
                                });
                            }
                        });

                    // Registration runs on the UI thread with the main looper; a registration
                    // failure faults only this provider's task.
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            var listener = new RunOnceListener(callback);
                            _locMgr.RequestSingleUpdate(pro, listener, Looper.MainLooper);
                            // A request that timed out without a fix is taken back, so unanswered
                            // requests do not pile up cycle after cycle.
                            tcs.Task.ContinueWith(_ =>
                            {
                                if (timerToken?.IsCancellationRequested ?? false)
                                    catchAndIgnore.CatchAndLog(nameof(RequestSingleUpdate) + ".remove", () => _locMgr.RemoveUpdates(listener));
                            });
                        }
                        catch (Exception ex)
                        {
                            tcs.TrySetException(ex);
                        }
                    });
                });

                // WhenAll waits for every provider task in any end state, including faulted and
                // cancelled ones.
                var allProviderTasks = Task.WhenAll(tcsList.Select(t => t.Task));
                // After every provider task ends, both sources are disposed 250 ms later and
                // nulled, so the null-conditional checks elsewhere then read as not cancelled.
                allProviderTasks.ContinueWith(a =>
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    await Task.Delay(250).ConfigureAwait(false);
                    timerToken?.Dispose();
                    timerToken = null;
                    comboToken?.Dispose();
                    comboToken = null;
                }));

                var cancelerTask = new TaskCompletionSource<Boolean>();
                // Polls every 500 ms and completes cancelerTask once the caller's token fires,
                // letting the returned task finish without waiting for providers; it stops once
                // providers finish or the linked token fires.
                ThreadPool.QueueUserWorkItem(async _ => await catchAndIgnore.CatchAndLog($"{nameof(LocationListenerSingleton)}.followCanceler", async () =>
                {
                    while (!allProviderTasks.IsCompleted && !cancelerTask.Task.IsCompleted && !(comboToken?.IsCancellationRequested ?? false))
                    {
                        await Task.Delay(500).ConfigureAwait(false);
                        if (canceler.IsCancellationRequested)
                        {
                            cancelerTask.TrySetResult(true);
                        }
                    }

                }
                ).ConfigureAwait(false));

                var allProviderTasksOrCanceler = Task.WhenAny(allProviderTasks, cancelerTask.Task);
                // Polls until the linked token fires or the returned task completes; on a timeout
                // or cancel it cancels every unfinished provider task, which lets WhenAll finish
                // and triggers the RemoveUpdates continuations.
                ThreadPool.QueueUserWorkItem(async _ => await catchAndIgnore.CatchAndLog($"{nameof(LocationListenerSingleton)}.followCombo", async () =>
                {
                    while (!(comboToken?.IsCancellationRequested ?? false) && !allProviderTasksOrCanceler.IsCompleted)
                    {
                        await Task.Delay(500).ConfigureAwait(false);
                    }
                    if (comboToken?.IsCancellationRequested ?? false)
                    {
                        tcsList.ForEach(tcs => tcs.TrySetCanceled());
                    }
                }).ConfigureAwait(false));


                // WhenAny completes successfully once either task ends, so provider faults are not
                // surfaced to the caller.
                return allProviderTasksOrCanceler;
            }
            catch (Exception ex)
            {
                // Setup failures, such as reading AllProviders, come back as a faulted task
                // instead of being thrown.
                return Task.FromException(ex);
            }
        }

        /// <summary>
        /// A shorter interval cancels the running iteration so the new value takes effect at once;
        /// a longer one waits for the next iteration to read it.
        /// </summary>
        private void RequestUpdates(Int32 nextInterval)
        {
            slimLock.Lock(() =>
            {
                if (nextInterval < _interval)
                {
                    CancelIterationToken();
                }
                _interval = nextInterval;
            }, "");
        }
    }
}
