using System.Net;
using CoreService.Utils.Contract.Exceptions;
using RestSharp;

namespace CoreService.Utils.Contract.RestClient
{
    /// <summary>
    /// An outside REST service failed or answered wrongly: 502 Bad Gateway to our own callers.
    /// </summary>
    public class RestClientException : HttpRuntimeException
    {
        public RestClientException(string messageOrFormat, params object[] args)
            : base(HttpStatusCode.BadGateway, messageOrFormat, args)
        {
        }

        /// <summary>
        /// Logs the response through the context and builds the message from it.
        /// </summary>
        public RestClientException(ParserContext context, IRestResponse response, string message)
            : base(HttpStatusCode.BadGateway, "{0}: {1}", context, message)
        {
            context.LogErrorResponse(response, message);
        }
    }
}
