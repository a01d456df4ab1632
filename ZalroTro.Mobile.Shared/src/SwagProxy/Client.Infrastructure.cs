/*
 * Holds the plumbing of Client: a base URL kept ending in a slash, the HttpClient passed in, and
 * JSON settings built once and shared by every instance unless an instance has its own.
 * ReadObjectResponseAsync turns a response into a typed object, either by buffering the body as
 * text or by streaming it into the serializer. Any JSON failure becomes a SwaggerException
 * carrying the status code and headers. ConvertToString renders values as text, using an enum
 * member's EnumMember value when it has one. FileResponse hands a body stream to the caller and
 * disposes it together with the response and client.
 */
namespace ZalroTro.Mobile.Shared.SwagProxy {
    /// <summary>
    /// The plumbing of Client that its operations use: base URL, HttpClient, serializer settings,
    /// the request/response hooks and the JSON reading.
    /// </summary>
    public partial class Client : IClient {
        private string _baseUrl;
        private global::System.Net.Http.HttpClient _httpClient;
        /// <summary>
        /// Static and lazily built in thread-safe mode, so CreateSerializerSettings runs once, on
        /// the first read of JsonSerializerSettings, and every Client shares the result.
        /// </summary>
        private static global::System.Lazy<global::Newtonsoft.Json.JsonSerializerSettings> _settings = new global::System.Lazy<global::Newtonsoft.Json.JsonSerializerSettings>(CreateSerializerSettings, true);
        private global::Newtonsoft.Json.JsonSerializerSettings _instanceSettings;

        /// <summary>
        /// Assigns through the BaseUrl property so the trailing-slash rule applies. Initialize runs
        /// last, so an implementation of that hook sees both the URL and the HttpClient already
        /// set.
        /// </summary>
        public Client(string baseUrl, global::System.Net.Http.HttpClient httpClient) {
            BaseUrl = baseUrl;
            _httpClient = httpClient;
            Initialize();
        }

        private static global::Newtonsoft.Json.JsonSerializerSettings CreateSerializerSettings() {
            var settings = new global::Newtonsoft.Json.JsonSerializerSettings();
            UpdateJsonSerializerSettings(settings);
            return settings;
        }

        /// <summary>
        /// The base URL always ends in '/' when it is set, so "MobileApp/api/..." can be appended.
        /// </summary>
        public string BaseUrl {
            get { return _baseUrl; }
            set {
                _baseUrl = value;
                // A base of "api" becomes "api/", while "api/" is left unchanged; null or empty
                // values are stored as they are, with no slash added.
                if (!string.IsNullOrEmpty(_baseUrl) && !_baseUrl.EndsWith("/"))
                    _baseUrl += '/';
            }
        }

        /// <summary>
        /// Per-instance settings win when non-null; otherwise the shared lazy settings are used,
        /// and the first such read creates them.
        /// </summary>
        protected global::Newtonsoft.Json.JsonSerializerSettings JsonSerializerSettings { get { return _instanceSettings ?? _settings.Value; } }

        /// <summary>
        /// Static partial hook that is called only from CreateSerializerSettings, so any change it
        /// makes applies to all clients. Without an implementation the call compiles to nothing.
        /// </summary>
        static partial void UpdateJsonSerializerSettings(global::Newtonsoft.Json.JsonSerializerSettings settings);

        partial void Initialize();

        /// <summary>
        /// Hooks that can alter a request before it is sent: one overload receives the URL as a
        /// string, the other its StringBuilder.
        /// </summary>
        partial void PrepareRequest(global::System.Net.Http.HttpClient client, global::System.Net.Http.HttpRequestMessage request, string url);
        partial void PrepareRequest(global::System.Net.Http.HttpClient client, global::System.Net.Http.HttpRequestMessage request, global::System.Text.StringBuilder urlBuilder);
        partial void ProcessResponse(global::System.Net.Http.HttpClient client, global::System.Net.Http.HttpResponseMessage response);

        /// <summary>
        /// Pairs the deserialized body with its raw text. Text is empty whenever the body was
        /// streamed rather than read as a string.
        /// </summary>
        protected struct ObjectResponseResult<T> {
            public ObjectResponseResult(T responseObject, string responseText) {
                this.Object = responseObject;
                this.Text = responseText;
            }

            public T Object { get; }

            public string Text { get; }
        }

        /// <summary>
        /// When true, the whole body is read into a string, so that text can be returned and put
        /// into exceptions. When false, the body is streamed and its text is not kept.
        /// </summary>
        public bool ReadResponseAsString { get; set; }

        protected virtual async global::System.Threading.Tasks.Task<ObjectResponseResult<T>> ReadObjectResponseAsync<T>(global::System.Net.Http.HttpResponseMessage response, global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> headers, global::System.Threading.CancellationToken cancellationToken) {
            // A missing response or missing content gives default(T), which is null for reference
            // types, with empty text instead of an exception.
            if (response == null || response.Content == null) {
                return new ObjectResponseResult<T>(default(T), string.Empty);
            }

            if (ReadResponseAsString) {
                var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                try {
                    var typedBody = global::Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText, JsonSerializerSettings);
                    return new ObjectResponseResult<T>(typedBody, responseText);
                } catch (global::Newtonsoft.Json.JsonException exception) {
                    var message = "Could not deserialize the response body string as " + typeof(T).FullName + ".";
                    throw new SwaggerException(message, (int)response.StatusCode, responseText, headers, exception);
                }
            } else {
                try {
                    // The three using blocks dispose the JSON reader, the stream reader and the
                    // stream in reverse order, including when the block exits through return.
                    using (var responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    using (var streamReader = new global::System.IO.StreamReader(responseStream))
                    using (var jsonTextReader = new global::Newtonsoft.Json.JsonTextReader(streamReader)) {
                        var serializer = global::Newtonsoft.Json.JsonSerializer.Create(JsonSerializerSettings);
                        var typedBody = serializer.Deserialize<T>(jsonTextReader);
                        return new ObjectResponseResult<T>(typedBody, string.Empty);
                    }
                } catch (global::Newtonsoft.Json.JsonException exception) {
                    var message = "Could not deserialize the response body stream as " + typeof(T).FullName + ".";
                    // The body was consumed as a stream, so there is no text to attach and
                    // string.Empty is passed.
                    throw new SwaggerException(message, (int)response.StatusCode, string.Empty, headers, exception);
                }
            }
        }

        /// <summary>
        /// A null value gives an empty string. The branches are tried in order: enum, bool, byte
        /// array, string array, any other array, then a general culture-aware conversion.
        /// </summary>
        private string ConvertToString(object value, global::System.Globalization.CultureInfo cultureInfo) {
            if (value == null) {
                return "";
            }

            // For example, AdvanceEmployeeStatus.Approved has the name "Approved" and an
            // EnumMember value of "Approved", which is returned. A value with no defined member
            // name skips this block and reaches the final conversion.
            if (value is global::System.Enum) {
                var name = global::System.Enum.GetName(value.GetType(), value);
                if (name != null) {
                    var field = global::System.Reflection.IntrospectionExtensions.GetTypeInfo(value.GetType()).GetDeclaredField(name);
                    if (field != null) {
                        var attribute = global::System.Reflection.CustomAttributeExtensions.GetCustomAttribute(field, typeof(global::System.Runtime.Serialization.EnumMemberAttribute))
                            as global::System.Runtime.Serialization.EnumMemberAttribute;
                        if (attribute != null) {
                            // An EnumMember attribute whose Value is null falls back to the member
                            // name.
                            return attribute.Value != null ? attribute.Value : name;
                        }
                    }

                    // A member without an EnumMember attribute is rendered as its underlying
                    // number, not its name; for example, a member with value 3 gives "3".
                    var converted = global::System.Convert.ToString(global::System.Convert.ChangeType(value, global::System.Enum.GetUnderlyingType(value.GetType()), cultureInfo));
                    return converted == null ? string.Empty : converted;
                }
            } else if (value is bool) {
                // Convert.ToString gives "True" or "False", so the result is lowered to "true" or
                // "false".
                return global::System.Convert.ToString((bool)value, cultureInfo).ToLowerInvariant();
            } else if (value is byte[]) {
                // Byte arrays become one Base64 string instead of a comma-separated list of
                // numbers.
                return global::System.Convert.ToBase64String((byte[])value);
            } else if (value is string[]) {
                return string.Join(",", (string[])value);
            } else if (value.GetType().IsArray) {
                // Each element is converted recursively, so an int array {1, 2} gives "1,2" and
                // enum elements get their EnumMember text.
                var valueArray = (global::System.Array)value;
                var valueTextArray = new string[valueArray.Length];
                for (var i = 0; i < valueArray.Length; i++) {
                    valueTextArray[i] = ConvertToString(valueArray.GetValue(i), cultureInfo);
                }
                return string.Join(",", valueTextArray);
            }

            // The result depends on the culture passed in; for example, with a culture that uses a
            // comma as its decimal separator, 1.5m becomes "1,5".
            var result = global::System.Convert.ToString(value, cultureInfo);
            return result == null ? "" : result;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class FileResponse : global::System.IDisposable {
        /// <summary>
        /// These are held only so that Dispose can release them; either may be null.
        /// </summary>
        private global::System.IDisposable _client;
        private global::System.IDisposable _response;

        public int StatusCode { get; private set; }

        public global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> Headers { get; private set; }

        public global::System.IO.Stream Stream { get; private set; }

        /// <summary>
        /// 206 is the HTTP Partial Content status.
        /// </summary>
        public bool IsPartial {
            get { return StatusCode == 206; }
        }

        public FileResponse(int statusCode, global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> headers, global::System.IO.Stream stream, global::System.IDisposable client, global::System.IDisposable response) {
            StatusCode = statusCode;
            Headers = headers;
            Stream = stream;
            _client = client;
            _response = response;
        }

        /// <summary>
        /// Disposes the stream first, then the response, then the client, so the stream is released
        /// before the objects it was read from.
        /// </summary>
        public void Dispose() {
            Stream.Dispose();
            if (_response != null)
                _response.Dispose();
            if (_client != null)
                _client.Dispose();
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class SwaggerException : global::System.Exception {
        public int StatusCode { get; private set; }

        public string Response { get; private set; }

        public global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> Headers { get; private set; }

        /// <summary>
        /// The message shows at most the first 512 characters of the body; for example, a
        /// 2,000-character body contributes 512 characters, and a null body shows "(null)". The
        /// Response property keeps the full text.
        /// </summary>
        public SwaggerException(string message, int statusCode, string response, global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> headers, global::System.Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + ((response == null) ? "(null)" : response.Substring(0, response.Length >= 512 ? 512 : response.Length)), innerException) {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }

        /// <summary>
        /// Puts the full response text ahead of the base exception text, unlike Message, which
        /// holds the truncated body.
        /// </summary>
        public override string ToString() {
            return string.Format("HTTP Response: \n\n{0}\n\n{1}", Response, base.ToString());
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("NSwag", "14.2.0.0 (NJsonSchema v11.1.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class SwaggerException<TResult> : SwaggerException {
        /// <summary>
        /// Carries a deserialized object alongside the status, body text and headers held by the
        /// base exception.
        /// </summary>
        public TResult Result { get; private set; }

        public SwaggerException(string message, int statusCode, string response, global::System.Collections.Generic.IReadOnlyDictionary<string, global::System.Collections.Generic.IEnumerable<string>> headers, TResult result, global::System.Exception innerException)
            : base(message, statusCode, response, headers, innerException) {
            Result = result;
        }
    }
}
