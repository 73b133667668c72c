/*
 * Writes each request's absolute URI, operation name, headers and raw body to the debug log.
 * ServiceStack's request-logs feature calls Log. ReadRequestBody caps a large body before it is
 * written. GetLatestLogs keeps nothing, so the feature has no entries to return.
 */
using System;
using System.Collections.Generic;
using CoreService.Utils.Contract;
using log4net;
using ServiceStack.Common;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface.Admin;
using ServiceStack.ServiceInterface.ServiceModel;

namespace CoreService.RestServices
{
    public class CoreRequestLogger : IRequestLogger
    {
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(CoreRequestLogger));

        public void Log(IRequestContext requestContext, object requestDto, object response, TimeSpan elapsed)
        {
            var httpReq = requestContext.Get<IHttpRequest>();
            
            // Headers are trimmed so that no blank space comes before the body line that may
            // follow.
            var loggerPrefix = String.Format(
                "Request Uri: {0}\nOperation-Name: {1}\n{2}",
                httpReq.AbsoluteUri,
                httpReq.OperationName, 
                httpReq.Headers.ToString().Trim()
                );

            // The body is read once for this check and read again for the log line. Both reads
            // pass through the same 20000-character cap.
            if (ReadRequestBody(httpReq).IsNullOrEmpty())
            {
                // With no body the prefix is logged as it is, not as a format string.
                Logger.Debug(loggerPrefix);
            }
            else
            {
                Logger.DebugFormat(
                    "{0}\nRaw body:\n{1}",
                    loggerPrefix, ReadRequestBody(httpReq)
                );
            }
        }

        /// <summary>
        /// Always returns a new empty list, whatever take is, because no entries are stored.
        /// </summary>
        public List<RequestLogEntry> GetLatestLogs(int? take)
        {
            return new List<RequestLogEntry> { };
        }

        public bool EnableSessionTracking { get; set; }
        public bool EnableRequestBodyTracking { get; set; }
        public bool EnableResponseTracking { get; set; }
        public bool EnableErrorTracking { get; set; }
        public string[] RequiredRoles { get; set; }
        public Type[] ExcludeRequestDtoTypes { get; set; }
        public Type[] HideRequestBodyForRequestDtoTypes { get; set; }

        public IHttpRequest HttpRequest { get; set; }

        private static string ReadRequestBody(IHttpRequest httpReq)
        {
            var requestBodyString = httpReq.GetRawBody();

            // The cap counts characters, not bytes. For example, a 25000-character body keeps its
            // first 20000 characters, followed by the truncation note.
            if (requestBodyString.Length > 20000)
            {
                requestBodyString = requestBodyString.Substring(0, 20000) + "\nand more... (request body was truncated)";
            }

            return requestBodyString;
        }
    }
}
