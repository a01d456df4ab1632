/*
 * Turns stored punch details into a display location: text wrapped in the object markers is
 * deserialized as a location, and its address is returned. Anything else, or a location with a
 * blank address, comes back unchanged.
 */
using Newtonsoft.Json;
using System;

namespace ZalroTro.Mobile.Shared.Tools
{
    public static class PunchTools
    {
        public static string GetLocationStringFromPunchDetails(string punchDetails)
        {
            if (!string.IsNullOrWhiteSpace(punchDetails)
                    && punchDetails.Trim().StartsWith(Constants._CBOpen)
                    && punchDetails.Trim().EndsWith(Constants._CBClos))
            {
                var LocationToParse = JsonConvert.DeserializeObject<Models.LocationEntity>(punchDetails);

                if (!string.IsNullOrWhiteSpace(LocationToParse.Address))
                {
                    return LocationToParse.Address;
                }
            }

            return punchDetails;
        }
    }
}
