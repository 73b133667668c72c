/*
 * Plugin that contributes the core database and setup Autofac modules and, on activation, blocks
 * until the core database answers a test query. Its dependency attributes name the generic
 * database, Oracle and core service plugins. Deactivate does nothing, and CanActivate accepts
 * unconditionally.
 */
using System.Collections.Generic;
using Autofac;
using Autofac.Core;
using CoreService.Database.Contract;
using CoreService.Database.Setup;
using CoreService.Utils;
using Midetia.Server.Database;
using Midetia.Server.Database.GenericDatabase;
using Midetia.Server.Database.Oracle;
using Midetia.Server.Plugins;
using Spring.Data.NHibernate.Generic;

namespace CoreService.Database
{
    [PluginDependency(typeof(DatabasePlugin))]
    [PluginDependency(typeof(OracleDatabasePlugin))]
    [PluginDependency(typeof(CoreServicePlugin))]
    public class CoreDatabasePlugin : IPlugin
    {
        public void Activate(ILifetimeScope scope)
        {
            // The HibernateTemplate parameter is supplied again at resolve time, pointing at the
            // core database's template. Activate does not return until WaitForConnection either
            // succeeds or throws.
            scope.Resolve<IDeferredDbConnectionHandler>(
                new ResolvedParameter(
                    (info, context) => info.ParameterType == typeof(HibernateTemplate),
                    (info, context) => context.Resolve<GenericHibernateTemplate<CoreDatabasePropertiesProvider>>()))
                .WaitForConnection();
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new CoreDatabaseModule();
            yield return new SetupModule();
        }

        public bool CanActivate()
        {
            return true;
        }
    }
}
