/*
 * Extension helpers on IUpgradeTools for schema upgrades. One writes the comments held in an
 * NHibernate table definition, and the other creates a definition with a table comment passed by
 * position.
 */
using Midetia.Server.Upgrader.Contract;
using NHibernate.Mapping;

namespace CoreService.UpgradeUtils.Contract
{
    public static class UpgradeToolsExtensions
    {
        /// <summary>
        /// Writes the comments of the table and of its columns (those that have one); repeatable.
        /// </summary>
        public static void AddComments(this IUpgradeTools tools, TableDefinition table)
        {
            if (!string.IsNullOrEmpty(table.Comment))
                tools.AddComment(table.Name, table.Comment);

            // Walks the NHibernate mapping columns; columns whose comment is null or empty make no
            // call.
            foreach (Column column in table.ColumnIterator)
            {
                if (!string.IsNullOrEmpty(column.Comment))
                    tools.AddComment(table.Name, column.Name, column.Comment);
            }
        }

        public static TableDefinition CreateTableDefinition(this IUpgradeTools tools, string tableName, string comment)
        {
            // The named argument tableComment matches neither of this method's parameter names, so
            // the call binds to another overload and does not recurse.
            return tools.CreateTableDefinition(tableName, tableComment: comment);
        }
    }
}
