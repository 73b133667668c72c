/*
 * Adds OracleDatabaseModule to the container and declares a dependency on CoreDatabasePlugin. It
 * can always activate, and it does nothing on activation or deactivation.
 */
using System.Collections.Generic;
using Autofac;
using CoreService.Database;
using Midetia.Server.Plugins;

namespace CentralaService.Database.Oracle
{
    [PluginDependency(typeof(CoreDatabasePlugin))]
    public class OracleDatabasePlugin : IPlugin
    {
        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetAutofacModules()
        {
            // Because this method uses yield, each enumeration builds a new module instance.
            yield return new OracleDatabaseModule();
        }

        public bool CanActivate()
        {
            return true;
        }
    }
}
