namespace Midetia.Server.Database.Features
{
    /// <summary>
    /// Repairs Feature database tables
    /// </summary>
    public interface IFeatureDbTools
    {
        /// <summary>
        /// Creates new column in a table
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <param name="columnName">Name of the new column</param>
        /// <param name="columnSqlType">SQL type for the column</param>
        /// <param name="isUnique">Determines whether the column should be unique or not, default - false</param>
        void CreateColumn(string tableName, string columnName, string columnSqlType, bool isUnique = false);

        /// <summary>
        /// Removes column from table
        /// </summary>
        /// <param name="tableName">Name of the table</param>
        /// <param name="columnName">Name of the column to remove</param>
        void DropColumn(string tableName, string columnName);

        /// <summary>
        /// Renames column in table
        /// </summary>
        /// <param name="featureTable">Name of the table</param>
        /// <param name="oldColumnName">Old name of the column</param>
        /// <param name="columnName">New name of the column</param>
        void RenameColumn(string featureTable, string oldColumnName, string columnName);
    }
}
