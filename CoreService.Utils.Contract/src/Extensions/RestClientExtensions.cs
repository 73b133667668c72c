/*
 * Wraps RestSharp's Execute with log4net logging. Before the call it logs the method and the full
 * URI; after it, the status, outcome, final URI, elapsed time and any transport error. Both bodies
 * are logged at debug level. Truncate caps logged text, and ParserContext and the parser steps
 * reuse it with smaller limits.
 */
using System.Diagnostics;
using System.Linq;
using log4net;
using RestSharp;

namespace CoreService.Utils.Contract.Extensions
{
    public static class RestClientExtensions
    {
        private const int MaxLoggedContent = 20000;
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(RestClientExtensions));

        /// <summary>
        /// Executes the request, logging it and its response (line at info, bodies at debug).
        /// The response is returned as it is, errors included; parser steps judge it.
        /// </summary>
        public static IRestResponse ExecuteWithLogging(this IRestClient client, IRestRequest request)
        {
            Logger.InfoFormat("HTTP request: {0} {1}", request.Method, client.BuildUri(request));
            // Only the first RequestBody parameter is logged; a request with none logs no body
            // line.
            var body = request.Parameters.FirstOrDefault(p => p.Type == ParameterType.RequestBody);
            // Checking IsDebugEnabled first skips the ToString call and the truncation when debug
            // output is off.
            if (body != null && Logger.IsDebugEnabled)
            {
                Logger.Debug("HTTP request body: " + Truncate(body.Value?.ToString()));
            }

            var stopwatch = Stopwatch.StartNew();
            var response = client.Execute(request);
            stopwatch.Stop();

            // The error part is appended only when ErrorMessage is set, so a normal reply ends
            // with the elapsed milliseconds.
            Logger.InfoFormat("HTTP response: {0} {1} ({2}) {3}, {4} ms{5}", (int)response.StatusCode, response.StatusDescription,
                response.ResponseStatus, response.ResponseUri, stopwatch.ElapsedMilliseconds,
                response.ErrorMessage == null ? "" : ", error: " + response.ErrorMessage);
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("HTTP response body: " + Truncate(response.Content));
            }

            return response;
        }

        internal static string Truncate(string text, int max = MaxLoggedContent)
        {
            // Null stays null. Longer text keeps its first max characters plus an ellipsis, so
            // with max 5, "abcdefg" becomes "abcde…".
            return text == null || text.Length <= max ? text : text.Substring(0, max) + "…";
        }
    }
}
