using System;
using System.Collections.Generic;
using Midetia.Server.Upgrader.Contract;
using NHibernate.Dialect;
using NHibernate.Mapping;

namespace Midetia.Server.Upgrader.DbMaintenance
{
    /// <summary>
    /// Interface for DAO used in database maintenance process.
    /// </summary>
    public interface IDbMaintenanceDao
    {
        /// <summary>
        /// Creates table comment.
        /// </summary>
        /// <param name="table">Table name.</param>
        /// <param name="comment">Comment for table.</param>
        void AddComment(string table, string comment);

        /// <summary>
        /// Creates table column comment.
        /// </summary>
        /// <param name="table">Table name.</param>
        /// <param name="column">Column name.</param>
        /// <param name="comment">Comment for table column.</param>
        void AddComment(string table, string column, string comment);

        /// <summary>
        /// Add new column to existing table.
        /// </summary>
        /// <param name="tableName">Table to which column should be added.</param>
        /// <param name="column">Column definition.</param>
        void AddTableColumn(string tableName, ColumnDefinition column);

        /// <summary>
        /// Add foreign key constraint to table.
        /// </summary>
        /// <param name="table">Table on which constraint will be created.</param>
        /// <param name="tableColumn">Column of table.</param>
        /// <param name="referenceTable">Table referenced by constraint.</param>
        /// <param name="referencedColumn">Column of referenced table.</param>
        /// <param name="cascadeDeleteEnabled">Indicates if opertation is cascade.</param>
        void AddForeignKey(string table, string tableColumn, string referenceTable, string referencedColumn, bool cascadeDeleteEnabled);

        /// <summary>
        /// Add uniqe constraint.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columns">Columns.</param>
        void AddUniqueConstraint(string tableName, params string[] columns);

        /// <summary>
        /// Adds an index.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        void AddIndex(string tableName, string columnName);

        /// <summary>
        /// Adds an index.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="index">Index.</param>
        void AddIndex(string tableName, Index index);

        /// <summary>
        /// Create new table in database.
        /// </summary>
        /// <param name="table">Table definition.</param>
        void CreateTable(TableDefinition table);

        /// <summary>
        /// Executes a SQL query which returns an int.
        /// </summary>
        /// <param name="query">Query string.</param>
        /// <returns>Integer result for query.</returns>
        int ExecuteScalar(string query);

        /// <summary>
        /// Execute script on database.
        /// </summary>
        /// <param name="sqlScript">Command text to be executed on database.</param>
        void ExecuteNonQuery(string sqlScript);

        /// <summary>
        /// Executes a sql query
        /// </summary>
        /// <param name="sqlQuery">Sql query</param>
        /// <returns>Set of results</returns>
        IList<object[]> ExecuteQuery(string sqlQuery);

        /// <summary>
        /// Executes a stored database procedure.
        /// </summary>
        /// <param name="procedureName">Stored procedure name.</param>
        /// <param name="parameters">Stored procedure parameters.</param>
        /// <returns>Stored procedure otput value.</returns>
        object ExecuteFunction(string procedureName, params object[] parameters);

        /// <summary>
        /// Indicates if table exists.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <returns>True if table exists otherwise false.</returns>
        bool TableExists(string tableName);

        /// <summary>
        /// Indicates if index exists.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <returns>True if index exists otherwise false.</returns>
        bool IndexExists(string tableName, string columnName);

        /// <summary>
        /// Indicates if index exists.
        /// </summary>
        /// <param name="indexName">The name of the index.</param>
        /// <returns>True if index exists otherwise false.</returns>
        bool IndexExists(string indexName);

        /// <summary>
        /// Indicates if given column name exists.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <returns>True if column exists in table otherwise false.</returns>
        bool ColumnExistsInTable(string tableName, string columnName);

        /// <summary>
        /// Indicates if row exists in table with given columns name and value.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnValue">Column value.</param>
        bool RowExistsInTable(string tableName, string columnName, object columnValue);

        /// <summary>
        /// Indicates if row exists in table with given columns name and value.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnValue">Column value.</param>
        /// <param name="secondColumnName">second Column name.</param>
        /// <param name="secondCoulmnValue">second Column value.</param>
        bool RowExistsInTable(string tableName, string columnName, int columnValue, string secondColumnName, int secondCoulmnValue);

        /// <summary>
        /// Gets the current ORM dialect.
        /// </summary>
        Dialect Dialect { get; }

        /// <summary>
        /// Insert an object of given type.
        /// </summary>
        void Insert(string table, object data);

        /// <summary>
        /// Updates row into database taking into account any passed <paramref name="whereCondition"/>.
        /// </summary>
        void Update(string table, object data, string whereCondition);

        /// <summary>
        /// Drop an existing index.
        /// </summary>
        /// <param name="tableName">Table name to which index is binded.</param>
        /// <param name="columns">Columns to which index is binded.</param>
        void DropIndex(string tableName, params string[] columns);
    }
}
