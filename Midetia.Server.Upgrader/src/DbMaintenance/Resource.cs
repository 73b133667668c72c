/*
 * Looks up the upgrader's SQL texts by name in the embedded resource set
 * Midetia.Server.Upgrader.DbMaintenance.Resource of this assembly. Each property passes its own
 * name to ResourceManager.GetString, so it must match a resource key exactly. A missing key gives
 * null rather than an exception. Lookups use the current UI culture. The strings cover SQLite,
 * PostgreSQL and Oracle: upgrade-info and database-object table scripts, Oracle sequences and
 * triggers, and helper functions.
 */
using System.Resources;

namespace Midetia.Server.Upgrader.DbMaintenance
{
    /// <summary>
    /// The SQL strings of Resource.resx.
    /// </summary>
    internal static class Resource
    {
        private static readonly ResourceManager Manager =
            new ResourceManager("Midetia.Server.Upgrader.DbMaintenance.Resource", typeof(Resource).Assembly);

        /// <summary>
        /// Because each key comes from nameof, renaming a property also requires renaming its resx
        /// entry, or the lookup returns null.
        /// </summary>
        private static string Get(string name) => Manager.GetString(name);

        internal static string SQLiteUpgradeInfoSql => Get(nameof(SQLiteUpgradeInfoSql));
        internal static string SQLiteDatabaseObjectSql => Get(nameof(SQLiteDatabaseObjectSql));
        internal static string PostgresUpgradeInfoSql => Get(nameof(PostgresUpgradeInfoSql));
        internal static string PostgresDatabaseObjectSql => Get(nameof(PostgresDatabaseObjectSql));
        internal static string PostgresGetFalseFunction => Get(nameof(PostgresGetFalseFunction));
        internal static string PostgresGetTrueFunction => Get(nameof(PostgresGetTrueFunction));
        internal static string PostgresToDate => Get(nameof(PostgresToDate));
        internal static string PostgresToTimestamp => Get(nameof(PostgresToTimestamp));
        internal static string PostgresLongStringPartFunction => Get(nameof(PostgresLongStringPartFunction));
        internal static string OracleUpgradeInfoSql => Get(nameof(OracleUpgradeInfoSql));
        internal static string OracleUpgradeInfoSequenceSql => Get(nameof(OracleUpgradeInfoSequenceSql));
        internal static string OracleUpgradeInfoTriggerSql => Get(nameof(OracleUpgradeInfoTriggerSql));
        internal static string OracleDatabaseObjectSql => Get(nameof(OracleDatabaseObjectSql));
        internal static string OracleDatabaseObjectSequenceSql => Get(nameof(OracleDatabaseObjectSequenceSql));
        internal static string OracleDatabaseObjectTriggerSql => Get(nameof(OracleDatabaseObjectTriggerSql));
        internal static string OracleCreateGetFalseFunction => Get(nameof(OracleCreateGetFalseFunction));
        internal static string OracleCreateGetTrueFunction => Get(nameof(OracleCreateGetTrueFunction));
        internal static string OracleLongStringPartFunction => Get(nameof(OracleLongStringPartFunction));
        internal static string OracleCreateIdTriggerSql => Get(nameof(OracleCreateIdTriggerSql));
    }
}
