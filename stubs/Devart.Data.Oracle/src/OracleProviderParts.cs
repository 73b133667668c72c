// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle): OracleDataAdapter, OracleCommandBuilder,
// OracleUtils and OracleMonitor, the remaining provider types the project names.
using System;
using System.Data;
using System.Data.Common;

namespace Devart.Data.Oracle
{
    public class OracleDataAdapter : DbDataAdapter
    {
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
