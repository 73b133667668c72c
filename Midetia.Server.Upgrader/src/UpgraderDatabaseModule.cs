/*
 * Autofac module wiring the upgrader's database access for the connection string provider type
 * given as the generic argument. It first registers the maintenance module with the upgrade info
 * and database object table names. It then registers the two DAOs and the table factory as single
 * instances. The parameterless constructor uses the mappings' default table names,
 * "database_object" for database objects.
 */
using Autofac;
using Midetia.Server.Database;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.Registrations;
using Midetia.Server.Upgrader.DatabaseObjects;
using Midetia.Server.Upgrader.DatabaseObjects.Mappings;
using Midetia.Server.Upgrader.DbMaintenance;
using Midetia.Server.Upgrader.DbTables;
using Midetia.Server.Upgrader.UpgradeInfos;
using Midetia.Server.Upgrader.UpgradeInfos.Mappings;
using Module = Autofac.Module;

namespace Midetia.Server.Upgrader
{
    public class UpgraderDatabaseModule<TConnectionStringProvider> : Module where TConnectionStringProvider : IConnectionStringProvider
    {
        private readonly string upgradeInfoTableName;
        private readonly string databaseObjectTableName;

        public UpgraderDatabaseModule()
              : this(UpgradeInfoMapping.DefaultTableName, DatabaseObjectMapping.DefaultTableName)
        {
        }

        public UpgraderDatabaseModule(string upgradeInfoTableName, string databaseObjectTableName)
        {
            this.upgradeInfoTableName = upgradeInfoTableName;
            this.databaseObjectTableName = databaseObjectTableName;
        }

        #region Overrides of Module

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule(new DbMaintenanceModule<TConnectionStringProvider>(upgradeInfoTableName, databaseObjectTableName));

            builder.RegisterDao<TConnectionStringProvider, DatabaseObjectDao>()
                .SingleInstance()
                .As<IDatabaseObjectDao>();

            builder.RegisterDao<TConnectionStringProvider, UpgradeInfoDao>()
                .SingleInstance()
                .As<IUpgradeInfoDao>();

            // Registered only as its own type, so consumers resolve DbTableFactory directly rather
            // than through an interface.
            builder.RegisterDao<TConnectionStringProvider, DbTableFactory>().SingleInstance();
        }

        #endregion
    }
}
