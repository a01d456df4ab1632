/*
 * Parses dotted version and number strings, and sets a date's kind to Unspecified. Version checks
 * look only at the first two numeric parts, decimals keep at most two dot-separated sections, and
 * a missing date becomes today's local date.
 */
using System;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class SharedHelper
    {
        /// <summary>
        /// Returns true only when the second version's major.minor is higher than the first's, and
        /// any third part is ignored. For example, current "2.5.1" against "2.6" gives true, and
        /// against "2.5.9" gives false. currentAppVersion must have two numeric parts, or the
        /// indexing or Convert throws. A null, one-part or unparsable force version counts as 0.0
        /// and gives false.
        /// </summary>
        public static bool CompareVersionsForUpdate(string currentAppVersion, string forceUpdateAppVersion)
        {
            var splitCurentAppVersion = currentAppVersion.Split('.');
            int currentPart1 = Convert.ToInt32(splitCurentAppVersion[0]);
            int currentPart2 = Convert.ToInt32(splitCurentAppVersion[1]);

            var splittedForceUpdateAppVersion = forceUpdateAppVersion?.Split('.');
            int forceUpdatePart1 = 0;
            int forceUpdatePart2 = 0;
            if (splittedForceUpdateAppVersion != null && splittedForceUpdateAppVersion.Length > 1)
            {
                int.TryParse(splittedForceUpdateAppVersion[0], out forceUpdatePart1);
                int.TryParse(splittedForceUpdateAppVersion[1], out forceUpdatePart2);
            }

            if (forceUpdatePart1 > currentPart1)
            {
                return true;
            }

            if (forceUpdatePart1 == currentPart1)
            {
                if (forceUpdatePart2 > currentPart2)
                {
                    return true;
                }
                return false;
            }

            return false;
        }

        public static decimal StringToDecimal(string str)
        {
            // Split string.
            string[] s = str.Split('.');

            // Combine first two sections.
            string part1 = s[0];
            // Only the first two sections are kept, so "1.2.3" parses as 1.2 and "5" as 5.0. The
            // invariant culture makes '.' the separator whatever the device locale.
            string part2 = s.Length > 1 ? s[1] : "0";
            return decimal.Parse(part1 + "." + part2, System.Globalization.CultureInfo.InvariantCulture);
        }


        public static DateTime SetDateTimeKindUnspecified(DateTime? date = null)
        {
            if (!date.HasValue)
                date = DateTime.Now.Date;

            return DateTime.SpecifyKind((DateTime)date, DateTimeKind.Unspecified);
        }
    }
}
