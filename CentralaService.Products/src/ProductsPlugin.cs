/*
 * Plugs the products services into the host. It hands ProductsModule to the container, reports
 * that it can always activate, and does nothing on activation or deactivation.
 */
using System.Collections.Generic;
using Autofac;
using CentralaService.Database.Oracle;
using CentralaService.Users;
using Midetia.Server.Plugins;

namespace CentralaService.Products
{
    [PluginDependency(typeof(OracleDatabasePlugin))]
    // The mappings reference User, whose mapping is in the Users plugin's assembly.
    [PluginDependency(typeof(UsersPlugin))]
    public class ProductsPlugin : IPlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            // Only ProductsModule is yielded, so every service this plugin adds comes from that
            // module's registrations.
            yield return new ProductsModule();
        }


        public bool CanActivate()
        {
            return true;
        }

        public void Activate(ILifetimeScope scope)
        {

        }

        public void Deactivate(ILifetimeScope scope)
        {

        }
    }
}
