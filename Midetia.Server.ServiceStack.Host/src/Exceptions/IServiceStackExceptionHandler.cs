using System;
using ServiceStack.ServiceHost;

namespace Midetia.Server.ServiceStack.Host.Exceptions
{
    /// <summary>
    /// Turns an exception a service throws into the response; the handler of the most specific
    /// HandledExceptionType is used.
    /// </summary>
    public interface IServiceStackExceptionHandler
    {
        Type HandledExceptionType { get; }

        object Handle(IHttpRequest httpReq, object request, Exception exception);
    }
}
