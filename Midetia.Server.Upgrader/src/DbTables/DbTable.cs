using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Midetia.Server.Database;
using Midetia.Server.Upgrader.Sequences;
using NHibernate.Dialect;
using Spring.Data.NHibernate.Generic;

namespace Midetia.Server.Upgrader.DbTables
{
    /// <summary>
    /// Writes rows of one table from plain objects: each public property is a column of the same name, and
    /// every value goes as a parameter. Runs on the connection of the current transaction.
    /// </summary>
    public class DbTable
    {
        private readonly HibernateTemplate hibernateTemplate;
        private readonly string tableName;

        public DbTable(HibernateTemplate hibernateTemplate, string tableName)
        {
            this.hibernateTemplate = hibernateTemplate;
            this.tableName = tableName;
        }

        /// <summary>
        /// After a row is inserted with its id given, the table's id sequence is moved past that id, so the
        /// ids the database generates later do not collide with it.
        /// </summary>
        public void Insert(object data)
        {
            var values = GetValues(data);
            var id = values.FirstOrDefault(v => v.Key.Equals("id", StringComparison.OrdinalIgnoreCase)).Value;
            var dialect = id == null ? null : hibernateTemplate.GetDialect();
            Execute(command =>
            {
                command.CommandText = string.Format("insert into \"{0}\" ({1}) values ({2})", tableName,
                    string.Join(", ", values.Keys), string.Join(", ", values.Keys.Select(c => ":" + c)));
                AddParameters(command, values);
                command.ExecuteNonQuery();

                var sequenceUpdater = CreateSequenceUpdater(dialect, command);
                if (sequenceUpdater != null)
                {
                    command.Parameters.Clear();
                    sequenceUpdater.UpdateSequence(tableName, Convert.ToUInt64(id));
                }
            });
        }

        /// <summary>
        /// Without a condition every row is updated.
        /// </summary>
        public void Update(object data, string whereCondition)
        {
            var values = GetValues(data);
            Execute(command =>
            {
                command.CommandText = string.Format("update \"{0}\" set {1}{2}", tableName,
                    string.Join(", ", values.Keys.Select(c => c + " = :" + c)),
                    string.IsNullOrEmpty(whereCondition) ? "" : " where " + whereCondition);
                AddParameters(command, values);
                command.ExecuteNonQuery();
            });
        }

        private static IDictionary<string, object> GetValues(object data)
        {
            return data.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(data, null));
        }

        private static void AddParameters(IDbCommand command, IDictionary<string, object> values)
        {
            foreach (var value in values)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = value.Key;
                parameter.Value = value.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
        }

        private static ISequenceUpdater CreateSequenceUpdater(Dialect dialect, IDbCommand command)
        {
            if (dialect is Oracle8iDialect)
            {
                return new OracleSequenceUpdater((DbCommand)command);
            }
            return dialect is PostgreSQL81Dialect ? new NpgsqlSequenceUpdater((DbCommand)command) : null;
        }

        private void Execute(Action<IDbCommand> action)
        {
            hibernateTemplate.Execute<object>(session =>
            {
                using (var command = session.Connection.CreateCommand())
                {
                    action(command);
                }
                return null;
            });
        }
    }
}
