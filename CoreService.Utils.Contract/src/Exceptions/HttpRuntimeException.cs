using System.Net;
using System.Text.RegularExpressions;

namespace CoreService.Utils.Contract.Exceptions
{
    /// <summary>
    /// A RuntimeException answered with its own HTTP status (400 Bad Request unless given).
    /// </summary>
    public class HttpRuntimeException : RuntimeException
    {
        public HttpRuntimeException(string messageOrFormat, params object[] args)
            : this(HttpStatusCode.BadRequest, messageOrFormat, args)
        {
        }

        public HttpRuntimeException(HttpStatusCode statusCode, string messageOrFormat, params object[] args)
            : base(messageOrFormat, args)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// Reason phrase for the status line, e.g. "Bad Request".
        /// </summary>
        public string StatusDescription => Regex.Replace(StatusCode.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
    }
}
