/*
 * Autofac module that registers the core database's connection wait handler, the
 * configuration-provider wrapper and the connection-settings providers.
 */
using Autofac;
using CoreService.Database.Config;
using CoreService.Database.Contract;
using CoreService.Database.DbMonitor;
using CoreService.Utils.Contract.Config;

namespace CoreService.Database
{
    public class CoreDatabaseModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            DbMonitorActivator.RegisterTo(builder);
            // Open generic registration lets any HbmDisablingConfigurationProviderWrapper<T> be
            // resolved, including the Oracle one named in RegisterDatabase.
            builder.RegisterGeneric(typeof(HbmDisablingConfigurationProviderWrapper<>)).AsSelf();
            // RegisterDao gives its HibernateTemplate parameter the core database's template.
            builder.RegisterDao<DeferredDbConnectionHandler>().As<IDeferredDbConnectionHandler>();
            builder.RegisterType<DatabaseConnectionParametersProvider>();
            builder.RegisterType<FileDatabasePropertiesProvider>();
            builder.RegisterType<MarketSetupVariablesExpander>().As<IVariableTypeExpander>().SingleInstance();
        }
    }
}
