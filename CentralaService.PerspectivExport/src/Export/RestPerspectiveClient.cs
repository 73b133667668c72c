/*
 * REST client whose base URL joins http, the configured address and the configured port with a
 * colon, so the address must not carry its own scheme or port; senders add the relative paths.
 */
using RestSharp;
using CentralaService.PerspectivExport.Contract.Configuration;

namespace CentralaService.PerspectivExport.Export
{
    public class RestPerspectiveClient : RestClient
    {
        readonly IPerspectivExportConfigurationSection Configuration;

        public RestPerspectiveClient(
            IPerspectivExportConfigurationSection configuration)
            : base(string.Join("", "http://", configuration.PerspectiveServerAddress, ":", configuration.PerspectiveServerPort))
        {
            Configuration = configuration;
        }
    }
}
