/*
 * Merges objects into a string-keyed dictionary by turning each one into a dictionary through a
 * Newtonsoft JSON round trip. A key seen again collects its values into an object array. For
 * example, merging {a:1} with {a:2} and then {a:3} gives a = [1, 2, 3]. Null items are skipped.
 */
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace ZalroTro.Mobile.Shared.Tools
{
    /// <summary>
    /// http://stackoverflow.com/questions/10479822/how-to-combine-or-merge-two-dictionaries-in-c-sharp
    /// </summary>
    public static class Merger
    {
        /// <summary>
        /// Changes result in place and returns it; a null result starts a new dictionary. A JSON
        /// array comes back as a Newtonsoft array rather than object[], so it is kept as a single
        /// value.
        /// </summary>
        public static Dictionary<string, object> MergeIntoDictionary(this Dictionary<string, object> result,
            params object[] remaining)
		{
			if (result == null)
				result = new Dictionary<string, object>();

			if (remaining == null)
				remaining = new object[0];

			foreach (var item in remaining)
			{
				if (item != null)
				{
					foreach (var ele in JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(item)))
					{
						if (result.ContainsKey(ele.Key))
						{
							var current = result[ele.Key];
							var currentAsArray = current as object[];

							if (currentAsArray != null)
							{
								currentAsArray = currentAsArray.Concat(new object[] { ele.Value }).ToArray();
								result[ele.Key] = currentAsArray;
							}
							else
							{
								result[ele.Key] = new object[] { current, ele.Value };
							}
						}
						else
						{
							result[ele.Key] = ele.Value;
						}
					}
				}
			}

			return result;
		}


        /// <summary>
        /// A first argument that is already a Dictionary&lt;string, object&gt; is merged into
        /// directly, which changes it. Any other object is first copied into a new dictionary
        /// through a JSON round trip.
        /// </summary>
        public static Dictionary<string, object> MergeIntoDictionary(this object first,
            params object[] remaining)
        {
			if (first == null)
				first = new Dictionary<string, object>();

			if (remaining == null)
				remaining = new object[0];

			var firstAsDictionary = first as Dictionary<string, object>;

			if (firstAsDictionary != null)
				return MergeIntoDictionary(firstAsDictionary, remaining);

			return MergeIntoDictionary(JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(first)), remaining);

        }
    }
}
