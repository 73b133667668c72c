using System;
using CoreService.Utils.Contract;
using CoreService.Utils.Contract.Exceptions;
using Midetia.Server.ServiceStack.Host.Exceptions;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;

namespace CoreService.RestServices
{
    /// <summary>
    /// Maps an HttpRuntimeException, or a subtype picked by T, to an ErrorDto sent with the
    /// exception's own status code and description.
    /// </summary>
    class HttpRuntimeExceptionHandler<T> : IServiceStackExceptionHandler where T:HttpRuntimeException
    {
        public Type HandledExceptionType
        {
            get { return typeof (T); }
        }

        public object Handle(IHttpRequest httpReq, object request, Exception baseException)
        {
            // The cast assumes the host only routes exceptions of HandledExceptionType here;
            // anything else throws InvalidCastException.
            HttpRuntimeException exc = (HttpRuntimeException)baseException;
            HttpResult result = new HttpResult(new ErrorDto { Code = exc.ErrorCode, Message = exc.ErrorMessage }, exc.StatusCode );
            result.StatusDescription = exc.StatusDescription;
            return result;
        }
    }
}
