/*
 * Registers the upgrade-execution services for one database, chosen by the
 * TConnectionStringProvider type argument. UpgradeExecutor and UpgradeTools take a
 * TransactionTemplate. The parameter predicate matches that exact type and supplies
 * GenericTransactionTemplate<TConnectionStringProvider> from the container instead, so both work
 * on this database whatever else is registered as TransactionTemplate. Both are built anew per
 * resolve, while the upgrade provider, the resource object provider and the modules-allowed
 * repository are shared singletons.
 */
using Autofac;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.GenericDatabase;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DatabaseObjects;
using Midetia.Server.Upgrader.DbMaintenance;
using Spring.Transaction.Support;
using Module = Autofac.Module;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    /// <summary>
    /// The upgrade executor and the tools the upgrades get, on the database of TConnectionStringProvider
    /// (whose DAOs UpgraderDatabaseModule registers). Each gets its own transaction template of that database.
    /// </summary>
    public class UpgradeExecutionModule<TConnectionStringProvider> : Module
        where TConnectionStringProvider : IConnectionStringProvider
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<OrderedExecutableUpgradeProvider>().As<IOrderedExecutableUpgradeProvider>().SingleInstance();
            builder.RegisterType<UpgradeExecutor>().As<IUpgradeExecutor>()
                .WithParameter((p, c) => p.ParameterType == typeof(TransactionTemplate),
                               (p, c) => c.Resolve<GenericTransactionTemplate<TConnectionStringProvider>>());
            builder.RegisterType<UpgradeTools>().As<IUpgradeTools>()
                .WithParameter((p, c) => p.ParameterType == typeof(TransactionTemplate),
                               (p, c) => c.Resolve<GenericTransactionTemplate<TConnectionStringProvider>>());
            builder.RegisterType<UpgradeDbStructureCreator>().As<IUpgradeDbStructureCreator>();
            builder.RegisterType<ResourceDatabaseObjectProvider>().As<IDatabaseObjectProvider>().SingleInstance();
            // Registered as its own type only, so consumers must depend on the concrete class.
            builder.RegisterType<ModulesAllowedForInstallationRepository>().SingleInstance();
        }
    }
}
