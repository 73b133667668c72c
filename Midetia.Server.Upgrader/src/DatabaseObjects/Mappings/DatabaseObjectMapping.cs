/*
 * Maps DatabaseObject entities to a table with version, name and modification_date columns. The
 * table name is static state read when a mapping is constructed, so SetTableName affects only
 * mappings constructed after it runs.
 */
using Midetia.Server.Database;

namespace Midetia.Server.Upgrader.DatabaseObjects.Mappings
{
    public sealed class DatabaseObjectMapping : EntityMap<DatabaseObject>
    {
        public DatabaseObjectMapping()
        {
            Table(table);
            Map(dbo => dbo.Version, "version");
            Map(dbo => dbo.Name, "name");
            Map(dbo => dbo.ModificationDate, "modification_date");
        }

        internal static void SetTableName(string tableName)
        {
            table = tableName;
        }

        internal static readonly string DefaultTableName = "database_object";

        private static string table = DefaultTableName;
    }
}
