/*
 * Converts an exception into an ExtendedErrorResponse, copying its type name and message and
 * turning the inner-exception chain into nested statuses.
 */
using System;
using ServiceStack.WebHost.Endpoints;

namespace CoreService.RestServices.Contract
{
    public static class ExtendedErrorResponseUtils
    {
        public static ExtendedErrorResponse FromException(Exception exception)
        {
            return new ExtendedErrorResponse
            {
                ResponseStatus = GetResponseStatus(exception)
            };
        }

        /// <summary>
        /// Recurses once per inner exception, so the nesting depth matches the chain. Stack traces
        /// are included only while ServiceStack debug mode is on.
        /// </summary>
        private static ExtendedResponseStatus GetResponseStatus(Exception exception)
        {
            return new ExtendedResponseStatus
            {
                ErrorCode = exception.GetType().Name,
                Message = exception.Message,
                StackTrace = EndpointHost.DebugMode ? exception.StackTrace : null,
                InnerException = exception.InnerException == null ? null : GetResponseStatus(exception.InnerException)
            };
        }
    }
}
