using System.Collections.Generic;
using Autofac;
using CentralaService.Database.Oracle;
using CentralaService.Users;
using Midetia.Server.Plugins;

namespace CentralaService.Companies
{
    /// <summary>
    /// Plugin rejestrujący usługi obsługi Companies.
    /// </summary>
    [PluginDependency(typeof(OracleDatabasePlugin))]
    // The mappings reference User, whose mapping is in the Users plugin's assembly.
    [PluginDependency(typeof(UsersPlugin))]
    public class CompaniesPlugin : IPlugin
    {
        /// <summary>
        /// Supplies the module that registers ICompaniesDao; the plugin declares a dependency on
        /// the Oracle database plugin.
        /// </summary>
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new CompaniesModule();
        }

        /// <summary>
        /// Activation has no precondition here.
        /// </summary>
        public bool CanActivate()
        {
            return true;
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public void Activate(ILifetimeScope scope)
        {
        }
    }
}
