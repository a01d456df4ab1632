/*
 * Records an HTTP exchange as a debug entry. The request and the response are each reduced to a
 * model holding the method, URL, path and query or the status code, plus headers merged from the
 * message and its content. A header or query value collapses to a single item when its name occurs
 * once, and otherwise stays a sequence.
 */
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

using HttpUtility = System.Web.HttpUtility;

namespace ZalroTro.Mobile.Shared.Tools
{
    public static class RequestResponseHelper
    {
        /// <summary>
        /// The request is read from the response's RequestMessage, so the response must carry it.
        /// </summary>
        public static async Task LogDetails(HttpResponseMessage Response)
        {
            var req_data = await BuildRequestModel(Response.RequestMessage)
                .ConfigureAwait(false);

            var res_data = BuildResponseModel(Response);

            DataContext.AddDebugRecord("RequestResponseHelper", "Response", new
            {
                Request = req_data,
                Response = res_data
            }, false);
        }

        /// <summary>
        /// Flattens a collection in which a key may hold several values into one pair per value, so
        /// a=1&amp;a=2 yields two pairs keyed a. Entries whose values are null are skipped, and a
        /// null key is kept as is.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> ToKeyValuePairs(this NameValueCollection self)
        {
            List<KeyValuePair<string, string>> kvs = new List<KeyValuePair<string, string>>();

            for (int i = 0, count = self.Count; i < count; i++)
            {
                // GetKey(int) will return null for the "NULL key" collection entries
                String key = self.GetKey(i); // may return null
                String[] values = self.GetValues(i); // shouldn't return null

                if (values != null)
                {
                    IEnumerable<KeyValuePair<String, String>> keyValuePairs = values.Select(value => new KeyValuePair<String, String>(key, value));

                    kvs.AddRange(keyValuePairs);
                }
            }

            return kvs;
        }

        /// <summary>
        /// Returned as a completed task, since nothing here awaits.
        /// </summary>
        private static Task<ReqResModel> BuildRequestModel(HttpRequestMessage RequestMessage)
        {
            // get headers from request.
            var hdrs = RequestMessage.Headers.Select(k => k.Key);

            // grab more from content if its there.
            if (RequestMessage.Content != null)
            {
                hdrs = hdrs.Concat(RequestMessage.Content.Headers.Select(k => k.Key));
            }

            // dictionary of distinct headers and thier values.
            var hdrs_d = hdrs.Distinct().ToDictionary(k => k, v => MakeVal(RequestMessage.Headers, RequestMessage.Content?.Headers, v));

            // parse out the query.
            var pq = RequestMessage.RequestUri.PathAndQuery.Split('?');
            // Splitting on '?' gives exactly two parts only when there is a single question mark;
            // otherwise query stays null and the model gets no query dictionary.
            var query = pq.Length == 2 ? HttpUtility.ParseQueryString(pq[1]).ToKeyValuePairs() : default;

            // Query keys are deduplicated and blank or null keys are dropped before each key
            // becomes a dictionary entry through MakeVal.
            var res = new ReqResModel
            {
                isRequest = true,
                method = RequestMessage.Method.ToString(),
                url = RequestMessage.RequestUri.ToString(),
                path = pq[0],
                query = query?.Select(q => q.Key).Distinct().Where(k => !string.IsNullOrWhiteSpace(k)).ToDictionary(k => k, v => MakeVal(query, v)),
                headers = hdrs_d
            };

            return Task.FromResult(res);
        }

        private static ReqResModel BuildResponseModel(HttpResponseMessage Response)
        {
            // get headers from request.
            var hdrs = Response.Headers.Select(k => k.Key);

            // grab more from content if its there.
            if (Response.Content != null)
            {
                hdrs = hdrs.Concat(Response.Content.Headers.Select(k => k.Key));
            }

            // dictionary of distinct headers and thier values.
            var hdrs_d = hdrs.Distinct().ToDictionary(k => k, v => MakeVal(Response.Headers, Response.Content?.Headers, v));

            return new ReqResModel
            {
                isRequest = false,
                statusCode = (int)Response.StatusCode,
                headers = hdrs_d
            };
        }

        /// <summary>
        /// For a key seen once this returns the single pair itself; for a repeated key it returns
        /// the filtered pairs, so a=1&amp;a=2 gives both.
        /// </summary>
        private static object MakeVal(IEnumerable<KeyValuePair<string, string>> kvs, string key)
        {
            var res = kvs.Where(k => k.Key == key);
            if (res.Count() == 1)
            {
                return res.First();
            }
            return res;
        }

        /// <summary>
        /// Searches the general headers first and falls back to the content headers, so a name
        /// found in both takes its value from the general collection.
        /// </summary>
        private static object MakeVal(HttpHeaders hdrs, HttpContentHeaders chdrs, string v)
        {
            var res = hdrs.Any(h => h.Key == v) ? hdrs.First(h => h.Key == v).Value : chdrs.First(h => h.Key == v).Value;


            if (res.Count() == 1)
            {
                return res.First();
            }
            return res;
        }
    }
}
