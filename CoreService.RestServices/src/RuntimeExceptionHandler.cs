/*
 * Turns a RuntimeException, or the subtype chosen by T, into an ErrorDto that carries the
 * exception's code and message.
 */
using System;
using System.Net;
using CoreService.Utils.Contract;
using CoreService.Utils.Contract.Exceptions;
using Midetia.Server.ServiceStack.Host.Exceptions;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;

namespace CoreService.RestServices
{
    internal class RuntimeExceptionHandler<T> : IServiceStackExceptionHandler where T : RuntimeException
    {
        public Type HandledExceptionType
        {
            get { return typeof(T); }
        }

        public object Handle(IHttpRequest httpReq, object request, Exception baseException)
        {
            // Throws InvalidCastException if it is given an exception that is not a
            // RuntimeException.
            RuntimeException exc = (RuntimeException)baseException;
            // The status is always 500 and no custom status description is set.
            return new HttpResult(new ErrorDto { Code = exc.ErrorCode, Message = exc.ErrorMessage }, HttpStatusCode.InternalServerError);
        }
    }
}
