/*
 * Registers the Oracle database services as a plugin that depends on DatabasePlugin. It
 * contributes one Autofac module, can always be activated and does nothing on activation or
 * deactivation.
 */
namespace Midetia.Server.Database.Oracle
{
    using System.Collections.Generic;
    using Autofac;
    using NHibernate;
    using NHibernate.Cfg;
    using NHibernate.Event;
    using Spring.Transaction.Interceptor;
    using Midetia.Server.Plugins;
    using Midetia.Server.Database;

    [PluginDependency(typeof(DatabasePlugin))]
    public class OracleDatabasePlugin : IPlugin
    {
        public void Activate(ILifetimeScope scope) { }

        public void Deactivate(ILifetimeScope scope) { }

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new OracleDatabaseModule();
        }

        public bool CanActivate()
        {
            return true;
        }
    }
}
