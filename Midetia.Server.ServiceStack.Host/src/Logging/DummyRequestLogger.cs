/*
 * Meets ServiceStack's request-logger contract without recording anything. The settings properties
 * only store what is assigned and affect nothing. Log discards every call. GetLatestLogs returns a
 * new empty list for any take value, null included.
 */
using System;
using System.Collections.Generic;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface.ServiceModel;

namespace Midetia.Server.ServiceStack.Host.Logging
{
    /// <summary>
    /// A request logger that keeps nothing.
    /// </summary>
    public class DummyRequestLogger : IRequestLogger
    {
        public bool EnableSessionTracking { get; set; }

        public bool EnableRequestBodyTracking { get; set; }

        public bool EnableResponseTracking { get; set; }

        public bool EnableErrorTracking { get; set; }

        public string[] RequiredRoles { get; set; }

        public Type[] ExcludeRequestDtoTypes { get; set; }

        public Type[] HideRequestBodyForRequestDtoTypes { get; set; }

        public void Log(IRequestContext requestContext, object requestDto, object response, TimeSpan elapsed)
        {
        }

        public List<RequestLogEntry> GetLatestLogs(int? take)
        {
            return new List<RequestLogEntry>();
        }
    }
}
