/*
 * Plugs the extended configuration registrations into the host and declares the companies plugin
 * as a dependency, since the homestore expander resolves ICompaniesDao. Activation and
 * deactivation do nothing.
 */
using System.Collections.Generic;
using Autofac;
using CentralaService.Companies;
using Midetia.Server.Plugins;

namespace CentralaService.ExtendedConfiguration
{
    [PluginDependency(typeof(CompaniesPlugin))]
    public class ExtendedConfigurationPlugin : IPlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new ExtendedConfigurationModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        public void Activate(ILifetimeScope scope) { }

        public void Deactivate(ILifetimeScope scope) { }
    }
}
