// Stand-in for ServiceStack v3 (not served by NuGet): the HttpListener request/response wrappers,
// request DTO binding, content negotiation, WriteToResponse (ServiceStack.WebHost.Endpoints.Extensions)
// and Exception.ToStatusCode() (ServiceStack.ServiceHost), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;
using ServiceStack.Text;

namespace ServiceStack.ServiceHost
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// HttpError (or any exception with a StatusCode property) → that status; ArgumentException,
        /// FormatException, SerializationException → 400; UnauthorizedAccessException → 403;
        /// NotImplementedException, NotSupportedException → 405; anything else → 500.
        /// </summary>
        public static int ToStatusCode(this Exception ex)
        {
            var statusProperty = ex.GetType().GetProperty("StatusCode", BindingFlags.Instance | BindingFlags.Public);
            if (statusProperty != null && (statusProperty.PropertyType == typeof(HttpStatusCode) || statusProperty.PropertyType == typeof(int)))
            {
                var status = Convert.ToInt32(statusProperty.GetValue(ex, null));
                if (status >= 100)
                    return status;
            }
            if (ex is ArgumentException || ex is FormatException || ex is SerializationException)
                return 400;
            if (ex is UnauthorizedAccessException)
                return 403;
            if (ex is NotImplementedException || ex is NotSupportedException)
                return 405;
            return 500;
        }
    }
}

namespace ServiceStack.WebHost.Endpoints.Extensions
{
    public static class HttpResponseExtensions
    {
        /// <summary>
        /// Writes result in the request's response content type (registered filter or JSON) and
        /// closes the response. HttpResult / HttpError set status, headers, Last-Modified and
        /// content type; a null body writes nothing.
        /// </summary>
        public static void WriteToResponse(this IHttpResponse httpRes, IHttpRequest httpReq, object result)
        {
            if (httpRes.IsClosed)
                return;
            var filters = EndpointHost.ContentTypeFilter;
            var contentType = httpReq.ResponseContentType ?? ContentNegotiation.ResponseContentType(httpReq, filters);
            var body = result;
            var httpResult = result as HttpResult;
            var httpError = result as HttpError;
            if (httpResult != null)
            {
                httpRes.StatusCode = (int)httpResult.StatusCode;
                if (httpResult.StatusDescription != null)
                    httpRes.StatusDescription = httpResult.StatusDescription;
                foreach (var header in httpResult.Headers)
                    httpRes.AddHeader(header.Key, header.Value);
                if (httpResult.LastModified.HasValue)
                    httpRes.AddHeader("Last-Modified", httpResult.LastModified.Value.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture));
                contentType = httpResult.ContentType ?? contentType;
                body = httpResult.Response;
            }
            else if (httpError != null)
            {
                httpRes.StatusCode = (int)httpError.StatusCode;
                foreach (var header in httpError.Headers)
                    httpRes.AddHeader(header.Key, header.Value);
                contentType = httpError.ContentType ?? contentType;
                body = httpError.Response ?? ErrorResponses.From(httpError);
            }

            if (body != null)
            {
                byte[] bytes;
                if (body is string)
                {
                    bytes = Encoding.UTF8.GetBytes((string)body);
                }
                else
                {
                    var buffer = new MemoryStream();
                    var serializer = filters.GetStreamSerializer(contentType);
                    if (serializer != null)
                        serializer(new HttpRequestContext(httpReq, httpRes), body, buffer);
                    else
                        JsonSerializer.SerializeToStream(body, body.GetType(), buffer);
                    bytes = buffer.ToArray();
                }
                httpRes.ContentType = ContentNegotiation.IsJson(contentType) ? contentType + "; charset=utf-8" : contentType;
                var listenerResponse = httpRes as ListenerResponse;
                if (listenerResponse != null)
                    listenerResponse.WriteBytes(bytes);
                else
                    httpRes.OutputStream.Write(bytes, 0, bytes.Length);
            }
            httpRes.Close();
        }
    }

    internal static class ContentNegotiation
    {
        public const string Json = "application/json";

        public static bool IsJson(string contentType)
        {
            var mime = ContentTypeFilter.MimeType(contentType);
            return mime == Json || mime == "text/json" || mime == "text/x-json" || mime == "text/javascript";
        }

        /// <summary>First Accept entry that is JSON or a registered filter; at a wildcard, or when none fits, the request's Content-Type if registered, else JSON.</summary>
        public static string ResponseContentType(IHttpRequest httpReq, ContentTypeFilter filters)
        {
            foreach (var accept in (httpReq.AcceptTypes ?? new string[0]).SelectMany(a => a.Split(',')))
            {
                var mime = ContentTypeFilter.MimeType(accept);
                if (mime.Contains("*"))
                    break;
                if (IsJson(mime))
                    return Json;
                if (filters.IsRegistered(mime))
                    return mime;
            }
            var requestType = ContentTypeFilter.MimeType(httpReq.ContentType);
            return filters.IsRegistered(requestType) ? requestType : Json;
        }
    }

    /// <summary>Builds the request DTO: body by Content-Type, then query-string, then path variables.</summary>
    internal static class RequestBinder
    {
        public static object Bind(IHttpRequest httpReq, Type requestType, Dictionary<string, string> pathVariables, ContentTypeFilter filters)
        {
            object dto = null;
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var mime = ContentTypeFilter.MimeType(httpReq.ContentType);
            if (httpReq.ContentLength != 0)
            {
                try
                {
                    var deserializer = filters.GetStreamDeserializer(mime);
                    if (deserializer != null)
                    {
                        dto = deserializer(requestType, httpReq.InputStream);
                    }
                    else
                    {
                        var json = httpReq.GetRawBody();
                        if (!string.IsNullOrWhiteSpace(json))
                            dto = JsonSerializer.DeserializeFromString(json, requestType);
                    }
                }
                catch (Exception ex)
                {
                    throw new SerializationException(string.Format("Could not deserialize '{0}' request body into {1}: {2}", mime, requestType.Name, ex.Message), ex);
                }
            }
            if (dto == null)
                dto = Activator.CreateInstance(requestType, true);

            foreach (var key in httpReq.QueryString.AllKeys.Where(k => k != null))
                values[key] = httpReq.QueryString[key];
            foreach (var pair in pathVariables)
                values[pair.Key] = pair.Value;

            var properties = requestType.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                .ToList();
            foreach (var pair in values)
            {
                var property = properties.FirstOrDefault(p => p.Name.Equals(pair.Key, StringComparison.OrdinalIgnoreCase));
                if (property == null)
                    continue;
                try
                {
                    property.SetValue(dto, ConvertValue(pair.Value, property.PropertyType), null);
                }
                catch (Exception ex)
                {
                    throw new SerializationException(string.Format("Unable to bind request: '{0}' is not a valid value for {1}.{2}", pair.Value, requestType.Name, property.Name), ex);
                }
            }
            return dto;
        }

        private static object ConvertValue(string value, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                if (string.IsNullOrEmpty(value))
                    return null;
                type = underlying;
            }
            if (type == typeof(string))
                return value;
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            if (type == typeof(DateTime))
                return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type == typeof(Guid))
                return Guid.Parse(value);
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
            if (typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            return TypeSerializer.DeserializeFromString(value, type);
        }
    }

    internal class ListenerRequest : IHttpRequest
    {
        private readonly HttpListenerRequest request;
        private MemoryStream buffer;
        private string rawBody;
        private NameValueCollection queryString;
        private Dictionary<string, Cookie> cookies;

        public ListenerRequest(HttpListenerRequest request, string basePath)
        {
            this.request = request;
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            var prefix = (basePath ?? "/").TrimEnd('/');
            if (prefix.Length > 0 && path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                path = path.Substring(prefix.Length);
            PathInfo = path.StartsWith("/") ? path : "/" + path;
        }

        public string OperationName { get; set; }

        public string HttpMethod { get { return request.HttpMethod; } }

        public string PathInfo { get; private set; }

        public string AbsoluteUri { get { return request.Url.AbsoluteUri; } }

        public NameValueCollection Headers { get { return request.Headers; } }

        public NameValueCollection QueryString
        {
            get
            {
                if (queryString == null)
                {
                    var parsed = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
                    foreach (var pair in ParseQuery(request.Url.Query))
                        parsed.Add(pair.Key, pair.Value);
                    queryString = parsed;
                }
                return queryString;
            }
        }

        public IDictionary<string, Cookie> Cookies
        {
            get
            {
                if (cookies == null)
                {
                    cookies = new Dictionary<string, Cookie>(StringComparer.OrdinalIgnoreCase);
                    foreach (Cookie cookie in request.Cookies)
                        cookies[cookie.Name] = cookie;
                }
                return cookies;
            }
        }

        public string ContentType { get { return request.ContentType; } }

        public long ContentLength { get { return request.HasEntityBody ? request.ContentLength64 : 0; } }

        public string[] AcceptTypes { get { return request.AcceptTypes ?? new string[0]; } }

        public string ResponseContentType { get; set; }

        public bool UseBufferedStream { get; set; }

        public Stream InputStream
        {
            get { return UseBufferedStream ? Buffer() : request.InputStream; }
        }

        public string GetRawBody()
        {
            if (UseBufferedStream)
                return BodyEncoding.GetString(Buffer().ToArray());
            if (rawBody == null)
                using (var reader = new StreamReader(request.InputStream, BodyEncoding))
                    rawBody = reader.ReadToEnd();
            return rawBody;
        }

        private Encoding BodyEncoding
        {
            get { return (request.ContentType ?? "").IndexOf("charset=", StringComparison.OrdinalIgnoreCase) >= 0 ? request.ContentEncoding : Encoding.UTF8; }
        }

        private MemoryStream Buffer()
        {
            if (buffer == null)
            {
                buffer = new MemoryStream();
                request.InputStream.CopyTo(buffer);
                buffer.Position = 0;
            }
            return buffer;
        }

        /// <summary>"a=1&amp;b=x+y" → (a, 1), (b, "x y"); a leading '?' is skipped.</summary>
        internal static IEnumerable<KeyValuePair<string, string>> ParseQuery(string query)
        {
            foreach (var part in (query ?? "").TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                var key = eq < 0 ? part : part.Substring(0, eq);
                var value = eq < 0 ? "" : part.Substring(eq + 1);
                yield return new KeyValuePair<string, string>(Uri.UnescapeDataString(key.Replace('+', ' ')), Uri.UnescapeDataString(value.Replace('+', ' ')));
            }
        }
    }

    internal class ListenerResponse : IHttpResponse
    {
        private readonly HttpListenerResponse response;

        public ListenerResponse(HttpListenerResponse response)
        {
            this.response = response;
        }

        public int StatusCode
        {
            get { return response.StatusCode; }
            set { response.StatusCode = value; }
        }

        /// <summary>Line breaks are replaced by spaces: the text goes into the status line.</summary>
        public string StatusDescription
        {
            get { return response.StatusDescription; }
            set { response.StatusDescription = (value ?? "").Replace("\r", " ").Replace("\n", " "); }
        }

        public string ContentType
        {
            get { return response.ContentType; }
            set { response.ContentType = value; }
        }

        public void AddHeader(string name, string value)
        {
            if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                response.ContentType = value;
            else
                response.AddHeader(name, value);
        }

        public Stream OutputStream { get { return response.OutputStream; } }

        public void Write(string text)
        {
            WriteBytes(Encoding.UTF8.GetBytes(text));
        }

        internal void WriteBytes(byte[] bytes)
        {
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Close()
        {
            if (IsClosed)
                return;
            IsClosed = true;
            response.Close();
        }

        public bool IsClosed { get; private set; }
    }
}
