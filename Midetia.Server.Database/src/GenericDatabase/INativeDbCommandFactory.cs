/*
 * Declares three overloads that create ADO.NET IDbCommand objects, optionally bound to a
 * connection and SQL text.
 */
using System.Data;

namespace Midetia.Server.Database.GenericDatabase
{
    public interface INativeDbCommandFactory
    {
        IDbCommand CreateDbCommand();

        IDbCommand CreateDbCommand(IDbConnection connection);

        IDbCommand CreateDbCommand(IDbConnection connection, string sqlCommand);
    }
}
