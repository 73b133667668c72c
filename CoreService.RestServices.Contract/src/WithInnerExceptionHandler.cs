/*
 * ServiceStack exception handler for the exception type given at construction. It answers with a
 * fixed HTTP status and an ExtendedErrorResponse body that includes inner exceptions.
 */
using System;
using System.Net;
using Midetia.Server.ServiceStack.Host.Exceptions;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;

namespace CoreService.RestServices.Contract
{
    public class WithInnerExceptionHandler : IServiceStackExceptionHandler
    {
        private readonly HttpStatusCode _httpStatusCode;

        public WithInnerExceptionHandler(Type handledExceptionType, HttpStatusCode httpStatusCode)
        {
            HandledExceptionType = handledExceptionType;
            _httpStatusCode = httpStatusCode;
        }

        public Type HandledExceptionType { get; private set; }

        public object Handle(IHttpRequest httpReq, object request, Exception exception)
        {
            // The exception's type name is passed as the error code. The body comes from
            // ExtendedErrorResponseUtils, so whether stack traces appear follows debug mode.
            return new HttpError(ExtendedErrorResponseUtils.FromException(exception), _httpStatusCode, exception.GetType().Name, null);
        }
    }
}
