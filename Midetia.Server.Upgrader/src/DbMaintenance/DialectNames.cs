using NHibernate.Dialect;

namespace Midetia.Server.Upgrader.DbMaintenance
{
    internal static class DialectNames
    {
        /// <summary>
        /// PostgreSQL folds unquoted names to lower case where Oracle folds them to upper case, and SQL and
        /// mappings name the tables unquoted; so on PostgreSQL a table is created under its lower-case name.
        /// </summary>
        internal static string TableName(this Dialect dialect, string tableName)
        {
            return dialect is PostgreSQL81Dialect ? tableName.ToLowerInvariant() : tableName;
        }
    }
}
