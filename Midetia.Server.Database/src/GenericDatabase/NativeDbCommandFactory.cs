/*
 * Creates ADO.NET commands through a supplied delegate. Further overloads also attach a connection
 * and set the SQL text. The type parameter is not used by any method.
 */
using System;
using System.Data;

namespace Midetia.Server.Database.GenericDatabase
{
    public class NativeDbCommandFactory<TTargetDatabase> : INativeDbCommandFactory<TTargetDatabase>, INativeDbCommandFactory
    {
        private readonly Func<IDbCommand> nativeCommandFactory;

        public NativeDbCommandFactory(Func<IDbCommand> nativeCommandFactory)
        {
            this.nativeCommandFactory = nativeCommandFactory;
        }

        public IDbCommand CreateDbCommand()
        {
            return nativeCommandFactory();
        }

        public IDbCommand CreateDbCommand(IDbConnection connection)
        {
            var command = CreateDbCommand();
            command.Connection = connection;

            return command;
        }

        /// <summary>
        /// Each overload builds on the one before it, so the command gets its connection first and
        /// then its text.
        /// </summary>
        public IDbCommand CreateDbCommand(IDbConnection connection, string sqlCommand)
        {
            var command = CreateDbCommand(connection);
            command.CommandText = sqlCommand;

            return command;
        }
    }
}
