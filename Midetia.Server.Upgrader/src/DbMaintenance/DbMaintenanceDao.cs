/*
 * Applies schema upgrades and data checks to SQLite, PostgreSQL and Oracle databases through an
 * NHibernate session that a Spring HibernateTemplate supplies. The public methods build DDL text
 * (create table, add column, constraints, indexes, foreign keys, comments) from NHibernate mapping
 * objects and the active dialect, then pass it to ExecuteNonQuery, which runs it on the session's
 * raw connection. Existence checks query each database's catalog through
 * ExecuteParameterizedScalar and compare the resulting count with zero. Object names are trimmed
 * to a 30-character limit. On Oracle, index-backed constraints and indexes can be placed in an
 * index tablespace whose name is read once, in the constructor. The dialect is looked up once and
 * cached for all later calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Midetia.Server.Database;
using Midetia.Server.Database.Config;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DbTables;
using Midetia.Server.Upgrader.Sequences;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.Id;
using NHibernate.Mapping;
using NHibernate.Util;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace Midetia.Server.Upgrader.DbMaintenance
{
	internal class DbMaintenanceDao : HibernateDaoSupport, IDbMaintenanceDao
	{
	    /// <summary>
	    /// Length limit for every generated table, column, constraint, index and trigger name;
	    /// names built here are passed through the trim helpers with this value.
	    /// </summary>
	    private const int ObjectNameLengthLimit = 30;
	    private const string SqlQueryIsNullOrEmptyMessageString = "SQL query is null or empty";
		/// <summary>
		/// Backing field for the lazily resolved Dialect property; read it only through the
		/// property, since it stays null until the property is first used.
		/// </summary>
		private Dialect dialect;
	    /// <summary>
	    /// Column types whose default values are wrapped in single quotes before being written into
	    /// DDL; numeric and other defaults are emitted as given.
	    /// </summary>
	    private readonly DbType[] stringDbTypes = { DbType.String, DbType.StringFixedLength, DbType.AnsiString, DbType.AnsiStringFixedLength };
	    private readonly DbTableFactory dbTableFactory;
        /// <summary>
        /// Null when no provider was passed or the provider returned nothing; every tablespace
        /// clause is then skipped.
        /// </summary>
        private readonly string indexTablespaceName;

        /// <summary>
        /// The index tablespace name is read from the provider once, here, so later changes in the
        /// provider are not seen by this instance.
        /// </summary>
        public DbMaintenanceDao(HibernateTemplate hibernateTemplate, DbTableFactory dbTableFactory, IDatabaseIndexTablespaceProvider databaseIndexTablespaceProvider = null)
		{
		    this.dbTableFactory = dbTableFactory;
            if (databaseIndexTablespaceProvider != null)
            {
                indexTablespaceName = databaseIndexTablespaceProvider.GetIndexTablespaceName();
            }
            if (hibernateTemplate == null)
			{
				throw new ArgumentNullException("hibernateTemplate");
			}
			this.HibernateTemplate = hibernateTemplate;
		}

		public void AddTableColumn(string tableName, ColumnDefinition column)
		{
            // Runs a catalog query first, so an unsupported dialect fails here with
            // NotSupportedException before any DDL is built.
            if (!TableExists(tableName))
            {
                throw new UpgradeException(string.Format("Table {0} does not exist", tableName));
            }
            if (column.Name.Length > ObjectNameLengthLimit)
            {
                throw new UpgradeException(string.Format("Column name {0} is too long, column names must have less then 31 characters", column.Name));
            }
            // Produces "alter table <quoted table> <dialect add-column keyword> <quoted column>
            // <type>", and the optional clauses are appended after it; an explicit SqlType wins
            // over the type derived from the dialect.
            var str = new StringBuilder("alter table ").Append(Dialect.QuoteForTableName(tableName)).Append(' ').Append(Dialect.AddColumnString).Append(' ');
			str.Append(column.GetQuotedName(Dialect)).Append(' ');
			str.Append(column.SqlType ?? GetDialectTypeName(Dialect, column));
            if (!string.IsNullOrEmpty(column.DefaultValue))
            {
                // The quoted default is written back into the column object itself, so the
                // caller's ColumnDefinition keeps the quoted text afterwards.
                if (stringDbTypes.Contains(column.SqlTypeCode.DbType))
                {
                    column.DefaultValue = "'" + column.DefaultValue + "'";
                }
                str.Append(" default ").Append(column.DefaultValue).Append(" ");
            }
            if (column.IsNullable)
			{
				str.Append(Dialect.NullColumnString);
			}
			else
			{
                // A name set on the column wins; otherwise one is derived from the table and
                // column names within the 30-character limit.
                var notNullConstraintName = !string.IsNullOrEmpty(column.NotNullConstraintName) ? column.NotNullConstraintName : TableDefinitionColumnHelper.NotNullConstraintName(tableName, column.Name, ObjectNameLengthLimit);
				str.AppendFormat(" constraint {0} not null", notNullConstraintName);
			}
            if (column.IsUnique)
			{
				if (Dialect.SupportsUnique)
				{
				    str.AppendFormat(" constraint {0} unique", TableDefinitionColumnHelper.UniqueConstraintName(tableName, column.Name, ObjectNameLengthLimit));
				    SpecifyOracleIndexTablespace(str);
				}
				else
				{
					// Unlike CreateTable, which moves a unique column into a table-level key,
					// adding a unique column to an existing table is refused when the dialect has
					// no inline unique support.
					throw new NotSupportedException();
				}
			}
            // On a dialect without column checks, the check constraint is left out without any
            // error.
            if (column.HasCheckConstraint && Dialect.SupportsColumnCheck)
			{
				str.AppendFormat(" constraint {0} check( ", TableDefinitionColumnHelper.CheckConstraintName(tableName, column.Name, ObjectNameLengthLimit)).Append(column.CheckConstraint).Append(") ");
			}
		    ExecuteNonQuery(str.ToString());            
            if (!string.IsNullOrEmpty(column.Comment))
            {
                // The comment is issued as a separate statement after the column exists; on a
                // dialect without COMMENT ON, AddComment returns without doing anything.
                AddComment(tableName, column.Name, column.Comment);
            }
		}

		public void AddForeignKey(string table, string tableColumn, string referenceTable, string referencedColumn, bool cascadeDeleteEnabled)
		{
			// Example: table "orders", referenced table "customer", column "customer_id" give
			// "orders_customer_customer_id_fk", which is exactly 30 characters.
			var fkName = TableDefinitionColumnHelper.TrimConstraintName(string.Format("{0}_{1}_{2}_fk", table, referenceTable, tableColumn), ObjectNameLengthLimit);
			// The foreign-key column is quoted without the dialect, while the referenced column
			// uses dialect quoting.
			string[] quotedFkColumns = { new Column(tableColumn).GetQuotedName() };
			var quotedPkColumns = new[] { new Column(referencedColumn).GetQuotedName(Dialect) };

		    var addForeignKeyConstraintString = Dialect.GetAddForeignKeyConstraintString(fkName, quotedFkColumns, Dialect.QuoteForTableName(referenceTable), quotedPkColumns, false);
			// Cascade is added only when it is both requested and supported; otherwise the key is
			// created without it and no error is raised.
			addForeignKeyConstraintString = cascadeDeleteEnabled && Dialect.SupportsCascadeDelete ? addForeignKeyConstraintString + " on delete cascade" : addForeignKeyConstraintString;
		    var sqlScript = "alter table " + Dialect.QuoteForTableName(table) + " " + addForeignKeyConstraintString;
            ExecuteNonQuery(sqlScript);
		}

        /// <summary>
        /// Adds unique index.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="columns">The columns.</param>
        public void AddUniqueConstraint(string tableName, params string[] columns)
        {
            // The name is the unquoted table name followed by each column and "_uq"; for example,
            // table "users" with columns "a" and "b" gives "users_a_b_uq", trimmed to 30
            // characters.
            var uniqueKey = new UniqueKey
                                {
                                    Table = new Table(Dialect.QuoteForTableName(tableName)),
                                    Name = TableDefinitionColumnHelper.TrimConstraintName(columns.Aggregate(Dialect.UnQuote(tableName), (a, b) => a + "_" + b) + "_uq", ObjectNameLengthLimit)
                                };
            uniqueKey.AddColumns(columns.Select(c => new Column(c)));
            // NHibernate renders the create statement for the key; the tablespace clause is
            // appended after it on Oracle.
            var str = new StringBuilder(uniqueKey.SqlCreateString(Dialect, null, "", ""));
            SpecifyOracleIndexTablespace(str);
            ExecuteNonQuery(str.ToString());
        }

        /// <summary>
        /// Sets a table comment with the table name in double quotes, which makes the name
        /// case-sensitive on PostgreSQL and Oracle; unlike the column overload, it does not check
        /// whether the dialect supports COMMENT ON.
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

            var sqlComment = string.Format("COMMENT ON TABLE \"{0}\" IS '{1}'", table, comment);
            ExecuteNonQuery(sqlComment);
        }

        public void AddComment(string table, string column, string comment)
        {
            // The dialect check comes before argument validation, so on such a dialect even null
            // arguments return silently.
            if (!Dialect.SupportsCommentOn)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(table))
            {
                throw new ArgumentException("table parameter is null or empty");
            }
            if (string.IsNullOrWhiteSpace(comment))
            {
                throw new ArgumentException("comment parameter is null or empty");
            }
            if (string.IsNullOrWhiteSpace(column))
            {
                throw new ArgumentException("column parameter is null or empty");
            }
            // Only column names that are dialect keywords are quoted; other names stay unquoted,
            // so the database folds their case as usual.
            if (Dialect.Keywords.Contains(column))
            {
                column = Dialect.QuoteForTableName(column);
            }
            StringBuilder str = new StringBuilder("comment on column ")
                .Append(Dialect.QuoteForTableName(table))
                .Append(".").Append(column)
                .Append(" is ")
                .Append("'")
                .Append(comment)
                .Append("'");            
            ExecuteNonQuery(str.ToString());
        }


        /// <summary>
        /// Runs a query that returns one value and converts it with Convert.ToInt32; a null result
        /// becomes 0, so count queries with no match return 0.
        /// </summary>
        public int ExecuteScalar(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentException("query parameter is null or empty");
            }
            var obj = HibernateTemplate.Execute<object>(del => del.CreateSQLQuery(query).UniqueResult());
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Binds parameters by name: index i is bound as "p" + i, so the query text must use :p0,
        /// :p1 and so on, in argument order.
        /// </summary>
        private int ExecuteParameterizedScalar(string query, params object[] parameters)
        {
            var obj = HibernateTemplate.Execute<object>(session =>
            {
                var sqlQuery = session.CreateSQLQuery(query);
                for (int i = 0; i < parameters.Length; i++)
                {
                    sqlQuery.SetParameter("p" + i, parameters[i]);
                }
                return sqlQuery.UniqueResult();
            });
            return Convert.ToInt32(obj);
        }


        /// <summary>
        /// Executes the SQL non query command.
        /// </summary>
        /// <param name="sqlScript">The SQL script.</param>
        public void ExecuteNonQuery(string sqlScript)
		{
            // Whitespace-only text is rejected as well as null or empty text, and the exception is
            // ArgumentNullException in all three cases.
            if (string.IsNullOrWhiteSpace(sqlScript))
            {
                throw new ArgumentNullException("sqlScript");
            }
            HibernateTemplate.Execute(session =>
            {
                // The command runs on the session's ADO.NET connection, so NHibernate does not
                // parse the SQL text and statements it could not handle can be run.
                var command = session.Connection.CreateCommand();
                // Carriage returns are removed, so scripts with CRLF line endings reach the
                // database with plain LF.
                command.CommandText = sqlScript.Replace('\r'.ToString(), "");
                command.ExecuteNonQuery();
                // The value only satisfies the generic Execute delegate and is thrown away.
                return "dummy return value";
            });
		}

        /// <summary>
        /// Executes the SQL query and returns all rows.
        /// </summary>
        /// <param name="sqlQuery">The SQL query.</param>
        /// <returns>The rows as value arrays.</returns>
        public IList<object[]> ExecuteQuery(string sqlQuery)
        {
            // Unlike ExecuteNonQuery, a whitespace-only query passes this check and is sent to the
            // database.
            if (string.IsNullOrEmpty(sqlQuery))
            {
                throw new ArgumentNullException("sqlQuery", SqlQueryIsNullOrEmptyMessageString);
            }
            
            return HibernateTemplate.Execute(session =>
                        {
                            var command = session.Connection.CreateCommand();
                            command.CommandText = sqlQuery.Replace('\r'.ToString(), "");
                            var result = new Collection<object[]>();

                            // All rows are loaded into memory before returning; each row is an
                            // object array sized to the reader's field count, with values in
                            // column order.
                            IDataReader reader = command.ExecuteReader();
                            try
                            {
                                while (reader.Read())
                                {
                                    var values = new object[reader.FieldCount];
                                    reader.GetValues(values);
                                    result.Add(values);
                                }
                            }
                            finally
                            {
                                // The reader is disposed even when reading fails partway, so the
                                // connection is not left with an open reader.
                                if (reader != null)
                                {
                                    reader.Dispose();
                                }
                            }
                            // Callers receive a read-only wrapper and cannot add or remove rows.
                            return new ReadOnlyCollection<object[]>(result);
                        });
        }


        public void DropIndex(string tableName, params string[] columns)
        {
            // Uses the same naming as AddIndex ("{table}_{column}_idx", trimmed to 30), but with
            // the table name unquoted and several columns joined with "_", so a single-column call
            // points at the index AddIndex created.
            var indexName = TableDefinitionColumnHelper.TrimConstraintName(columns.Aggregate(Dialect.UnQuote(tableName), (a, b) => a + "_" + b) + "_idx", ObjectNameLengthLimit);
            var sqlScript = string.Format("drop index {0}", indexName);
            ExecuteNonQuery(sqlScript);
        }


        public object ExecuteFunction(string procedureName, params object[] parameters)
        {
            if (string.IsNullOrEmpty(procedureName))
            {
                throw new ArgumentNullException("procedureName");
            }

            return HibernateTemplate.Execute(session =>
                        {
                            // Example: "fn" with two parameters gives "select fn ( :p0 , :p1 )";
                            // with no parameters it gives "select fn (  )".
                            var queryString = "select " + procedureName + " ( " +
                                              (parameters.Length > 0
                                                   ?
                                               Enumerable.Range(0, parameters.Length).Select(x => ":p" + x).Aggregate((x, y) => x + " , " + y)
                                                   : "") +
                                              " )";

                            // Oracle needs a FROM clause, so the call is made against its one-row
                            // dual table.
                            if (HibernateTemplate.GetDialect() is Oracle8iDialect)
                            {
                                queryString += " from dual";
                            }

                            var query = session.CreateSQLQuery(queryString);
                            for (int i = 0; i < parameters.Length; i++)
                            {
                                query.SetParameter("p" + i, parameters[i]);
                            }

                            // Returns the single raw value without conversion; the type depends on
                            // the function and the database.
                            return query.UniqueResult();
                        });
        }

        /// <summary>
        /// Checks whether the table exists.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>True if the table exists.</returns>
        public bool TableExists(string tableName)
        {
            // Each branch returns whether its catalog count is above zero; any other dialect
            // throws.
            if (Dialect is SQLiteDialect)
            {
                return ExecuteParameterizedScalar("SELECT count(name) FROM sqlite_master WHERE type='table' AND name=:p0", tableName) > 0;
            }
            if (Dialect is PostgreSQL81Dialect)
            {
                // Only tables in the public schema are found, and the name is lowercased to match
                // PostgreSQL's folding of unquoted names.
                return ExecuteParameterizedScalar("select count(*) from pg_tables where schemaname='public'  and tablename=:p0", tableName.ToLower()) > 0;
            }
            if (Dialect is Oracle8iDialect)
            {
                // The stored name is lowercased to match the lowercased argument, so the check
                // ignores case on Oracle.
                return ExecuteParameterizedScalar("select count(table_name) from user_tables where lower(table_name)=:p0", tableName.ToLower()) > 0;
            }
            throw new NotSupportedException("Database is not supported");
        }

        public bool IndexExists(string tableName, string columnName)
        {
            // Builds the same name that AddIndex(table, column) would use, then applies the same
            // qualify-and-trim step, so the two stay in step.
            var index = new Index { Name = string.Format("{0}_{1}_idx", tableName, columnName) };
            index.AddColumn(new Column(columnName));
            var indexName = CreateIndexName(index);
            return CheckIndexExists(indexName);
        }

        public bool IndexExists(string indexName)
        {
            return CheckIndexExists(indexName);
        }

		public bool ColumnExistsInTable(string tableName, string columnName)
		{
			// SQLite has no catalog query for columns here, so the column is probed by selecting
			// it. A "no such column" error means false; any other exception is rethrown.
			if (HibernateTemplate.GetDialect() is SQLiteDialect)
			{
				try
				{
					// Selecting the column throws on SQLite when it is missing; the rows are not
					// read.
					ExecuteNonQuery(string.Format("select {0} from {1}", columnName, tableName));
					return true;

				}
				catch (Exception e)
				{
					// The exception type is matched by its name, so this code needs no reference
					// to the SQLite provider assembly.
					if (e.GetType().Name == "SQLiteException" && e.Message.Contains("no such column"))
					{
						return false;
					}

					throw;

				}
			}
            
            // The name lookup in pg_class is not limited by schema and is case-sensitive, so the
            // table name must match the stored (usually lowercase) name exactly.
            if (HibernateTemplate.GetDialect() is PostgreSQL81Dialect)
            {
                return ExecuteParameterizedScalar("SELECT count(attname) FROM pg_attribute WHERE attrelid = (SELECT oid FROM pg_class WHERE relname = :p0) AND attname = :p1;", tableName, columnName) > 0;
            }
            if (HibernateTemplate.GetDialect() is Oracle8iDialect)
            {
                // Both table names are lowercased, as in TableExists, and the column name is
                // uppercased, so the match ignores case.
                return ExecuteParameterizedScalar("select count(table_name) from USER_TAB_COLS where lower(TABLE_NAME) = :p0 AND UPPER(COLUMN_NAME) = :p1 ", tableName.ToLower(), columnName.ToUpper()) > 0;
            }
            throw new NotSupportedException("Database is not supported");
		}

        public bool RowExistsInTable(string tableName, string columnName, object columnValue)
        {
            if (HibernateTemplate.GetDialect() is PostgreSQL81Dialect || HibernateTemplate.GetDialect() is Oracle8iDialect || HibernateTemplate.GetDialect() is SQLiteDialect)
            {
                // The value is placed inside single quotes and the table name inside double
                // quotes, so the table name must match its stored case.
                return ExecuteScalar(string.Format("SELECT count({1}) FROM \"{0}\" WHERE {1} = '{2}'", tableName, columnName, columnValue)) > 0;
            }

            throw new NotSupportedException("Database is not supported");
        }

        public bool RowExistsInTable(string tableName, string columnName, int columnValue, string secondColumnName, int secondCoulmnValue)
        {
            if (HibernateTemplate.GetDialect() is PostgreSQL81Dialect || HibernateTemplate.GetDialect() is Oracle8iDialect || HibernateTemplate.GetDialect() is SQLiteDialect)
            {
                // Both values are integers and are written unquoted.
                return ExecuteScalar(string.Format("SELECT count({1}) FROM \"{0}\" WHERE {1} = {2} AND {3} = {4}", 
                    tableName, columnName, columnValue, secondColumnName, secondCoulmnValue)) > 0;
            }

            throw new NotSupportedException("Database is not supported");
        }

		public Dialect Dialect
		{
			get
			{
				// Resolves the dialect from the session factory on first use and caches it, so
				// later calls do not open a session for this.
				return this.dialect ?? (this.dialect = HibernateTemplate.Execute(del => del.GetSessionImplementation().Factory.Dialect));
			}
		}

        public void Insert(string tableName, object data)
        {
            // Inserts and updates go through table objects from the factory instead of the SQL
            // builders in this class.
            dbTableFactory.Create(tableName).Insert(data);
        }

        public void Update(string table, object data, string whereCondition)
        {
            dbTableFactory.Create(table).Update(data, whereCondition);
        }

        public void CreateTable(TableDefinition table)
        {
            // SQLite is exempt from the table-name limit, but column names are still checked for
            // every dialect.
            if (table.Name.Length > ObjectNameLengthLimit && !(Dialect is SQLiteDialect))
            {
                throw new UpgradeException(string.Format("Table cannot have more then 30 characters ({0})", table.Name));
            }
            // Steps run in order: validate names, create the table (with an Oracle sequence and
            // trigger when needed), add comments, then indexes, then foreign keys, so every key
            // column exists before it is referenced.
            ValidateColumnNames(table);
            ExecuteCreateTable(table);
            ExecuteCreateTableComments(table);
            ExecuteCreateIndexes(table);
            // Foreign keys are not created on SQLite; they are added afterwards with alter table
            // statements.
            if (!(dialect is SQLiteDialect))
            {
                foreach (ForeignKey element in table.ForeignKeys)
                {
                    CreateForeignKey(element);
                }
            }
        }

	    private void ValidateColumnNames(TableDefinition table)
	    {
	        // Throws for the first column longer than 30 characters, before any DDL runs, so an
	        // invalid definition leaves nothing half-created.
	        foreach (var column in table.ColumnIterator.Cast<Column>().Where(column => column.Name.Length > ObjectNameLengthLimit))
	        {
	            throw new UpgradeException(string.Format("Column cannot have more then 30 characters (table : {0}, column: {1})", table.Name, column.Name));
	        }
	    }

        private void ExecuteCreateIndexes(TableDefinition table)
        {
            // A table definition with no index collection creates no indexes.
            if (table.IndexIterator == null)
            {
                return;
            }
            foreach (var index in table.IndexIterator.Cast<Index>())
            {
                // Uses the dialect-qualified table name, so indexes are placed on the same table
                // object that ExecuteCreateTable created.
                CreateIndex(table.GetQualifiedName(Dialect, string.Empty, string.Empty), index);
            }
        }

        /// <summary>
        /// Add index to table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        public void AddIndex(string tableName, string columnName)
        {
            // The index is named "{table}_{column}_idx"; IndexExists(table, column) builds the
            // same name to look it up.
            var index = new Index {Name = string.Format("{0}_{1}_idx", tableName, columnName)};
            index.AddColumn(new Column(columnName));
            CreateIndex(tableName, index);
        }

        /// <summary>
        /// Add index to table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="index"></param>
        public void AddIndex(string tableName, Index index)
        {
            CreateIndex(tableName, index);
        }

        private void CreateIndex(string tableName, Index index)
        {
            // Produces "create index <name> on <quoted table> (<quoted columns>)", with the
            // columns separated by commas.
            var str = new StringBuilder("create").Append(" index ").Append(CreateIndexName(index)).Append(" on ").Append(Dialect.QuoteForTableName(tableName)).Append(" (");
            bool appendComma = false;
            foreach (Column column in index.ColumnIterator)
            {
                if (appendComma)
                {
                    str.Append(", ");
                }
                appendComma = true;
                str.Append(column.GetQuotedName(Dialect));
            }
            str.Append(')');
            // On Oracle with an index tablespace configured, the index is created in that tablespace.
            if (Dialect is Oracle8iDialect && !string.IsNullOrEmpty(indexTablespaceName))
            {
                str.AppendFormat(" tablespace {0}", indexTablespaceName);
            }
            ExecuteNonQuery(str.ToString());
        }

        private string CreateIndexName(Index index)
        {
            // When the dialect does not qualify index names, any prefix before the last dot is
            // removed; the result is then trimmed to 30 characters.
            return TableDefinitionColumnHelper.TrimConstraintName((Dialect.QualifyIndexName) ? index.Name : StringHelper.Unqualify(index.Name), ObjectNameLengthLimit);
        }

        private void ExecuteCreateTableComments(TableDefinition table)
        {
            // Only PostgreSQL gets table and column comments at creation time; comments set for
            // other dialects are not written here.
            if (Dialect is PostgreSQL81Dialect)
            {
                var sqlCommands = new StringBuilder();
                if (!string.IsNullOrEmpty(table.Comment))
                {
                    // All comment statements are joined with semicolons and sent as one command
                    // text.
                    sqlCommands.AppendFormat("comment on table {0} is '{1}';", 
                        table.GetQualifiedName(Dialect, "", ""), table.Comment);
                }
                foreach (Column column in table.ColumnIterator)
                {
                    if (!string.IsNullOrEmpty(column.Comment))
                    {
                        sqlCommands.AppendFormat("comment on column {0}.{1} is '{2}';",
                                                table.GetQualifiedName(Dialect, "", ""), column.Name,
                                                column.Comment);
                    }
                }
                if (sqlCommands.Length > 0)
                {
                    ExecuteNonQuery(sqlCommands.ToString());
                }	
            }
        }
        private void CreateForeignKey(ForeignKey foreignKey)
        {
            // Key columns are quoted without the dialect and referenced columns with it; both
            // arrays are filled in the iteration order of the foreign key.
            var name = TableDefinitionColumnHelper.TrimConstraintName(foreignKey.Name, ObjectNameLengthLimit);
            var keyColumns = new string[foreignKey.ColumnSpan];
            var referencedColumns = new string[foreignKey.ColumnSpan];
            var idx = 0;
            var columns = foreignKey.ReferencedColumns;
            foreach (var element in foreignKey.ColumnIterator.Cast<Column>())
            {
                keyColumns[idx] = element.GetQuotedName();
                idx++;
            }
            idx = 0;
            foreach (var x in columns)
            {
                referencedColumns[idx] = x.GetQuotedName(Dialect);
                idx++;
            }
            // The referenced table name is derived from the referenced entity name and then quoted
            // for the dialect.
            var sql = Dialect.GetAddForeignKeyConstraintString(name, keyColumns, dialect.QuoteForTableName(Dialect.TableName(foreignKey.ReferencedEntityName)), referencedColumns, foreignKey.IsReferenceToPrimaryKey);
            var statement = foreignKey.CascadeDeleteEnabled && Dialect.SupportsCascadeDelete ? sql + " on delete cascade" : sql;
            ExecuteNonQuery("alter table " + foreignKey.Table.GetQualifiedName(Dialect, "", "") + " " + statement);
        }

	    private bool CheckIndexExists(string indexName)
	    {
            if (Dialect is PostgreSQL81Dialect)
            {
                // Lowercases the name and looks only in the public schema, matching how PostgreSQL
                // stores unquoted names.
                return ExecuteParameterizedScalar(
                    "SELECT count(*) FROM pg_class c, pg_namespace n WHERE c.relnamespace = n.oid AND relname = :p0 AND nspname = 'public'",
                    indexName.ToLower()) > 0;
            }
	        if (Dialect is Oracle8iDialect)
	        {
                // Oracle stores unquoted names in uppercase, so the name is uppercased for an
                // exact comparison.
                return ExecuteParameterizedScalar("SELECT COUNT(*) FROM user_indexes WHERE index_name = :p0",
                    indexName.ToUpper()) > 0;
	        }
            if (Dialect is SQLiteDialect)
            {
                // SQLite is queried without regard to case, since both sides are lowercased in the
                // SQL.
                return ExecuteParameterizedScalar("SELECT count(*) FROM sqlite_master WHERE type = 'index' and lower(name) = lower(:p0)",
                    indexName) > 0;
            }
            throw new NotSupportedException("Database is not supported");
	    }

        private void ExecuteCreateTable(Table table)
        {
            // A table with a primary key uses the dialect's plain create string; one without uses
            // the multiset form.
            var str = new StringBuilder(table.HasPrimaryKey ? Dialect.CreateTableString : Dialect.CreateMultisetTableString).Append(' ').Append(table.GetQualifiedName(Dialect, "", "")).Append(" (");
            var identityColumn = (table.IdentifierValue != null) && table.IdentifierValue.IsIdentityColumn(Dialect);
            string quotedIdentityColumnName = null;
            if (table.HasPrimaryKey)
            {
                if (identityColumn)
                {
                    // If the key has several columns, the last one in iteration order is treated
                    // as the identity column.
                    foreach (var element in table.PrimaryKey.ColumnIterator.Cast<Column>())
                    {
                        quotedIdentityColumnName = element.GetQuotedName(Dialect);
                    }
                }
            }

            var appendComma = false;
            foreach (var column in table.ColumnIterator.Cast<Column>())
            {
                if (appendComma)
				{
					str.Append(", ");
				}
				appendComma = true;
				str.Append(column.GetQuotedName(Dialect)).Append(' ');
                if (identityColumn && column.GetQuotedName(Dialect).Equals(quotedIdentityColumnName))
				{
					// The identity column gets only the dialect's identity definition, with no
					// type, default, nullability or check.
					str.Append(' ').Append(Dialect.GetIdentityColumnString(column.SqlTypeCode.DbType)); 
				}
				else
				{
					str.Append(column.SqlType ?? GetDialectTypeName(Dialect, column));
                    if (!string.IsNullOrEmpty(column.DefaultValue))
                    {
                        if (stringDbTypes.Contains(column.SqlTypeCode.DbType))
                        {
                            column.DefaultValue = "'" + column.DefaultValue + "'";
                        }
                        str.Append(" default ").Append(column.DefaultValue).Append(" ");
                    }
                    if (column.IsNullable)
					{
						str.Append(Dialect.NullColumnString);
					}
					else
					{
						var columnDef = column as ColumnDefinition;
						var notNullConstraintName = columnDef != null && !string.IsNullOrEmpty(columnDef.NotNullConstraintName) ? columnDef.NotNullConstraintName : TableDefinitionColumnHelper.NotNullConstraintName(table.Name, column.Name, ObjectNameLengthLimit);
						str.AppendFormat(" constraint {0} not null", notNullConstraintName);
					}
				}
                if (column.IsUnique)
				{
					if (Dialect.SupportsUnique)
					{
                        str.AppendFormat(" constraint {0} unique", TableDefinitionColumnHelper.UniqueConstraintName(table.Name, column.Name, ObjectNameLengthLimit));
                        SpecifyOracleIndexTablespace(str);
                    }
					else
					{
						// When inline unique is not supported, the column is attached to a
						// table-level unique key named after it, which the unique-key loop below
						// emits.
						var uk = table.GetUniqueKey(column.GetQuotedName(Dialect) + "_");
						uk.AddColumn(column);
					}
				}
                if (column.HasCheckConstraint && Dialect.SupportsColumnCheck)
				{
					str.AppendFormat(" constraint {0} check( ", TableDefinitionColumnHelper.CheckConstraintName(table.Name, column.Name, ObjectNameLengthLimit)).Append(column.CheckConstraint).Append(") ");
				}
            }
            if (table.HasPrimaryKey)
            {
                // On SQLite, an identity column is written by its dialect identity definition
                // alone, and no separate primary key constraint is added.
                if (!(identityColumn && Dialect is SQLiteDialect))
                {
                    var pk = string.Format("constraint {0} {1}", TableDefinitionColumnHelper.PrimaryKeyConstraintName(table.Name, ObjectNameLengthLimit), table.PrimaryKey.SqlConstraintString(Dialect, ""));
                    str.Append(", ").Append(pk);                    
                    SpecifyOracleIndexTablespace(str);
                }
            }

            foreach (UniqueKey uk in table.UniqueKeyIterator)
            {
                // The constraint text is turned into its inline form by removing " add ", so it
                // fits inside the create statement.
                str.Append(", ").Append(uk.SqlConstraintString(Dialect, uk.Name, "", "").Replace(" add ", " "));
                SpecifyOracleIndexTablespace(str);
            }

            str.Append(')');
            str.Append(Dialect.TableTypeString);
            ExecuteNonQuery(str.ToString());

            // A sequence and trigger are created only on Oracle, only when the native generator is
            // trigger-based, and only for a single-column key named "id" in any case.
            var execGen = table.HasPrimaryKey && table.PrimaryKey.ColumnSpan == 1 && table.PrimaryKey.Columns[0].Name.Equals("id", StringComparison.CurrentCultureIgnoreCase) && typeof(TriggerIdentityGenerator).IsAssignableFrom(Dialect.NativeIdentifierGeneratorClass) && Dialect is Oracle8iDialect;
            if (execGen)
            {
                var sequenceNameCreator = CreateSequenceNameCreator(Dialect);
                var sequenceName = sequenceNameCreator.CreateSequenceName(table.Name);
                ExecuteNonQuery(Dialect.GetCreateSequenceString(sequenceName));
                // The table name is trimmed with a limit of 23, which leaves room for "_id_trg" (7
                // characters), so the trigger name fits in 30.
                var newName = TableDefinitionColumnHelper.TrimConstraintName(table.Name, ObjectNameLengthLimit - "_id_trg".Length);
                var triggerName = newName + "_id_trg";
                // The trigger SQL is a resource template filled with the trigger name, the
                // qualified table name and the sequence name, in that order.
                ExecuteNonQuery(string.Format(Resource.OracleCreateIdTriggerSql, triggerName,
                                              table.GetQualifiedName(Dialect, "", ""), sequenceName));
                
            }
            
        }

        private ISequenceNameCreator CreateSequenceNameCreator(Dialect dialect)
        {
            // Only PostgreSQL and Oracle have a sequence naming scheme; other dialects throw, and
            // ExecuteCreateTable calls this only for Oracle.
            if (dialect is PostgreSQL81Dialect)
            {
                return new NpgsqlSequenceNameCreator();
            }
            if (dialect is Oracle8iDialect)
            {
                return new OracleSequenceNameCreator();
            }
            throw new NotSupportedException("Database dialect is not supported");
        }

        private static string GetDialectTypeName(Dialect dialect, Column column)
        {
            if (column.IsCaracteristicsDefined())
            {
                // When a precision is set, the size passed is 0 so that precision and scale set
                // the type; for example, length 50 with no precision passes size 50 for a
                // varchar-like type.
                int size = (!column.IsPrecisionDefined()) ? column.Length : 0;
                return dialect.GetTypeName(column.SqlTypeCode, size, column.Precision, column.Scale);
            }
            // Without a length, precision or scale, the dialect's default type name for that SQL
            // type is used.
            return dialect.GetTypeName(column.SqlTypeCode);
        }

        private void SpecifyOracleIndexTablespace(StringBuilder buf)
        {
            // Appends the tablespace clause right after a unique or primary key constraint, so the
            // index behind it is created in the configured tablespace; on other dialects, or when
            // no name is set, the text is left unchanged.
            if (Dialect is Oracle8iDialect && !string.IsNullOrEmpty(indexTablespaceName))
            {
                buf.AppendFormat(" using index tablespace {0}", indexTablespaceName);
            }
        }
    }
}
