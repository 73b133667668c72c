// Stand-in for ServiceStack v3 (not served by NuGet): IContainerAdapter (ServiceStack.Configuration),
// the string IsNullOrEmpty() extension (ServiceStack.Common) and HttpResult / HttpError
// (ServiceStack.Common.Web), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Net;

namespace ServiceStack.Configuration
{
    /// <summary>Lets another IoC container answer for Funq (Funq.Container.Adapter).</summary>
    public interface IContainerAdapter
    {
        T TryResolve<T>();

        T Resolve<T>();
    }
}

namespace ServiceStack.Common
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}

namespace ServiceStack.Common.Web
{
    /// <summary>A service response with its own status, headers and content type.</summary>
    public class HttpResult
    {
        public HttpResult(object response) : this(response, HttpStatusCode.OK)
        {
        }

        public HttpResult(object response, HttpStatusCode statusCode)
        {
            Response = response;
            StatusCode = statusCode;
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public object Response { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public string StatusDescription { get; set; }

        /// <summary>When set, overrides the content type negotiated from the request.</summary>
        public string ContentType { get; set; }

        public Dictionary<string, string> Headers { get; private set; }

        /// <summary>Sent as the Last-Modified header (RFC 1123, UTC).</summary>
        public DateTime? LastModified { get; set; }
    }

    /// <summary>
    /// An error with an HTTP status, thrown by a service or returned as its response; Response is
    /// the body (an ErrorResponse built from ErrorCode and Message when it is null).
    /// </summary>
    public class HttpError : Exception
    {
        public HttpError(HttpStatusCode statusCode, string errorCode, string errorMessage)
            : this(null, statusCode, errorCode, errorMessage)
        {
        }

        public HttpError(object responseDto, HttpStatusCode statusCode, string errorCode, string errorMessage)
            : base(errorMessage ?? errorCode)
        {
            Response = responseDto;
            StatusCode = statusCode;
            ErrorCode = errorCode;
            Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        public object Response { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        public string ErrorCode { get; set; }

        public string ContentType { get; set; }

        public Dictionary<string, string> Headers { get; private set; }
    }
}
