/*
 * Autofac module registering the upgrade ordering provider and this executor as singletons. The
 * executor's DAO, validator and creator are not registered here, so other modules must supply
 * them.
 */
using Autofac;
using Midetia.Server.Upgrader.UpgradeExecution;

namespace Midetia.Server.Upgrader.NonRelationalDbMaintenance
{
    public class NonRelationalDatabaseUpgradeModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<OrderedExecutableUpgradeProvider>()
                .As<IOrderedExecutableUpgradeProvider>()
                .SingleInstance();

            builder.RegisterType<NonRelationalDatabaseUpgradeExecutor>()
                .As<IUpgradeExecutor>()
                .SingleInstance();
        }
    }
}
