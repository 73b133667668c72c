using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DatabaseObjects;
using NHibernate.Dialect;
using NHibernate.Mapping;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Midetia.Server.Upgrader.DbMaintenance
{
    public class UpgradeTools : IUpgradeTools
    {
        /// <summary>
        /// The DAO containing most low-level helpers.
        /// </summary>
        private readonly IDbMaintenanceDao dbMaintenanceDao;

        /// <summary>
        /// The DAO used for versioning database object like views, stored procedures, functions.
        /// </summary>
        private readonly IDatabaseObjectDao databaseObjectDao;

        /// <summary>
        /// Provider for database objects contents.
        /// </summary>
        private readonly IDatabaseObjectProvider databaseObjectProvider;

        /// <summary>
        /// Template used for restoring the previous object version in a new transaction from within CreateDbObject method.
        /// </summary>
        private readonly TransactionTemplate transactionTemplate;

        /// <summary>
        /// IoC ctor.
        /// </summary>
        public UpgradeTools(
            IDbMaintenanceDao dbMaintenanceDao,
            IDatabaseObjectDao databaseObjectDao,
            IDatabaseObjectProvider databaseObjectProvider,
            TransactionTemplate transactionTemplate)
        {
            this.dbMaintenanceDao = dbMaintenanceDao;
            this.databaseObjectDao = databaseObjectDao;
            this.databaseObjectProvider = databaseObjectProvider;
            this.transactionTemplate = transactionTemplate;
        }

        /// <summary>
        /// Adds a commet to an existing database table.
        /// </summary>
        public void AddComment(string table, string comment)
        {
            if (string.IsNullOrEmpty(table))
            {
                throw new ArgumentException("table parameter is null or empty");
            }

            if (string.IsNullOrEmpty(comment))
            {
                throw new ArgumentException("comment parameter is null or empty");
            }

            dbMaintenanceDao.AddComment(table, comment);
        }

        /// <summary>
        /// Creates a comment for column.
        /// </summary>
        /// <param name="table">Table name.</param>
        /// <param name="column">Column name.</param>
        /// <param name="comment">Comment for column.</param>
        public void AddComment(string table, string column, string comment)
        {
            if (string.IsNullOrEmpty(table))
            {
                throw new ArgumentException("table parameter is null or empty");
            }

            if (string.IsNullOrEmpty(column))
            {
                throw new ArgumentException("column parameter is null or empty");
            }

            if (string.IsNullOrEmpty(comment))
            {
                throw new ArgumentException("comment parameter is null or empty");
            }

            dbMaintenanceDao.AddComment(table, column, comment);
        }

        /// <summary>
        /// Creating a new database code object like: view, procedure, function.
        /// </summary>
        /// <param name="name">The name of the object.</param>
        /// <param name="version">The version of the object that we want to create.</param>
        /// <remarks>
        /// Creating an object will entail altering it if it already exists,
        /// otherwise a brand new object will be created.
        /// To create database object method uses:
        /// 1. Database maintenance dao.
        /// 2. Database object provider and database object dao.
        /// </remarks>
        public void CreateDbObject(string name, string version)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("name parameter is null or empty");
            }

            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentException("version parameter is null or empty");
            }

            // Retrieve and validate database object.
            string objectContent = databaseObjectProvider.GetObjectContent(name, version);
            // A null content means the provider has nothing for this name and version. That fails
            // before anything runs, so no rollback is tried.
            if (objectContent == null)
            {
                throw new UpgradeException(string.Format("Cannot access database object content named {0} in version {1}", name, version));
            }

            try
            {
                // CREATE OBJECT.
                dbMaintenanceDao.ExecuteNonQuery(objectContent);

                // SAVE INFORMATION.
                var databaseObject = new DatabaseObject { Name = name, Version = version };
                // The version is recorded only after the script succeeds. Recorded versions are
                // what a later failure uses to choose the restore target.
                databaseObjectDao.Save(databaseObject);
            }
            catch (Exception ex)
            {
                // The message builder is shared with the restore delegate, which appends its own
                // failure details before throwing. Each thrown exception therefore carries the
                // full history of the failure.
                var errorMessageBuilder = new StringBuilder();
                errorMessageBuilder.AppendFormat("Error occured creating database object '{0}' in version '{1}'\n", name, version);
                errorMessageBuilder.Append(ex.Message).Append('\n');

                // The restore runs in its own transaction because the surrounding one may already
                // be doomed by the failed create. Note that this sets the propagation on the
                // shared template instance, so later users of the same template also get
                // RequiresNew.
                transactionTemplate.PropagationBehavior = TransactionPropagation.RequiresNew;
                transactionTemplate.Execute(delegate(ITransactionStatus status)
                {
                    // The lookup happens before the failed version is recorded, since Save runs
                    // only after a successful create. So every entry found is a version that was
                    // installed earlier.
                    IList<DatabaseObject> results = databaseObjectDao.GetByName(name);
                    // With no earlier version there is nothing to restore, so the object stays as
                    // the failed script left it.
                    if (results.Count == 0)
                    {
                        errorMessageBuilder.Append("Could not create dbObject and previous version does not exists");
                        throw new UpgradeException(errorMessageBuilder.ToString(), ex);
                    }

                    // Picks the highest recorded version by numeric value, not by string order, so
                    // "10.0" ranks above "9.5". Parsing uses the en-US number format so a dot
                    // decimal separator works whatever the server culture is. A stored version
                    // that is not a plain decimal makes Parse throw here.
                    DatabaseObject lastCreated = results.OrderByDescending(db => decimal.Parse(db.Version, CultureInfo.GetCultureInfo("en-US").NumberFormat)).First();
                    try
                    {
                        objectContent = databaseObjectProvider.GetObjectContent(lastCreated.Name, lastCreated.Version);
                        // The restore reruns the previous version's script. The script must
                        // therefore replace an existing object, not just create a new one.
                        dbMaintenanceDao.ExecuteNonQuery(objectContent);
                    }
                    catch (Exception inner)
                    {
                        errorMessageBuilder.AppendFormat("Error occured while downgrading database object {0} to version {1}\n", lastCreated.Name, lastCreated.Version);
                        throw new UpgradeException(errorMessageBuilder.ToString(), inner);
                    }

                    return null;
                });

                // Even after a successful restore, the original failure is still rethrown, so the
                // caller always sees an exception when the requested version could not be
                // installed.
                throw new UpgradeException(errorMessageBuilder.ToString(), ex);
            }
        }

        /// <summary>
        /// Creating table request.
        /// </summary>
        /// <param name="table">Table definition.</param>
        public void CreateTable(TableDefinition table)
        {
            dbMaintenanceDao.CreateTable(table);
        }

        /// <summary>
        /// Delete a column from an existing table.
        /// </summary>
        /// <param name="tableName">The name of the table onto which the execution will be performed.</param>
        /// <param name="dropColumnName">Column name.</param>
        public void DropColumn(string tableName, string dropColumnName)
        {
            // SQLite has no DROP COLUMN here, so the table is rebuilt instead. Other dialects
            // quote the table name but pass the column name as is.
            if (this.Dialect is SQLiteDialect)
            {
                this.SqlLiteDropColumn(tableName, dropColumnName);
            }
            else
            {
                var drop = string.Format(@"ALTER TABLE ""{0}"" DROP COLUMN {1}", tableName, dropColumnName);
                this.ExecuteSql(drop);
            }
        }

        /// <summary>
        /// Drop an existing index.
        /// </summary>
        /// <param name="tableName">Table name to which index is binded.</param>
        /// <param name="columnName">Column name to which index is binded.</param>
        public void DropIndex(string tableName, string columnName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentException("table name parameter is null or empty");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentException("no columns specified");
            }

            dbMaintenanceDao.DropIndex(tableName, columnName);
        }

        /// <summary>
        /// Drop an existing index if it exists.
        /// </summary>
        /// <param name="tableName">Table name to which index is binded.</param>
        /// <param name="columnName">Column name to which index is binded.</param>
        public void DropIndexIfExists(string tableName, string columnName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentException("table name parameter is null or empty");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentException("no columns specified");
            }

            // The check and the drop are separate calls, so the index could change between them.
            if (dbMaintenanceDao.IndexExists(tableName, columnName))
            {
                dbMaintenanceDao.DropIndex(tableName, columnName);
            }
        }

        /// <summary>
        /// Rename a column of an existing table.
        /// </summary>
        /// <param name="tableName">Table to be modified.</param>
        /// <param name="oldColumnName">Column to be renamed.</param>
        /// <param name="newColumnName">New column name.</param>
        public void RenameColumn(string tableName, string oldColumnName, string newColumnName)
        {
            // SQLite goes through a table rebuild. Other dialects use ALTER TABLE RENAME COLUMN
            // with only the table name quoted.
            if (this.Dialect is SQLiteDialect)
            {
                this.SqlLiteRenameColumn(tableName, oldColumnName, newColumnName);
            }
            else
            {
                var rename = string.Format(@"ALTER TABLE ""{0}"" RENAME COLUMN {1} TO {2}", tableName, oldColumnName, newColumnName);
                this.ExecuteSql(rename);
            }
        }
        
        /// <summary>
        /// Create a constraint for a column if not defined previously
        /// </summary>
        /// <param name="table">Table onto which constraint is created.</param>
        /// <param name="tableColumn">Column that foreign key is to be add.</param>
        /// <param name="referenceTable">Table to which constraint forward.</param>
        /// <param name="referencedColumn">Column referenced.</param>
        /// <param name="cascadeDeleteEnabled">Cascade.</param>
        public void AddForeignKey(string table, string tableColumn, string referenceTable, string referencedColumn, bool cascadeDeleteEnabled)
        {
            // On SQLite this returns before argument validation, so invalid arguments pass
            // silently there and throw only on other dialects.
            if (this.Dialect is SQLiteDialect)
            {
                return;
            }

            if (string.IsNullOrEmpty(table))
            {
                throw new ArgumentException("table parameter is null or empty");
            }

            if (string.IsNullOrEmpty(tableColumn))
            {
                throw new ArgumentException("tableColumn parameter is null or empty");
            }

            if (string.IsNullOrEmpty(referenceTable))
            {
                throw new ArgumentException("referenceTable parameter is null or empty");
            }

            if (string.IsNullOrEmpty(referencedColumn))
            {
                throw new ArgumentException("referencedColumn parameter is null or empty");
            }

            dbMaintenanceDao.AddForeignKey(table, tableColumn, referenceTable, referencedColumn, cascadeDeleteEnabled);
        }

        /// <summary>
        /// Adding a unique constraint.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columns">Columns.</param>
        public void AddUniqueConstraint(string tableName, params string[] columns)
        {
            // As with foreign keys, SQLite skips the constraint before any argument checks run.
            if (this.Dialect is SQLiteDialect)
            {
                return;
            }

            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentException("table name parameter is null or empty");
            }

            if (columns.Length == 0)
            {
                throw new ArgumentException("no columns specified");
            }

            if (columns.Any(string.IsNullOrEmpty))
            {
                throw new ArgumentException("null or empty column specified");
            }

            dbMaintenanceDao.AddUniqueConstraint(tableName, columns);
        }

        /// <summary>
        /// Creates a table definition.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="tableComment">Table description.</param>
        /// <returns>Table description.</returns>
        public TableDefinition CreateTableDefinition(string tableName, string tableComment)
        {
            var table = new TableDefinition
            {
                Name = Dialect.TableName(tableName),
                Comment = tableComment
            };
            
            return table;
        }

        /// <summary>
        /// Executes a SQL query which returns an int.
        /// </summary>
        /// <param name="query">SQL query.</param>
        /// <returns>Result of SQL query.</returns>
        public int ExecuteScalar(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentException("query parameter is null or empty");
            }

            return dbMaintenanceDao.ExecuteScalar(query);
        }

        /// <summary>
        /// Execute SQL queries.
        /// </summary>
        /// <param name="sql">SQL queries.</param>
        public void ExecuteSql(params string[] sql)
        {
            // Every statement is checked before the first one runs, so one empty entry means none
            // execute. An empty array runs nothing. A null array throws when Any is called.
            if (sql.Any(string.IsNullOrEmpty))
            {
                throw new ArgumentException("One of sql is null or emtpy");
            }

            foreach (string sqlQuery in sql)
            {
                dbMaintenanceDao.ExecuteNonQuery(sqlQuery);
            }
        }

        /// <summary>
        /// Executes sql query.
        /// </summary>
        /// <param name="sqlQuery">SQL query.</param>
        /// <returns>Set of results.</returns>
        public IList<object[]> ExecuteQuery(string sqlQuery)
        {
            if (string.IsNullOrEmpty(sqlQuery))
            {
                throw new ArgumentException("SQL query is null or empty", "sqlQuery");
            }

            return dbMaintenanceDao.ExecuteQuery(sqlQuery);
        }

        /// <summary>
        /// Executes provided function inside database.
        /// </summary>
        /// <param name="procedureName"> Stored procedure names</param>
        /// <param name="parameters">Procedure parameters.</param>
        /// <returns>Procedure return value.</returns>
        public object ExecuteFunction(string procedureName, params object[] parameters)
        {
            if (string.IsNullOrEmpty(procedureName))
            {
                // This throws ArgumentNullException even for an empty name, unlike the
                // ArgumentException used by the other checks.
                throw new ArgumentNullException("procedureName");
            }

            return dbMaintenanceDao.ExecuteFunction(procedureName, parameters);
        }

        /// <summary>
        /// Insert an object of given type.
        /// </summary>
        public void Insert(string table, object data)
        {
            dbMaintenanceDao.Insert(table, data);
        }

        /// <summary>
        /// Updates row into database taking into account any passed <paramref name="whereConition"/>.
        /// </summary>
        /// <param name="table">Table name.</param>
        /// <param name="data">Data to be written.</param>
        /// <param name="whereConition">Optional where condition.</param>
        public void Update(string table, object data, string whereConition = null)
        {
            dbMaintenanceDao.Update(table, data, whereConition);
        }

        /// <summary>
        /// Indicates if table exists.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <returns>True if table exists otherwise false.</returns>
        public bool TableExists(string tableName)
        {
            return dbMaintenanceDao.TableExists(tableName);
        }

        /// <summary>
        /// Indicates if index exists.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <returns>True if index exists otherwise false.</returns>
        public bool IndexExists(string tableName, string columnName)
        {
            return dbMaintenanceDao.IndexExists(tableName, columnName);
        }

        /// <summary>
        /// Indicates if index exists.
        /// </summary>
        /// <param name="indexName">The name of the index.</param>
        /// <returns>True if index exists otherwise false.</returns>
        public bool IndexExists(string indexName)
        {
            return dbMaintenanceDao.IndexExists(indexName);
        }

        /// <summary>
        /// Indicates if column exists in table.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <returns>True if column exists otherwise false.</returns>
        public bool ColumnExistsInTable(string tableName, string columnName)
        {
            return dbMaintenanceDao.ColumnExistsInTable(tableName, columnName);
        }

        /// <summary>
        /// Indicates if row exists in table with given columns name and value.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnValue">Column value.</param>
        public bool RowExistsInTable(string tableName, string columnName, object columnValue)
        {
            return dbMaintenanceDao.RowExistsInTable(tableName, columnName, columnValue);
        }

        /// <summary>
        /// Indicates if row exists in table with given columns name and value.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnValue">Column value.</param>
        /// <param name="secondColumnName">second Column name.</param>
        /// <param name="secondCoulmnValue">second Column value.</param>
        public bool RowExistsInTable(string tableName, string columnName, int columnValue, string secondColumnName, int secondCoulmnValue)
        {
            return dbMaintenanceDao.RowExistsInTable(tableName, columnName, columnValue, secondColumnName, secondCoulmnValue);
        }

        /// <summary>
        /// Adds an index.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        public void AddIndex(string tableName, string columnName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentException("table name parameter is null or empty");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentException("column name parameter is null or empty");
            }

            dbMaintenanceDao.AddIndex(tableName, columnName);
        }

        /// <summary>
        /// Adds an index.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="index">Index.</param>
        public void AddIndex(string tableName, Index index)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentException("table name parameter is null or empty");
            }

            dbMaintenanceDao.AddIndex(tableName, index);
        }

        /// <summary>
        /// Adds an index if not exists.
        /// </summary>
        /// <param name="tableName">Table name.</param>
        /// <param name="columnName">Column name.</param>
        public void AddIndexIfNotExists(string tableName, string columnName)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentException("table name parameter is null or empty");
            }

            if (string.IsNullOrEmpty(columnName))
            {
                throw new ArgumentException("column name parameter is null or empty");
            }

            // The check and the add are separate calls with no lock between them.
            if (!dbMaintenanceDao.IndexExists(tableName, columnName))
            {
                dbMaintenanceDao.AddIndex(tableName, columnName);
            }
        }

        /// <summary>
        /// Adds column to existing table definition.
        /// </summary>
        /// <param name="table">Table to which column will be added.</param>
        /// <param name="column">Column definition.</param>
        public void AddColumnToExistingTable(string table, ColumnDefinition column)
        {
            dbMaintenanceDao.AddTableColumn(table, column);
        }

        /// <summary>
        /// Adds column to existing table definition.
        /// </summary>
        /// <param name="table">Table to which column will be added.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnType">Column type.</param>
        /// <param name="comment">Column comment.</param>
        public void AddColumnToExistingTable(string table, string columnName, DbType columnType, string comment)
        {
            var column = TableDefinitionColumnHelper.Create(columnName, columnType, comment);
            dbMaintenanceDao.AddTableColumn(table, column);
        }

        /// <summary>
        /// Adds column to existing table definition.
        /// </summary>
        /// <param name="table">Table to which column will be added.</param>
        /// <param name="columnName">Column name.</param>
        /// <param name="columnType">Column type.</param>
        /// <param name="comment">Column comment.</param>
        /// <param name="properties">Column properties.</param>
        public void AddColumnToExistingTable<T>(string table, string columnName, DbType columnType, string comment, T properties)
            where T : class
        {
            var column = TableDefinitionColumnHelper.Create(columnName, columnType, comment, properties);
            dbMaintenanceDao.AddTableColumn(table, column);
        }

        /// <summary>
        /// Gets the current ORM dialect.
        /// </summary>
        public Dialect Dialect
        {
            get { return dbMaintenanceDao.Dialect; }
        }

        /// <summary>
        /// Renames a column in a SQLite table
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="oldColumnName">Column name to be renamed.</param>
        /// <param name="newColumnName">New column name.</param>
        private void SqlLiteRenameColumn(string tableName, string oldColumnName, string newColumnName)
        {
            var columnsDefinitions = this.GetColumnsDefinitions(tableName);
            ValidateColumnExists(columnsDefinitions.Keys, oldColumnName);
            var replacedColumnDefinitions = new Dictionary<string, string>();
            foreach (var definition in columnsDefinitions)
            {
                // Names are compared exactly and case-sensitively. Because of that, the
                // oldColumnName check earlier must also use the exact case. If the new name
                // already exists as another column, Add throws on the duplicate key. Each
                // definition starts with its column name, which is replaced by the new one.
                var newName = definition.Key == oldColumnName ? newColumnName : definition.Key;
                replacedColumnDefinitions.Add(newName, newName + definition.Value.Substring(definition.Key.Length));
            }

            this.RebuildTableSchema(tableName, replacedColumnDefinitions, columnsDefinitions);
        }

        /// <summary>
        /// Drops a column from a SQLite table
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="dropColumnName">Column Name to be dropped</param>
        private void SqlLiteDropColumn(string tableName, string dropColumnName)
        {
            var columnsDefinitions = this.GetColumnsDefinitions(tableName);
            ValidateColumnExists(columnsDefinitions.Keys, dropColumnName);
            var compliantDefinitions = columnsDefinitions
                .Where(colDef => dropColumnName != colDef.Key)
                .ToDictionary(colDef => colDef.Key, colDef => colDef.Value);
            // SQLite cannot create a table with no columns, so dropping the only column is refused
            // before anything is changed.
            if (!compliantDefinitions.Any())
            {
                throw new InvalidOperationException("Could not delete last column");
            }

            this.RebuildTableSchema(tableName, compliantDefinitions, compliantDefinitions);
        }

        /// <summary>
        /// Validates if provided Collection of column names contains provided column name
        /// </summary>
        /// <param name="columnNames">Collection of column names.</param>
        /// <param name="columnName">Column name to be searched in Collection.</param>
        private static void ValidateColumnExists(ICollection<string> columnNames, string columnName)
        {
            // Runs before any SQL so that an unknown column name leaves the table untouched. The
            // check is case-sensitive, unlike SQLite names.
            if (!columnNames.Contains(columnName))
            {
                throw new InvalidOperationException(string.Format("Could not find column {0}", columnName));
            }
        }

        /// <summary>
        /// Rebuilds the table schema.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="newColumnsDefinitions">Column definitions after replacement.</param>
        /// <param name="oldColumnsDefinitions">Column definitions before replacements.</param>
        private void RebuildTableSchema(
            string tableName,
            IDictionary<string, string> newColumnsDefinitions,
            IDictionary<string, string> oldColumnsDefinitions)
        {
            // Both key lists must have the same count and order for the positional copies to
            // match. Rename keeps that because it walks the original dictionary in order and
            // changes only one key. Drop passes the same filtered dictionary for both lists.
            var newColumnsString = string.Join(",", newColumnsDefinitions.Keys);
            var oldColumnsString = string.Join(",", oldColumnsDefinitions.Keys);

            var newColumnsDefinitionsString = string.Join(",", newColumnsDefinitions.Values);
            // A key of several columns is kept as a table constraint, each column under its new
            // name, found by its position in the old list; dropping one of them fails here.
            var keyColumns = PrimaryKeyColumns(this.ExecuteQuery(string.Format("PRAGMA table_info('{0}')", tableName)));
            if (keyColumns.Count > 1)
            {
                var oldNames = oldColumnsDefinitions.Keys.ToList();
                newColumnsDefinitionsString += string.Format(",PRIMARY KEY ({0})", string.Join(",",
                    keyColumns.Select(name => newColumnsDefinitions.Keys.ElementAt(oldNames.IndexOf(name)))));
            }

            // The first eight characters of a GUID give a short name, such as "backup_3f2a9c1e",
            // that is unlikely to clash with an existing table.
            var backupTableName = string.Format("backup_{0}", Guid.NewGuid().ToString().Substring(0, 8));

            // The temporary table takes its columns under the new names. The copy from the
            // original table then selects the old names in the same order, so the data lines up by
            // position and is renamed along the way.
            var backupOldTable = string.Format("CREATE TEMPORARY TABLE {0}({1})", backupTableName, newColumnsString);
            var insertDataInTempTable = string.Format(
                "INSERT INTO {0} SELECT {1} FROM {2}",
                backupTableName,
                oldColumnsString,
                tableName);

            var dropOldTable = string.Format("DROP TABLE {0}", tableName);

            var recreateOldTable = string.Format("CREATE TABLE {0}({1})", tableName, newColumnsDefinitionsString);
            var setNewDataInOldTable = string.Format(
                "INSERT INTO {0} SELECT {1} FROM {2}",
                tableName,
                newColumnsString,
                backupTableName);

            var dropTempTable = string.Format("DROP TABLE {0}", backupTableName);

            // The order matters. Data is copied out before the original table is dropped, and the
            // table is recreated before the data is copied back. Statements run one at a time and
            // stop at the first failure. Anything that is not a listed column definition, such as
            // indexes, foreign keys, triggers or table comments, is not carried into the recreated
            // table.
            this.ExecuteSql(
                backupOldTable,
                insertDataInTempTable,
                dropOldTable,
                recreateOldTable,
                setNewDataInOldTable,
                dropTempTable);
        }

        /// <summary>
        /// Retrieves column definiton for table
        /// </summary>
        /// <remarks>
        /// Column key is column name. Column's value is inner SQLite code, providing information about this column
        /// it contains only type, nullability and default value information.
        /// </remarks>
        /// <returns>System.IDictionary with column names and their definiton</returns>
        private IDictionary<string, string> GetColumnsDefinitions(string tableName)
        {
            var columnsDefinitions = new Dictionary<string, string>();
            // The table name is placed inside single quotes without escaping.
            var query = string.Format("PRAGMA table_info('{0}')", tableName);
            var columnDefinitionQueryResult = this.ExecuteQuery(query);
            var singleKey = PrimaryKeyColumns(columnDefinitionQueryResult).Count == 1;
            foreach (var columnInfo in columnDefinitionQueryResult)
            {
                var columnName = columnInfo[1].ToString();
                var columnDefinition = CreateColumnDefinition(columnInfo, singleKey);
                columnsDefinitions.Add(columnName, columnDefinition);
            }

            return columnsDefinitions;
        }

        /// <summary>
        /// Prepares a single Sql string representing the column object that is being restored.
        /// </summary>
        /// <param name="columnDefinitionQueryResult">
        /// A result of PRAGMA Query, used to extract information about existing columns in table that is being dropped.
        /// </param>
        /// <returns>A single string representing a SQL code useful for retrieving information now to a column during table rebuild.</returns>
        private static string CreateColumnDefinition(object[] columnDefinitionQueryResult, bool singleKey)
        {
            string columnName = columnDefinitionQueryResult[1].ToString();
            string columnDefinition = columnDefinitionQueryResult[2].ToString();
            string nullability = columnDefinitionQueryResult[3].ToString() == "1" ? "NOT NULL" : string.Empty;
            string defaultConstraint = columnDefinitionQueryResult[4] is DBNull ? string.Empty : string.Format("DEFAULT {0}", columnDefinitionQueryResult[4]);
            // The column of a single-column key gets PRIMARY KEY, with AUTOINCREMENT only for
            // INTEGER, the one type SQLite accepts it on. A key of several columns is added as a
            // table constraint by RebuildTableSchema.
            string primaryKey = singleKey && columnDefinitionQueryResult[5].ToString() == "1"
                ? (columnDefinition.Equals("INTEGER", StringComparison.OrdinalIgnoreCase) ? "PRIMARY KEY AUTOINCREMENT" : "PRIMARY KEY")
                : string.Empty;
            // Empty parts leave extra spaces, for example "Id INTEGER  PRIMARY KEY AUTOINCREMENT
            // ", which SQLite accepts.
            string colDef = string.Format("{0} {1} {2} {3} {4}", columnName, columnDefinition, nullability, primaryKey, defaultConstraint);
            return colDef;
        }

        /// <summary>
        /// Names of the primary key columns of a PRAGMA table_info result, in key order.
        /// </summary>
        private static IList<string> PrimaryKeyColumns(IEnumerable<object[]> columnDefinitionQueryResult)
        {
            return columnDefinitionQueryResult.Where(columnInfo => Convert.ToInt32(columnInfo[5]) > 0)
                .OrderBy(columnInfo => Convert.ToInt32(columnInfo[5]))
                .Select(columnInfo => columnInfo[1].ToString()).ToList();
        }
    }
}
