/*
 * ServiceStack application host that registers services from the assemblies it is given and passes
 * its own setup, along with the Funq container, to an injected configurator.
 */
using System.Reflection;
using Midetia.Server.ServiceStack;
using Funq;
using ServiceStack.WebHost.Endpoints;

namespace Midetia.Server.Web.Host
{
    public class AppHost : AppHostBase
    {
        private readonly IAppHostConfigurator appHostConfigurator;

        public AppHost(IAppHostConfigurator appHostConfigurator, Assembly[] assembliesWithServices) : base("App host", assembliesWithServices)
        {
            this.appHostConfigurator = appHostConfigurator;
        }

        public override void Configure(Container funqContainer)
        {
            // The configurator receives this host and the container it registers into.
            appHostConfigurator.Configure(this, funqContainer);
        }
    }
}
