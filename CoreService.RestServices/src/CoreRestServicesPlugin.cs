/*
 * Plugin whose only job is to supply the REST services module. It declares a dependency on
 * ServiceStackPlugin, can always activate, and does nothing on activation or deactivation.
 */
using System.Collections.Generic;
using Autofac;
using Midetia.Server.Plugins;
using Midetia.Server.ServiceStack.Host;

namespace CoreService.RestServices
{
    [PluginDependency(typeof(ServiceStackPlugin))]
    public class CoreRestServicesPlugin : IPlugin
    {
        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new CoreRestServicesModule();
        }

        public bool CanActivate()
        {
            return true;
        }
    }
}
