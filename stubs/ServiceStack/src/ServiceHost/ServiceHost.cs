// Stand-in for ServiceStack v3 (not served by NuGet): ServiceRunner<TRequest>, the route table
// (ServiceRoutes), the content-type filter registry and the request context, written from the
// project's callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ServiceStack.Common.Web;
using ServiceStack.ServiceInterface.ServiceModel;
using ServiceStack.WebHost.Endpoints;
using ServiceStack.WebHost.Endpoints.Extensions;

namespace ServiceStack.ServiceHost
{
    /// <summary>
    /// Runs one operation: OnBeforeExecute, the service method, OnAfterExecute; an exception from
    /// any of them goes to HandleException, whose return value becomes the response (an exception
    /// thrown from HandleException reaches the host's ExceptionHandler).
    /// </summary>
    public class ServiceRunner<TRequest> : IServiceRunner<TRequest>
    {
        protected readonly IAppHost AppHost;
        protected readonly ActionContext ActionContext;

        public ServiceRunner(IAppHost appHost, ActionContext actionContext)
        {
            AppHost = appHost;
            ActionContext = actionContext;
        }

        public virtual void OnBeforeExecute(IRequestContext requestContext, TRequest request)
        {
        }

        public virtual object OnAfterExecute(IRequestContext requestContext, object response)
        {
            return response;
        }

        public virtual object Execute(IRequestContext requestContext, object instance, TRequest request)
        {
            try
            {
                OnBeforeExecute(requestContext, request);
                var response = ActionContext.ServiceAction(instance, request);
                return OnAfterExecute(requestContext, response);
            }
            catch (Exception ex)
            {
                return HandleException(requestContext, request, ex);
            }
        }

        /// <summary>
        /// The host's ServiceExceptionHandler when set; otherwise the HttpError itself, or an
        /// HttpError with an ErrorResponse and the status of ex.ToStatusCode().
        /// </summary>
        public virtual object HandleException(IRequestContext requestContext, TRequest request, Exception ex)
        {
            if (AppHost != null && AppHost.ServiceExceptionHandler != null)
                return AppHost.ServiceExceptionHandler(requestContext == null ? null : requestContext.Get<IHttpRequest>(), request, ex);
            return ex as HttpError
                   ?? new HttpError(ErrorResponses.From(ex), (HttpStatusCode)ex.ToStatusCode(), ex.GetType().Name, ex.Message);
        }

        public object Process(IRequestContext requestContext, object instance, object request)
        {
            return Execute(requestContext, instance, (TRequest)request);
        }
    }

    internal static class ErrorResponses
    {
        public static ErrorResponse From(Exception ex)
        {
            var httpError = ex as HttpError;
            return new ErrorResponse
            {
                ResponseStatus = new ResponseStatus
                {
                    ErrorCode = httpError != null && httpError.ErrorCode != null ? httpError.ErrorCode : ex.GetType().Name,
                    Message = ex.Message,
                    StackTrace = EndpointHost.DebugMode ? ex.StackTrace : null
                }
            };
        }
    }

    public class ServiceRoutes : IServiceRoutes
    {
        internal readonly List<RestPath> Paths = new List<RestPath>();

        public IServiceRoutes Add(Type requestType, string restPath, string verbs)
        {
            lock (Paths)
                Paths.Add(new RestPath(requestType, restPath, verbs));
            return this;
        }

        /// <summary>The matching path with the most literal segments, or null.</summary>
        internal RestPath Match(string verb, string pathInfo, out Dictionary<string, string> variables)
        {
            var segments = RestPath.Split(pathInfo);
            RestPath best = null;
            variables = null;
            lock (Paths)
                foreach (var path in Paths)
                {
                    Dictionary<string, string> vars;
                    if ((best == null || path.LiteralCount > best.LiteralCount) && path.Matches(verb, segments, out vars))
                    {
                        best = path;
                        variables = vars;
                    }
                }
            return best;
        }
    }

    /// <summary>A route such as "/orders/{Id}/lines": literal segments compared ignoring case, "{Name}" segments bound to DTO properties.</summary>
    internal class RestPath
    {
        private readonly string[] segments;
        private readonly HashSet<string> verbs;

        public RestPath(Type requestType, string path, string verbs)
        {
            RequestType = requestType;
            segments = Split(path);
            LiteralCount = segments.Count(s => !IsVariable(s));
            if (!string.IsNullOrWhiteSpace(verbs) && !verbs.Trim().Equals("ANY", StringComparison.OrdinalIgnoreCase))
                this.verbs = new HashSet<string>(verbs.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
        }

        public Type RequestType { get; private set; }

        public int LiteralCount { get; private set; }

        public static string[] Split(string path)
        {
            return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Any braced segment matches exactly one request segment in this stub. A wildcard such as
        /// "{Path*}" becomes a variable literally named "Path*" and matches one segment only.
        /// ServiceStack instead lets a wildcard route variable take the rest of the path.
        /// </summary>
        private static bool IsVariable(string segment)
        {
            return segment.StartsWith("{") && segment.EndsWith("}");
        }

        public bool Matches(string verb, string[] requestSegments, out Dictionary<string, string> variables)
        {
            variables = null;
            if (requestSegments.Length != segments.Length || (this.verbs != null && !this.verbs.Contains(verb)))
                return false;
            var vars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < segments.Length; i++)
            {
                if (IsVariable(segments[i]))
                    vars[segments[i].Substring(1, segments[i].Length - 2)] = requestSegments[i];
                else if (!string.Equals(segments[i], requestSegments[i], StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            variables = vars;
            return true;
        }
    }

    internal class ContentTypeFilter : IContentTypeFilter
    {
        private readonly ConcurrentDictionary<string, KeyValuePair<StreamSerializerDelegate, StreamDeserializerDelegate>> filters =
            new ConcurrentDictionary<string, KeyValuePair<StreamSerializerDelegate, StreamDeserializerDelegate>>(StringComparer.OrdinalIgnoreCase);

        public void Register(string contentType, StreamSerializerDelegate streamSerializer, StreamDeserializerDelegate streamDeserializer)
        {
            filters[MimeType(contentType)] = new KeyValuePair<StreamSerializerDelegate, StreamDeserializerDelegate>(streamSerializer, streamDeserializer);
        }

        public StreamSerializerDelegate GetStreamSerializer(string contentType)
        {
            KeyValuePair<StreamSerializerDelegate, StreamDeserializerDelegate> entry;
            return contentType != null && filters.TryGetValue(MimeType(contentType), out entry) ? entry.Key : null;
        }

        public StreamDeserializerDelegate GetStreamDeserializer(string contentType)
        {
            KeyValuePair<StreamSerializerDelegate, StreamDeserializerDelegate> entry;
            return contentType != null && filters.TryGetValue(MimeType(contentType), out entry) ? entry.Value : null;
        }

        public bool IsRegistered(string contentType)
        {
            return contentType != null && filters.ContainsKey(MimeType(contentType));
        }

        /// <summary>"application/xml; charset=utf-8" → "application/xml".</summary>
        public static string MimeType(string contentType)
        {
            if (contentType == null)
                return null;
            int semicolon = contentType.IndexOf(';');
            return (semicolon >= 0 ? contentType.Substring(0, semicolon) : contentType).Trim().ToLowerInvariant();
        }
    }

    internal class HttpRequestContext : IRequestContext
    {
        private readonly IHttpRequest httpReq;
        private readonly IHttpResponse httpRes;

        public HttpRequestContext(IHttpRequest httpReq, IHttpResponse httpRes)
        {
            this.httpReq = httpReq;
            this.httpRes = httpRes;
        }

        public T Get<T>() where T : class
        {
            return httpReq as T ?? httpRes as T;
        }

        public string GetHeader(string headerName)
        {
            return httpReq.Headers[headerName];
        }

        public void Dispose()
        {
        }
    }
}
