// Stand-in for ServiceStack v3 (not served by NuGet): error DTOs and RequestLogEntry
// (ServiceStack.ServiceInterface.ServiceModel) and RequestLogsFeature
// (ServiceStack.ServiceInterface.Admin), written from the project's callers.
using ServiceStack.ServiceHost;
using ServiceStack.WebHost.Endpoints;

namespace ServiceStack.ServiceInterface.ServiceModel
{
    public class ResponseStatus
    {
        public string ErrorCode { get; set; }

        public string Message { get; set; }

        public string StackTrace { get; set; }
    }

    /// <summary>Body written for errors that carry no response of their own.</summary>
    public class ErrorResponse
    {
        public ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>Named by IRequestLogger.GetLatestLogs only.</summary>
    public class RequestLogEntry
    {
    }
}

namespace ServiceStack.ServiceInterface.Admin
{
    /// <summary>Registers RequestLogger with the host, which then calls its Log once per routed request.</summary>
    public class RequestLogsFeature : IPlugin
    {
        public IRequestLogger RequestLogger { get; set; }

        public void Register(IAppHost appHost)
        {
            if (RequestLogger != null)
                appHost.Register(RequestLogger);
        }
    }
}
