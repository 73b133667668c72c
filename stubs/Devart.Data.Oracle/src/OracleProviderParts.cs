// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle): OracleDataAdapter, OracleCommandBuilder,
// OracleUtils and OracleMonitor, the remaining provider types the project names.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.Oracle
{
    public class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter() { }

        public OracleDataAdapter(OracleCommand selectCommand) { SelectCommand = selectCommand; }

        public OracleDataAdapter(string selectCommandText, OracleConnection connection) : this(new OracleCommand(selectCommandText, connection)) { }

        internal event Action<RowUpdatingEventArgs> Updating;

        protected override void OnRowUpdating(RowUpdatingEventArgs value) => Updating?.Invoke(value);
    }

    public class OracleCommandBuilder : DbCommandBuilder
    {
        public OracleCommandBuilder()
        {
            QuotePrefix = "\"";
            QuoteSuffix = "\"";
        }

        public OracleCommandBuilder(OracleDataAdapter adapter) : this() { DataAdapter = adapter; }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, System.Data.StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) => ":p" + parameterOrdinal;
        protected override string GetParameterName(string parameterName) => ":" + parameterName;
        protected override string GetParameterPlaceholder(int parameterOrdinal) => ":p" + parameterOrdinal;

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            var oracleAdapter = (OracleDataAdapter)adapter;
            if (adapter == DataAdapter) oracleAdapter.Updating += RowUpdatingHandler;
            else oracleAdapter.Updating -= RowUpdatingHandler;
        }

        /// <summary>Fills the command's parameters from the signature of the stored function it names (its connection must be open).</summary>
        public static void DeriveParameters(OracleCommand command)
        {
            const string sql = "select p.parameter_name, p.parameter_mode, p.data_type from information_schema.routines r " +
                "join information_schema.parameters p on p.specific_schema = r.specific_schema and p.specific_name = r.specific_name " +
                "where lower(r.routine_name) = lower(@name) and r.routine_schema = any (current_schemas(false)) order by p.ordinal_position";
            var query = new NpgsqlCommand(sql, command.Connection.Inner);
            query.Parameters.AddWithValue("name", command.CommandText.Trim());
            command.Parameters.Clear();
            OracleException.Wrap(() =>
            {
                using (var reader = query.ExecuteReader())
                    while (reader.Read())
                    {
                        var mode = reader.GetString(1);
                        var type = reader.GetString(2);
                        command.Parameters.Add(new OracleParameter
                        {
                            ParameterName = reader.IsDBNull(0) ? "" : reader.GetString(0),
                            Direction = mode == "OUT" ? ParameterDirection.Output : mode == "INOUT" ? ParameterDirection.InputOutput : ParameterDirection.Input,
                            DbType = type == "double precision" || type == "real" ? DbType.Double
                                : type == "integer" || type == "smallint" || type == "bigint" || type == "numeric" ? DbType.Decimal
                                : type == "boolean" ? DbType.Boolean : type.StartsWith("timestamp") || type == "date" ? DbType.DateTime
                                : type == "bytea" ? DbType.Binary : type == "uuid" ? DbType.Guid : DbType.String,
                        });
                    }
            }, false);
        }
    }

    public static class OracleUtils
    {
        /// <summary>Asks for Oracle-client compatible behaviour; this replacement always behaves so.</summary>
        public static bool OracleClientCompatible { get; set; }
    }

    /// <summary>Settings of Devart's dbMonitor tracing; this replacement keeps them and traces nothing.</summary>
    public class OracleMonitor
    {
        public bool IsActive { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool UseApp { get; set; }
        public bool UseIdeOutput { get; set; }
        public int EventQueueLimit { get; set; }
    }
}
