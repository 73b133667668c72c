/*
 * Predicates over a RestSharp response for use as rules of the checking steps. One requires a 2xx
 * status with a body, and two test for an XML or JSON media type.
 */
using System;
using System.Linq;
using RestSharp;

namespace CoreService.Utils.Contract.RestClient
{
    public static class ParserUtils
    {
        /// <summary>
        /// 2xx status and a non-empty body.
        /// </summary>
        public static bool IsSuccessCodeWithContent(IRestResponse response)
        {
            // The int cast compares codes that have no named enum value too; a status of 0 fails
            // the range test.
            var code = (int)response.StatusCode;
            return code >= 200 && code < 300 && !string.IsNullOrEmpty(response.Content);
        }

        public static bool IsXmlContentType(IRestResponse response)
        {
            return IsMediaType(response, "application/xml", "text/xml", "+xml");
        }

        public static bool IsJsonContentType(IRestResponse response)
        {
            return IsMediaType(response, "application/json", "text/json", "+json");
        }

        private static bool IsMediaType(IRestResponse response, string type1, string type2, string suffix)
        {
            // Parameters after ';' are dropped and case is ignored, so "Application/JSON;
            // charset=utf-8" matches. The suffix test also accepts types such as
            // "application/problem+json", and a null ContentType becomes empty and matches
            // nothing.
            var mediaType = (response.ContentType ?? "").Split(';').First().Trim();
            return mediaType.Equals(type1, StringComparison.OrdinalIgnoreCase)
                   || mediaType.Equals(type2, StringComparison.OrdinalIgnoreCase)
                   || mediaType.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
