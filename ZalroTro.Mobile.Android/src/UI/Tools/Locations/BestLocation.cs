/*
 * Picks the better of two location fixes. Each fix is first dropped if it is more than a minute
 * old or reports an accuracy above 80, and only the surviving fixes are compared by time, accuracy
 * and provider. Each drop stamps one of two static timestamps with the current time. FoundStale
 * and FoundInaccurate each report a stamp once, if it is under five minutes old. Location copies
 * the fields of an Android location, so the comparisons work on plain values.
 */
using System;

namespace ZalroTro.Mobile.Android.UI.Tools.Locations
{
    public class BestLocation
    {
        public class Location
        {
            public double Accuracy { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
            public string Provider { get; set; }
            public long Time { get; set; }
            public bool IsFromMockProvider { get; set; }
            /// <summary>
            /// Time is read as milliseconds since the Unix epoch, and the result has a zero UTC
            /// offset.
            /// </summary>
            public DateTimeOffset TimeDTO => DateTimeOffset.FromUnixTimeMilliseconds(Time);

            /// <summary>
            /// The argument must not be null. Accuracy is a float on the Android object and is
            /// widened to double here.
            /// </summary>
            public static Location FromAndroidLocation(global::Android.Locations.Location location)
            {
                return new Location
                {
                    Accuracy = location.Accuracy,
                    Time = location.Time,
                    Provider = location.Provider,
                    Latitude = location.Latitude,
                    Longitude = location.Longitude,
                    IsFromMockProvider = location.IsFromMockProvider
                };
            }
        }

        /// <summary>
        /// 120000 milliseconds, which matches the unit of differences between Time values.
        /// </summary>
        private static readonly int TWO_MINUTES = 1000 * 60 * 2;
        /// <summary>
        /// Both stamps are static, so every caller shares them. isStaleOrTooInaccurate sets them to
        /// the local time of the last rejection.
        /// </summary>
        private static DateTime? foundInaccurate = null;
        private static DateTime? foundStale = null;

        /// <summary>
        /// Reading this consumes the flag. Say a rejection happened at 10:00: a read at 10:03
        /// returns true and clears it, and a second read returns false. A stamp five or more
        /// minutes old returns false but stays set until isStaleOrTooInaccurate clears it.
        /// </summary>
        public static bool FoundInaccurate
        {
            get
            {
                var now = DateTime.Now;
                if (foundInaccurate.HasValue)
                {
                    var minutesPassed = now.Subtract(foundInaccurate.Value).TotalMinutes;
                    if (minutesPassed < 5)
                    {
                        foundInaccurate = null;
                        return true;
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Same one-shot read as FoundInaccurate, for the stale stamp.
        /// </summary>
        public static bool FoundStale
        {
            get
            {
                var now = DateTime.Now;
                if (foundStale.HasValue)
                {
                    var minutesPassed = now.Subtract(foundStale.Value).TotalMinutes;
                    if (minutesPassed < 5)
                    {
                        foundStale = null;
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// changed is false only when both fixes are dropped, or when both survive and a wins.
        /// Example: a is 2 minutes old (dropped) and b is fresh and accurate, so b is returned with
        /// changed true. A lone surviving a also sets changed.
        /// </summary>
        public static Location Best(Location a, Location b, out bool changed)
        {
            changed = false;

            if (a != null)
            {
                if (isStaleOrTooInaccurate(a))
                {
                    a = null;
                }
            }

             if (b != null)
            {
                if (isStaleOrTooInaccurate(b))
                {
                    b = null;
                }
            }

            if (a != null && b == null)
            {
                changed = true;
                return a;
            }
            else if (a == null && b != null)
            {
                changed = true;
                return b;
            }
            else if (a == null && b == null)
            {
                return null;
            }
            else if(isBetterLocation(a, b)) //a is better than b
            {
                return a;
            }
            else // b is better than a
            {
                changed = true;
                return b;
            }
        }

        /// <summary>
        /// Example: location.Time minus currentBestLocation.Time is 150000, which is above 120000,
        /// so the result is true before accuracy is looked at.
        /// </summary>
        protected static bool isBetterLocation(Location location, Location currentBestLocation)
        {
            if (currentBestLocation == null)
            {
                // A new location is always better than no location
                return true;
            }

            // Check whether the new location fix is newer or older
            long timeDelta = location.Time - currentBestLocation.Time;
            bool isSignificantlyNewer = timeDelta > TWO_MINUTES;
            bool isSignificantlyOlder = timeDelta < -TWO_MINUTES;
            bool isNewer = timeDelta > 0;

            // If it's been more than two minutes since the current location, use the new location
            // because the user has likely moved
            if (isSignificantlyNewer)
            {
                return true;
                // If the new location is more than two minutes older, it must be worse
            }
            else if (isSignificantlyOlder)
            {
                return false;
            }

            // Check whether the new location fix is more or less accurate
            int accuracyDelta = (int)(location.Accuracy - currentBestLocation.Accuracy);

            bool isLessAccurate = accuracyDelta > 0;
            bool isMoreAccurate = accuracyDelta < 0;
            bool isSignificantlyLessAccurate = accuracyDelta > 200;

            // Check if the old and new location are from the same provider
            bool isFromSameProvider = isSameProvider(location.Provider, currentBestLocation.Provider);

            // Determine location quality using a combination of timeliness and accuracy
            if (isMoreAccurate) return true;

            if (isNewer && !isLessAccurate) return true;

            if (isNewer && !isSignificantlyLessAccurate && isFromSameProvider) return true;

            int argLocationProviderRank = providerRank(location.Provider);
            int curLocationProviderRank = providerRank(currentBestLocation.Provider);
            // A smaller rank number wins. "network" (5) against "gps" (10) returns true.
            if (argLocationProviderRank < curLocationProviderRank) return true;

            return false;
        }

        /// <summary>
        /// Null matches only null. The match is case-sensitive, unlike providerRank, which
        /// lowercases.
        /// </summary>
        private static bool isSameProvider(String provider1, String provider2) {
        if (provider1 == null) {
            return provider2 == null;
        }
        return provider1.Equals(provider2);
      }

        /// <summary>
        /// The checks run in order. A fix that is both old and inaccurate only stamps foundStale.
        /// Stamps older than five minutes are cleared only when a fix passes both checks.
        /// </summary>
        private static bool isStaleOrTooInaccurate(Location a)
        {
            var locDate = LocationListenerSingleton.UnixToDateTime(a.Time);
            var now = DateTime.Now;
            var minsPassed = now.Subtract(locDate).TotalMinutes;

            if (minsPassed > 1)
            {
                foundStale = DateTime.Now;
                return true;
            }

            if (a.Accuracy > 80)
            {
                foundInaccurate = DateTime.Now;
                return true;
            }

            if (foundStale.HasValue)
            {
                var staleMinPassed = now.Subtract(foundStale.Value).TotalMinutes;
                if (staleMinPassed > 5)
                {
                    foundStale = null;
                }
            }
            if (foundInaccurate.HasValue)
            {
                var staleMinPassed = now.Subtract(foundInaccurate.Value).TotalMinutes;
                if (staleMinPassed > 5)
                {
                    foundInaccurate = null;
                }
            }

            return false;

        }

        /// <summary>
        /// p must not be null, because ToLower is called on it directly. Any unlisted name ranks 1.
        /// </summary>
        private static int providerRank(String p)
        {

            switch (p.ToLower())
            {
                case "gps":
                    return 10;

                case "network":
                    return 5;

                case "passive":
                    return 2;

                default:
                    // fused,...
                    return 1;
            }
        }
    }
}
