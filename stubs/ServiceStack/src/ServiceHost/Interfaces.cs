// Stand-in for ServiceStack v3 (not served by NuGet): the ServiceStack.ServiceHost contracts the
// project's services, loggers and serializers use (IService, IRequestContext, IHttpRequest,
// IHttpResponse, IRequestLogger, content-type filters, routes, service runners).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using ServiceStack.ServiceInterface.ServiceModel;

namespace ServiceStack.ServiceHost
{
    /// <summary>Marks a service class; its public Get/Post/Put/Delete/Patch/Any(TRequest) methods are the operations.</summary>
    public interface IService
    {
    }

    /// <summary>The host sets RequestContext on the service instance before calling it.</summary>
    public interface IRequiresRequestContext
    {
        IRequestContext RequestContext { get; set; }
    }

    public interface IRequestContext : IDisposable
    {
        /// <summary>The IHttpRequest or IHttpResponse of the call (null for anything else).</summary>
        T Get<T>() where T : class;

        string GetHeader(string headerName);
    }

    public interface IHttpRequest
    {
        /// <summary>Name of the request DTO type, once the route is known.</summary>
        string OperationName { get; }

        string HttpMethod { get; }

        /// <summary>Path below the host's base URL, starting with '/'.</summary>
        string PathInfo { get; }

        string AbsoluteUri { get; }

        NameValueCollection Headers { get; }

        NameValueCollection QueryString { get; }

        IDictionary<string, Cookie> Cookies { get; }

        string ContentType { get; }

        /// <summary>0 without a body, -1 when the length is not known (chunked).</summary>
        long ContentLength { get; }

        string[] AcceptTypes { get; }

        /// <summary>Content type chosen for the response (set by the host from Accept / Content-Type).</summary>
        string ResponseContentType { get; set; }

        /// <summary>When true the body is read into memory, so GetRawBody and InputStream can both be used.</summary>
        bool UseBufferedStream { get; set; }

        Stream InputStream { get; }

        string GetRawBody();
    }

    public interface IHttpResponse
    {
        int StatusCode { get; set; }

        string StatusDescription { get; set; }

        string ContentType { get; set; }

        void AddHeader(string name, string value);

        Stream OutputStream { get; }

        void Close();

        bool IsClosed { get; }
    }

    public interface IRequestLogger
    {
        bool EnableSessionTracking { get; set; }

        bool EnableRequestBodyTracking { get; set; }

        bool EnableResponseTracking { get; set; }

        bool EnableErrorTracking { get; set; }

        string[] RequiredRoles { get; set; }

        Type[] ExcludeRequestDtoTypes { get; set; }

        Type[] HideRequestBodyForRequestDtoTypes { get; set; }

        void Log(IRequestContext requestContext, object requestDto, object response, TimeSpan elapsed);

        List<RequestLogEntry> GetLatestLogs(int? take);
    }

    public delegate void StreamSerializerDelegate(IRequestContext requestContext, object dto, Stream outputStream);

    public delegate object StreamDeserializerDelegate(Type type, Stream fromStream);

    /// <summary>Serializers by content type (JSON is built in, through ServiceStack.Text).</summary>
    public interface IContentTypeFilter
    {
        void Register(string contentType, StreamSerializerDelegate streamSerializer, StreamDeserializerDelegate streamDeserializer);
    }

    public interface IServiceRoutes
    {
        /// <summary>verbs: comma-separated list such as "GET" or "GET,POST"; null or "ANY" for all.</summary>
        IServiceRoutes Add(Type requestType, string restPath, string verbs);
    }

    public delegate object ActionInvokerFn(object instance, object request);

    /// <summary>One operation: the request type, the service class and the method the verb selects.</summary>
    public class ActionContext
    {
        public ActionInvokerFn ServiceAction { get; set; }
    }

    public interface IServiceRunner
    {
        object Process(IRequestContext requestContext, object instance, object request);
    }

    public interface IServiceRunner<TRequest> : IServiceRunner
    {
    }
}
