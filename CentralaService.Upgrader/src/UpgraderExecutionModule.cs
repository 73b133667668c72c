/*
 * Autofac module that registers upgrade execution and its database storage, both configured
 * through CoreDatabasePropertiesProvider, passing the two names as given.
 */
using Autofac;
using CoreService.Database;
using Midetia.Server.Upgrader;
using Midetia.Server.Upgrader.UpgradeExecution;

namespace CentralaService.Upgrader
{
    internal class UpgraderExecutionModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule(new UpgraderDatabaseModule<CoreDatabasePropertiesProvider>("cs_upgrade_info", "cs_db_object"));
            builder.RegisterModule<UpgradeExecutionModule<CoreDatabasePropertiesProvider>>();
        }
    }
}
