// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle): OracleCommand handing on to NpgsqlCommand.
// Oracle-only forms that PostgreSQL refuses are rewritten generically before execution.
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace Devart.Data.Oracle
{
    public class OracleCommand : DbCommand
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly Regex MergeTarget = new Regex(@"^\s*merge\s+into\s+[\w.""]+\s+(?:as\s+)?(?!using\b)(\w+)", Options);
        private static readonly Regex MergeInsertList = new Regex(@"(\bthen\s+insert\s*\()([^)]*)", Options);
        private static readonly Regex MergeUpdateSet = new Regex(@"(\bthen\s+update\s+set\b)(.*?)(?=\bwhen\b|$)", Options);
        private static readonly Regex ReturningInto = new Regex(@"(\breturning\s+.+?)\s+into\s+[:@]?\w+(?:\s*,\s*[:@]?\w+)*\s*;?\s*$", Options);

        private readonly OracleParameterCollection parameters = new OracleParameterCollection();
        private NpgsqlCommand running;

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }

        /// <summary>PostgreSQL runs every command of a connection in its open transaction, whatever is set here.</summary>
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (OracleConnection)value; }
        protected override DbParameterCollection DbParameterCollection => parameters;

        public new OracleParameter CreateParameter() => new OracleParameter();
        protected override DbParameter CreateDbParameter() => CreateParameter();

        public override void Cancel() => running?.Cancel();

        /// <summary>Nothing to do: PostgreSQL plans each statement when it runs.</summary>
        public override void Prepare() { }

        public override int ExecuteNonQuery() => Run(c => c.ExecuteNonQuery());

        public override object ExecuteScalar() => Run(c => OracleDataReader.AsOracleValue(c.ExecuteScalar()));

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Run(c => new OracleDataReader(c.ExecuteReader(behavior)));

        private T Run<T>(Func<NpgsqlCommand, T> execute)
        {
            var command = new NpgsqlCommand(Rewrite(CommandText), Connection?.Inner) { CommandTimeout = CommandTimeout, CommandType = CommandType };
            foreach (OracleParameter parameter in parameters) command.Parameters.Add(parameter.ToNpgsql());
            running = command;
            var result = OracleException.Wrap(() => execute(command), false);
            for (var i = 0; i < parameters.Count; i++)
                if (parameters[i].Direction != ParameterDirection.Input)
                    parameters[i].Value = OracleDataReader.AsOracleValue(command.Parameters[i].Value);
            return result;
        }

        /// <summary>Oracle forms PostgreSQL refuses: "insert ... returning id into :out" loses its "into" list (the
        /// returned row fills the output parameters); target-alias qualified columns in a MERGE's INSERT column list
        /// and UPDATE SET targets lose the alias prefix. An empty string literal is NULL, as in Oracle.</summary>
        internal static string Rewrite(string sql)
        {
            sql = sql == null ? null : EmptyStringsAsNull(ReturningInto.Replace(sql, "$1"));
            var target = sql == null ? Match.Empty : MergeTarget.Match(sql);
            if (!target.Success) return sql;
            var alias = Regex.Escape(target.Groups[1].Value);
            var prefixed = new Regex(@"\b" + alias + @"\s*\.\s*(?=[\w""])", Options);
            var setTarget = new Regex(@"\b" + alias + @"\s*\.\s*([\w""]+\s*=)", Options);
            sql = MergeInsertList.Replace(sql, m => m.Groups[1].Value + prefixed.Replace(m.Groups[2].Value, ""));
            return MergeUpdateSet.Replace(sql, m => m.Groups[1].Value + setTarget.Replace(m.Groups[2].Value, "$1"));
        }

        private static string EmptyStringsAsNull(string sql)
        {
            var result = new StringBuilder(sql.Length);
            for (var i = 0; i < sql.Length; i++)
            {
                if (sql[i] != '\'')
                {
                    result.Append(sql[i]);
                    continue;
                }
                var end = i + 1; // the closing quote; doubled quotes are part of the literal
                while (end < sql.Length && (sql[end] != '\'' || (end + 1 < sql.Length && sql[end + 1] == '\'')))
                    end += sql[end] == '\'' ? 2 : 1;
                result.Append(end == i + 1 ? "NULL" : sql.Substring(i, Math.Min(end + 1, sql.Length) - i));
                i = end;
            }
            return result.ToString();
        }
    }
}
