// Stand-in for Devart dotConnect for Oracle (Devart.Data.Oracle): the NHibernate connection and command types that
// the DevartOracleDriver of Midetia.Server.Database.Oracle loads by name, and the NHibernate dialect for the
// PostgreSQL database standing in for the Oracle server.
using System.Data;
using NHibernate.Dialect;

namespace Devart.Data.Oracle.NHibernate
{
    public class NHibernateOracleConnection : OracleConnection { }

    public class NHibernateOracleCommand : OracleCommand { }

    /// <summary>PostgreSQL 8.2+ dialect that also knows the unsigned types the project maps (ulong ids and keys),
    /// stored as Oracle stores them: as numbers (ulong as int8: a key column can reference a generated serial id).</summary>
    public class PostgreSQLOracleDialect : PostgreSQL82Dialect
    {
        public PostgreSQLOracleDialect()
        {
            RegisterColumnType(DbType.UInt16, "int4");
            RegisterColumnType(DbType.UInt32, "int8");
            RegisterColumnType(DbType.UInt64, "int8");
        }
    }
}
