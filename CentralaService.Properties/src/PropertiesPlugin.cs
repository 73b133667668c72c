/*
 * Plugin that adds the properties DAO registration to the server and declares OracleDatabasePlugin
 * as a dependency through its attribute. PropertiesModule is its only Autofac module, it can
 * always be activated, and its activation and deactivation do nothing with the scope they are
 * given.
 */
using Autofac;

using CentralaService.Database.Oracle;

using Midetia.Server.Plugins;

using System.Collections.Generic;


namespace CentralaService.Properties
{

    /// <summary>
    /// Wtyczka serwera centrali, wtyczka zawiera funkcjonalności obsługi
    /// właściwości systemu centrali.
    /// </summary>
    [PluginDependency(typeof(OracleDatabasePlugin))]
    public class PropertiesPlugin : IPlugin
    {

        #region Implementation of IPlugin

        /// <summary>
        /// Being an iterator, each enumeration yields a new PropertiesModule instance.
        /// </summary>
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new PropertiesModule();
        }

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

        #endregion Implementation of IPlugin
    }
}
