/*
 * Creates the upgrade bookkeeping tables and helper database functions, choosing a script set by
 * the NHibernate dialect that the maintenance DAO reports. Each embedded script passes through the
 * name setter for placeholder substitution before the DAO executes it. SQLite, PostgreSQL and
 * Oracle dialects are handled, and any other dialect raises NotSupportedException.
 */
using System;
using NHibernate.Dialect;

namespace Midetia.Server.Upgrader.DbMaintenance
{
    internal class UpgradeDbStructureCreator : IUpgradeDbStructureCreator
    {
        private readonly IDbMaintenanceDao dbMaintenanceDao;
        private readonly SqlUpgradeTableNameSetter nameSetter;

        public UpgradeDbStructureCreator(
            IDbMaintenanceDao dbMaintenanceDao, 
            SqlUpgradeTableNameSetter nameSetter)
        {
            this.dbMaintenanceDao = dbMaintenanceDao;
            this.nameSetter = nameSetter;
        }

        public void CreateStructure()
        {
            if (dbMaintenanceDao.Dialect is SQLiteDialect)
            {
                CreateSQLiteStructure();
                return;
            }

            // The is checks also match subclasses, so any dialect deriving from
            // PostgreSQL81Dialect or Oracle8iDialect takes the same branch.
            if (dbMaintenanceDao.Dialect is PostgreSQL81Dialect)
            {
                CreatePostgresStructure();
                return;
            }

            if (dbMaintenanceDao.Dialect is Oracle8iDialect)
            {
                CreateOracleStructure();
                return;
            }

            throw new NotSupportedException("Database dialect is not supported");
        }

        private void CreateSQLiteStructure()
        {
            ExecuteResourceSql(Resource.SQLiteDatabaseObjectSql);
            ExecuteResourceSql(Resource.SQLiteUpgradeInfoSql);
        }

        private void CreatePostgresStructure()
        {
            ExecuteResourceSql(Resource.PostgresUpgradeInfoSql);
            ExecuteResourceSql(Resource.PostgresDatabaseObjectSql);
            ExecuteResourceSql(Resource.PostgresGetFalseFunction);
            ExecuteResourceSql(Resource.PostgresGetTrueFunction);
            ExecuteResourceSql(Resource.PostgresToDate);
            ExecuteResourceSql(Resource.PostgresToTimestamp);

            // This function is created only when the catalog lists no function of that name. The
            // scripts above run unconditionally.
            if (!FunctionExists("long_string_part"))
            {
                ExecuteResourceSql(Resource.PostgresLongStringPartFunction);
            }
        }

        private void CreateOracleStructure()
        {
            ExecuteResourceSql(Resource.OracleUpgradeInfoSql);
            ExecuteResourceSql(Resource.OracleUpgradeInfoSequenceSql);
            ExecuteResourceSql(Resource.OracleUpgradeInfoTriggerSql);
            ExecuteResourceSql(Resource.OracleDatabaseObjectSql);
            ExecuteResourceSql(Resource.OracleDatabaseObjectSequenceSql);
            ExecuteResourceSql(Resource.OracleDatabaseObjectTriggerSql);
            ExecuteResourceSql(Resource.OracleCreateGetFalseFunction);
            ExecuteResourceSql(Resource.OracleCreateGetTrueFunction);

            if (!FunctionExists("long_string_part"))
            {
                ExecuteResourceSql(Resource.OracleLongStringPartFunction);
            }
        }

        /// <summary>
        /// Every script goes through placeholder substitution first, so scripts can refer to tokens
        /// such as $upgrade_info$.
        /// </summary>
        private void ExecuteResourceSql(string resourceSql)
        {
            var sql = nameSetter.SetNames(resourceSql);
            dbMaintenanceDao.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Counts catalog entries with the given name. PostgreSQL keeps unquoted identifiers in
        /// lower case in pg_proc, and Oracle keeps them in upper case in user_objects, which is why
        /// the name is converted. Any other dialect throws, but SQLite never reaches this method.
        /// </summary>
        private bool FunctionExists(string functionName)
        {
            if (dbMaintenanceDao.Dialect is PostgreSQL81Dialect)
            {
                return dbMaintenanceDao.ExecuteScalar(
                    string.Format("select count(1) from pg_proc where proname = '{0}'", functionName.ToLower())) > 0;
            }

            if (dbMaintenanceDao.Dialect is Oracle8iDialect)
            {
                return dbMaintenanceDao.ExecuteScalar(
                    string.Format("select count(1) from user_objects where object_type = 'FUNCTION' and object_name = '{0}'", 
                    functionName.ToUpper())) > 0;
            }

            throw new NotSupportedException("Database is not supported");
        }
    }
}
