/*
 * Autofac module that wires the upgrade bookkeeping services to the connection string provider
 * type given as the type argument. The constructor fixes both bookkeeping table names before
 * anything is registered. It keeps them for injection and also pushes them into the static
 * mappings, so it must run before those mappings are used.
 */
using Autofac;
using Autofac.Builder;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.Registrations;
using NHibernate.Dialect;
using Midetia.Server.Upgrader.DatabaseObjects.Mappings;
using Midetia.Server.Upgrader.UpgradeInfos.Mappings;

namespace Midetia.Server.Upgrader.DbMaintenance
{
    internal class DbMaintenanceModule<TConnectionStringProvider> : Module
        where TConnectionStringProvider : IConnectionStringProvider
    {
        private readonly UpgradeTableNames upgradeTableNames;

        public DbMaintenanceModule(string upgradeInfoTableName, string databaseObjectTableName)
        {
            upgradeTableNames = new UpgradeTableNames(upgradeInfoTableName, databaseObjectTableName);
            // The mapping table names are set through static calls, so they are set once at
            // construction rather than inside Load.
            UpgradeInfoMapping.SetTableName(upgradeInfoTableName);
            DatabaseObjectMapping.SetTableName(databaseObjectTableName);
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterDao<TConnectionStringProvider, DbMaintenanceDao>()
                .SingleInstance()
                .As<IDbMaintenanceDao>();

            builder.RegisterType<SqlUpgradeTableNameSetter>()
                .SingleInstance();

            builder.RegisterInstance(upgradeTableNames);

            // PreserveExistingDefaults keeps any validator registered earlier as the default. This
            // one is used only when no other is registered.
            builder.RegisterType<UpgradeDbStructureValidator>()
                .As<IUpgradeDbStructureValidator>()
                .PreserveExistingDefaults();
        }
    }
}
