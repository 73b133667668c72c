/*
 * Carries the caller's application abbreviation, module and service name through the parser steps,
 * which pass it to every RestClientException they throw. It also logs a failed response with that
 * context.
 */
using log4net;
using RestSharp;

namespace CoreService.Utils.Contract.RestClient
{
    /// <summary>
    /// Who called which service; used for log lines and error messages.
    /// </summary>
    public class ParserContext
    {
        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(ParserContext));

        public string AppAbbreviation { get; set; }
        public ModuleInfo ModuleInfo { get; set; }
        public string ServiceName { get; set; }

        public override string ToString()
        {
            // For example "[CS] CS.DocumentsService -> Export", where Export is the ServiceName.
            return $"[{AppAbbreviation}] {ModuleInfo} -> {ServiceName}";
        }

        public void LogErrorResponse(IRestResponse response, string message)
        {
            // Every response read uses ?., so a null response still logs with empty fields. The
            // int? cast keeps a missing status null, and the body is cut to 2000 characters.
            Logger.ErrorFormat("{0}: {1}; response: {2} {3} {4} ({5}), content type [{6}], error [{7}], content: {8}",
                this, message, response?.ResponseUri, (int?)response?.StatusCode, response?.StatusDescription,
                response?.ResponseStatus, response?.ContentType, response?.ErrorMessage,
                Extensions.RestClientExtensions.Truncate(response?.Content, 2000));
        }
    }
}
