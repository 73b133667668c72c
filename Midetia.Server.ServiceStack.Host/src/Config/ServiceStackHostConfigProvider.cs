/*
 * Holds the host's listening URL and debug flag, fixed at construction; the plugin reads the URL
 * and the configurator reads the flag.
 */
namespace Midetia.Server.ServiceStack.Host.Config
{
    public class ServiceStackHostConfigProvider : IServiceStackHostConfigProvider
    {
        public ServiceStackHostConfigProvider(string hostUrl, bool debugMode)
        {
            HostUrl = hostUrl;
            DebugMode = debugMode;
        }

        public string HostUrl { get; private set; }

        public bool DebugMode { get; private set; }
    }
}
