
/*
 * Calls HTTP GET endpoints under the MobileApp/api path, one async method per endpoint, and turns
 * each JSON response into a typed result. Each full method takes the same path: it builds the URL
 * from _baseUrl, the endpoint path and escaped query values, passes the builder and then the final
 * string to PrepareRequest, and sends through _httpClient. It then gathers response and content
 * headers, calls ProcessResponse, and either reads a 200 body or throws SwaggerException. The
 * shorter overloads only forward to the full ones with CancellationToken.None. _httpClient and
 * _baseUrl are shared across calls, while each request and response is created and disposed within
 * a single call.
 */
namespace ZalroTro.Mobile.Shared.SwagProxy {
    /// <summary>
    /// Client class to access the API.
    /// </summary>
    public partial class Client : IClient {
        /// <summary>
        /// Fetches the company directory, optionally limited to changes since lastUpdate and to one
        /// division. lastUpdate is always written to the query, as an empty value when null, but a
        /// null divisionID is left out entirely. For example, lastUpdate null and divisionID 7
        /// gives GetCompanyDirectory?lastUpdate=&amp;divisionID=7. A 200 response is read as a
        /// string; any other status throws SwaggerException.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<string> MobileCompanyDirectory_GetCompanyDirectoryAsync(global::System.DateTime? lastUpdate, int? divisionID, global::System.Threading.CancellationToken cancellationToken) {
            // The client is the shared _httpClient field. Because disposeClient_ is false, the
            // outer finally leaves it open, so the same client serves later calls.
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                // The using block disposes the request once the response has been handled, and
                // also when an exception escapes.
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    // A null or empty _baseUrl adds nothing and leaves a relative path, which
                    // HttpClient can only send if its BaseAddress is set. Otherwise _baseUrl must
                    // end with a slash, because the endpoint path is appended directly without
                    // one.
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetCompanyDirectory");
                    // The '?' is appended before any parameter, and the one-character trim further
                    // down relies on a trailing character always being there to remove.
                    builder_.Append('?');
                    // A null lastUpdate still produces the key with an empty value (lastUpdate=).
                    // A non-null value uses the round-trip "o" format under the invariant culture.
                    // EscapeDataString then encodes its colons and any '+' offset sign, so the
                    // whole timestamp stays one query value.
                    builder_.Append(global::System.Uri.EscapeDataString("lastUpdate")).Append('=').Append(global::System.Uri.EscapeDataString(lastUpdate != null ? lastUpdate.Value.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture) : "")).Append('&');
                    // Unlike lastUpdate, a null divisionID removes the whole pair from the URL.
                    if (divisionID != null) {
                        builder_.Append(global::System.Uri.EscapeDataString("divisionID")).Append('=').Append(global::System.Uri.EscapeDataString(ConvertToString(divisionID, global::System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    }
                    // Drops the last character. Since the lastUpdate pair is always appended, this
                    // is always the trailing '&' of the final pair; without the trim the URL would
                    // end in '&'.
                    builder_.Length--;

                    // This PrepareRequest overload receives the builder before ToString is called,
                    // so any change it makes to the builder ends up in the URI that is sent.
                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    // RelativeOrAbsolute accepts both a full URL and a bare relative path; the
                    // relative form occurs when _baseUrl was empty.
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    // The string overload runs after RequestUri is set, so it sees the final URL
                    // and the fully built request just before sending.
                    PrepareRequest(client_, request_, url_);

                    // With ResponseHeadersRead, SendAsync returns as soon as the headers arrive
                    // while the body is still unread. That is why the response stays undisposed
                    // until the body has been read below. The cancellationToken covers the send
                    // and the later body read.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    // Guards the disposal in the finally. It stays true on every path here, so the
                    // response is disposed after either the return or the throw.
                    var disposeResponse_ = true;
                    try {
                        // Collects headers for the body reader and for SwaggerException. Content
                        // headers are copied second, using indexer assignment, so on a key clash
                        // they replace the response header of the same name.
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        // A response may have no content, so content headers are merged only when
                        // both the content and its header collection exist.
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        // ProcessResponse runs before the status check, so it sees failed
                        // responses as well as successful ones.
                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        // Only 200 counts as success. Any other code, including other 2xx codes
                        // such as 204, goes to the throwing branch.
                        if (status_ == 200) {
                            // Only the Object of the wrapper returned by ReadObjectResponseAsync
                            // is passed back to the caller.
                            var objectResponse_ = await ReadObjectResponseAsync<string>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            // Reads the raw body text for the exception, or uses null when there
                            // is no content, so callers can inspect what the server sent.
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            // The exception carries the status code, the body text and the merged
                            // headers, with no inner exception.
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                // disposeClient_ is false, so this finally never disposes the shared client.
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Overload without a token. It forwards CancellationToken.None, so the caller cannot
        /// cancel the request through this overload.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<GeocoderTypeModel> LocationTracking_GetCurrentGeocoderTypeAsync() {
            return LocationTracking_GetCurrentGeocoderTypeAsync(global::System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Same flow as the directory call, but with no query parameters. No '?' is appended and
        /// nothing is trimmed, so the URL is _baseUrl followed by the path. A 200 response yields a
        /// GeocoderTypeModel; any other status throws SwaggerException.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<GeocoderTypeModel> LocationTracking_GetCurrentGeocoderTypeAsync(global::System.Threading.CancellationToken cancellationToken) {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetCurrentGeocoderType");

                    // The builder holds only the base and the path at this point, so anything
                    // PrepareRequest appends here is appended directly after the path.
                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    PrepareRequest(client_, request_, url_);

                    // The response body is read only in the 200 branch or for the error text, and
                    // both happen before the finally disposes the response.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        // Any status other than 200 throws, so an error status never reaches the
                        // caller as a returned value.
                        if (status_ == 200) {
                            var objectResponse_ = await ReadObjectResponseAsync<GeocoderTypeModel>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Forwards to the token overload with CancellationToken.None.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<Day> DaySchedule_GetDayFullAsync(global::System.DateTime date, int employeeID) {
            return DaySchedule_GetDayFullAsync(date, employeeID, global::System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Fetches one day for one employee. Both parameters are non-nullable and always appear in
        /// the query, so the trim further down always removes the '&amp;' after employeeID.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<Day> DaySchedule_GetDayFullAsync(global::System.DateTime date, int employeeID, global::System.Threading.CancellationToken cancellationToken) {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetDayFull");
                    builder_.Append('?');
                    // The "o" format output depends on the DateTime Kind. A Utc value ends in Z, a
                    // Local value ends in an offset such as +02:00 (escaped as %2B02%3A00), and an
                    // Unspecified value has no suffix. The server's reading of the day can
                    // therefore vary with how the caller built the DateTime.
                    builder_.Append(global::System.Uri.EscapeDataString("date")).Append('=').Append(global::System.Uri.EscapeDataString(date.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    // employeeID is always sent, including zero or negative values; nothing here
                    // checks its range.
                    builder_.Append(global::System.Uri.EscapeDataString("employeeID")).Append('=').Append(global::System.Uri.EscapeDataString(ConvertToString(employeeID, global::System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    // Removes the '&' after employeeID, leaving for example
                    // GetDayFull?date=…&employeeID=42.
                    builder_.Length--;

                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    PrepareRequest(client_, request_, url_);

                    // Same send as the other methods. The token passed in is the only way to abort
                    // a slow request, since no timeout is set here.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        // A 200 body becomes a Day; any other status throws with the response text
                        // attached.
                        if (status_ == 200) {
                            var objectResponse_ = await ReadObjectResponseAsync<Day>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Forwards with CancellationToken.None.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<DayStatusFull> StatusDetailFull_GetDayStatusFullV1ImprovedAsync(string date, int? divisionID) {
            return StatusDetailFull_GetDayStatusFullV1ImprovedAsync(date, divisionID, global::System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Fetches the full status of a day, optionally for one division. date is a string that is
        /// passed along as given, without parsing or validation here. A null date still sends date=
        /// with an empty value, and a null divisionID is omitted.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<DayStatusFull> StatusDetailFull_GetDayStatusFullV1ImprovedAsync(string date, int? divisionID, global::System.Threading.CancellationToken cancellationToken) {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetDayStatusFullV1Improved");
                    builder_.Append('?');
                    // The date text is escaped as it stands, so characters such as '/' or spaces
                    // are percent-encoded rather than reformatted.
                    builder_.Append(global::System.Uri.EscapeDataString("date")).Append('=').Append(global::System.Uri.EscapeDataString(date != null ? ConvertToString(date, global::System.Globalization.CultureInfo.InvariantCulture) : "")).Append('&');
                    if (divisionID != null) {
                        builder_.Append(global::System.Uri.EscapeDataString("divisionID")).Append('=').Append(global::System.Uri.EscapeDataString(ConvertToString(divisionID, global::System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    }
                    // Trims the '&' after date or after divisionID, whichever came last. For
                    // example, date "x" with divisionID null gives
                    // GetDayStatusFullV1Improved?date=x.
                    builder_.Length--;

                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    PrepareRequest(client_, request_, url_);

                    // As in the other methods, the response is kept open after SendAsync so its
                    // body can still be streamed into DayStatusFull.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        if (status_ == 200) {
                            var objectResponse_ = await ReadObjectResponseAsync<DayStatusFull>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Forwards with CancellationToken.None.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> Absence_GetDeleteAbsenceForEmplyeeByDateAsync(global::System.DateTime? lastUpdated) {
            return Absence_GetDeleteAbsenceForEmplyeeByDateAsync(lastUpdated, global::System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Returns a list of integers from the absence endpoint, filtered by lastUpdated. A null
        /// lastUpdated sends lastUpdated= with an empty value rather than omitting the key.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> Absence_GetDeleteAbsenceForEmplyeeByDateAsync(global::System.DateTime? lastUpdated, global::System.Threading.CancellationToken cancellationToken) {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetDeleteAbsenceForEmplyeeByDate");
                    builder_.Append('?');
                    builder_.Append(global::System.Uri.EscapeDataString("lastUpdated")).Append('=').Append(global::System.Uri.EscapeDataString(lastUpdated != null ? lastUpdated.Value.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture) : "")).Append('&');
                    // Only one pair is ever appended, so this always removes that pair's '&'.
                    builder_.Length--;

                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    PrepareRequest(client_, request_, url_);

                    // Uses the same shared client and the same header-first send as the other
                    // calls.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        // A 200 body is read as List<int>; any other status throws
                        // SwaggerException.
                        if (status_ == 200) {
                            var objectResponse_ = await ReadObjectResponseAsync<global::System.Collections.Generic.List<int>>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Forwards with CancellationToken.None.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> EmployeeDirectDeposit_GetDeleteDirectDepositsForEmplyeeByDateAsync(global::System.DateTime? lastUpdated) {
            return EmployeeDirectDeposit_GetDeleteDirectDepositsForEmplyeeByDateAsync(lastUpdated, global::System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Returns a list of integers from the direct-deposit endpoint. The query handling matches
        /// the absence call: a null lastUpdated still emits the key with an empty value, and only
        /// that single pair is written.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> EmployeeDirectDeposit_GetDeleteDirectDepositsForEmplyeeByDateAsync(global::System.DateTime? lastUpdated, global::System.Threading.CancellationToken cancellationToken) {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetDeleteDirectDepositsForEmplyeeByDate");
                    builder_.Append('?');
                    builder_.Append(global::System.Uri.EscapeDataString("lastUpdated")).Append('=').Append(global::System.Uri.EscapeDataString(lastUpdated != null ? lastUpdated.Value.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture) : "")).Append('&');
                    // Removes the '&' after the single lastUpdated pair.
                    builder_.Length--;

                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    PrepareRequest(client_, request_, url_);

                    // The flow from here on is the same as the absence call: send, merge headers,
                    // then ProcessResponse before the status check.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        // Any status other than 200 throws, with the raw body text available on
                        // the exception.
                        if (status_ == 200) {
                            var objectResponse_ = await ReadObjectResponseAsync<global::System.Collections.Generic.List<int>>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Forwards with CancellationToken.None.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> Report_GetDeletedReportsByDateAsync(global::System.DateTime? lastUpdated, int? divisionID) {
            return Report_GetDeletedReportsByDateAsync(lastUpdated, divisionID, global::System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Returns a list of integers from the reports endpoint, filtered by lastUpdated and
        /// optionally by division. lastUpdated is always present in the query, empty when null,
        /// while a null divisionID is left out.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> Report_GetDeletedReportsByDateAsync(global::System.DateTime? lastUpdated, int? divisionID, global::System.Threading.CancellationToken cancellationToken) {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetDeletedReportsByDate");
                    builder_.Append('?');
                    builder_.Append(global::System.Uri.EscapeDataString("lastUpdated")).Append('=').Append(global::System.Uri.EscapeDataString(lastUpdated != null ? lastUpdated.Value.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture) : "")).Append('&');
                    // When divisionID is set, the URL looks like
                    // GetDeletedReportsByDate?lastUpdated=…&divisionID=3. When it is null, the URL
                    // ends after the lastUpdated value.
                    if (divisionID != null) {
                        builder_.Append(global::System.Uri.EscapeDataString("divisionID")).Append('=').Append(global::System.Uri.EscapeDataString(ConvertToString(divisionID, global::System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    }
                    // Always removes a trailing '&', because the lastUpdated pair is always
                    // written.
                    builder_.Length--;

                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    PrepareRequest(client_, request_, url_);

                    // The response is disposed in the finally below after either the typed read or
                    // the error read.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        // A 200 body is read as List<int>; any other status throws.
                        if (status_ == 200) {
                            var objectResponse_ = await ReadObjectResponseAsync<global::System.Collections.Generic.List<int>>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Forwards with CancellationToken.None.
        /// </summary>
        public virtual global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> EmployeeDependent_GetDeleteEmployeeDependentsForEmplyeeByDateAsync(global::System.DateTime? lastUpdated) {
            return EmployeeDependent_GetDeleteEmployeeDependentsForEmplyeeByDateAsync(lastUpdated, global::System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Returns a list of integers from the employee-dependent endpoint. Unlike the other
        /// methods with a lastUpdated filter, a null lastUpdated leaves the parameter out entirely
        /// instead of sending it empty.
        /// </summary>
        public virtual async global::System.Threading.Tasks.Task<global::System.Collections.Generic.List<int>> EmployeeDependent_GetDeleteEmployeeDependentsForEmplyeeByDateAsync(global::System.DateTime? lastUpdated, global::System.Threading.CancellationToken cancellationToken) {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try {
                using (var request_ = new global::System.Net.Http.HttpRequestMessage()) {
                    request_.Method = new global::System.Net.Http.HttpMethod("GET");
                    request_.Headers.Accept.Add(global::System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                    var builder_ = new global::System.Text.StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) {
                        builder_.Append(_baseUrl);
                    }
                    builder_.Append("MobileApp/api/GetDeleteEmployeeDependentsForEmplyeeByDate");
                    builder_.Append('?');
                    // Only a non-null lastUpdated appends a pair, so with null the query holds
                    // nothing but the '?'.
                    if (lastUpdated != null) {
                        builder_.Append(global::System.Uri.EscapeDataString("lastUpdated")).Append('=').Append(global::System.Uri.EscapeDataString(lastUpdated.Value.ToString("o", global::System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                    }
                    // With lastUpdated null, this removes the lone '?' and leaves the bare
                    // GetDeleteEmployeeDependentsForEmplyeeByDate path. Otherwise it removes the
                    // trailing '&', giving
                    // GetDeleteEmployeeDependentsForEmplyeeByDate?lastUpdated=….
                    builder_.Length--;

                    PrepareRequest(client_, request_, builder_);

                    var url_ = builder_.ToString();
                    request_.RequestUri = new global::System.Uri(url_, global::System.UriKind.RelativeOrAbsolute);

                    PrepareRequest(client_, request_, url_);

                    // Sending, header merging and status handling then match the other methods
                    // exactly.
                    var response_ = await client_.SendAsync(request_, global::System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try {
                        var headers_ = new global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.IEnumerable<string>>();
                        foreach (var item_ in response_.Headers)
                            headers_[item_.Key] = item_.Value;
                        if (response_.Content != null && response_.Content.Headers != null) {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        ProcessResponse(client_, response_);

                        var status_ = (int)response_.StatusCode;
                        // A 200 body is read as List<int>; any other status throws
                        // SwaggerException.
                        if (status_ == 200) {
                            var objectResponse_ = await ReadObjectResponseAsync<global::System.Collections.Generic.List<int>>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            return objectResponse_.Object;
                        } else {
                            var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new SwaggerException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    } finally {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            } finally {
                if (disposeClient_)
                    client_.Dispose();
            }
        }

        /// <summary>
        /// Forwards lastUpdated and divisionID to the overload that takes a CancellationToken,
        /// passing CancellationToken.None, so this request cannot be cancelled from here.
        /// </summary>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.List<int>> Employee_GetDeleteEmployeesByDateAsync(System.DateTime? lastUpdated, int? divisionID) {
            return Employee_GetDeleteEmployeesByDateAsync(lastUpdated, divisionID, System.Threading.CancellationToken.None);
        }

    }

}
