/*
 * Converts between the proxy's KeyValuePairOfInt32AndString and the framework KeyValuePair<int,
 * string>, copying Key and Value unchanged in both directions.
 */
using ZalroTro.Mobile.Shared.SwagProxy;
using System.Collections.Generic;

namespace ZalroTro.Mobile.Shared.DataAccess
{
    public partial class DataContext
    {
        public static KeyValuePair<int, string> KeyValuePairOfInt32AndStringToPair(KeyValuePairOfInt32AndString kvp)
        {
            return new KeyValuePair<int, string>(kvp.Key, kvp.Value);
        }
        /// <summary>
        /// Each call returns a new proxy object, so changing it leaves the source pair, a value
        /// type, untouched.
        /// </summary>
        public static KeyValuePairOfInt32AndString KeyValuePairOfIntAndStringToPair32(KeyValuePair<int, string> kvp)
        {
            return new KeyValuePairOfInt32AndString
            {
                Key = kvp.Key,
                Value = kvp.Value,
            };
        }
    }
}
