// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle): OracleException carrying the Oracle error
// number that an Oracle server would report for the PostgreSQL error underneath (the inner exception).
using System;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.Oracle
{
    public class OracleException : DbException
    {
        public OracleException(int code, string message, Exception inner) : base(message, inner) { Code = code; }

        /// <summary>Oracle error number, e.g. 942 for ORA-00942.</summary>
        public int Code { get; }

        public override int ErrorCode => Code;

        internal static T Wrap<T>(Func<T> action, bool opening)
        {
            try { return action(); }
            catch (NpgsqlException e) { throw From(e, opening); }
        }

        internal static void Wrap(Action action, bool opening) => Wrap(() => { action(); return 0; }, opening);

        internal static OracleException From(NpgsqlException e, bool opening)
        {
            var pg = e as PostgresException;
            var code = pg != null ? FromSqlState(pg)
                : e.InnerException is TimeoutException ? (opening ? 12170 : 1013)
                : opening ? 12541   // TNS:no listener
                : 3114;             // not connected to ORACLE
            var text = pg != null ? pg.MessageText : e.InnerException?.Message ?? e.Message;
            return new OracleException(code, code != 0 ? $"ORA-{code:D5}: {text}" : $"SQLSTATE {pg.SqlState}: {text}", e);
        }

        private static int FromSqlState(PostgresException e)
        {
            switch (e.SqlState)
            {
                case "28P01": case "28000": return 1017;   // invalid username/password
                case "3D000": return 12514;                // listener does not know of service
                case "42P01": return 942;                  // table or view does not exist
                case "42703": case "42883": return 904;    // invalid identifier
                case "42601": return 900;                  // invalid SQL statement
                case "42P07": return 955;                  // name is already used by an existing object
                case "23505": return 1;                    // unique constraint violated
                case "23502": return 1400;                 // cannot insert NULL
                case "23503": return e.MessageText.StartsWith("update or delete") ? 2292 : 2291; // child found / parent not found
                case "22P02": return 1722;                 // invalid number
                case "22001": return 12899;                // value too large for column
                case "22003": return 1438;                 // value larger than precision
                case "55P03": return 54;                   // resource busy, NOWAIT
                case "40001": return 8177;                 // cannot serialize access
                case "40P01": return 60;                   // deadlock
                case "57014": return 1013;                 // user requested cancel
                case "57P01": case "57P02": case "57P03": return 3114;
                default: return 0;
            }
        }
    }
}
