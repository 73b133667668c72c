/*
 * Handles transaction errors that carry the ORA-03114 code by clearing every Devart connection
 * pool, so later work opens new connections.
 */
namespace Midetia.Server.Database.Oracle.ExceptionHandlers
{
    using System;
    using Devart.Data.Oracle;
    using Midetia.Server.Database.Transactions;

    public class NotConnectedToOracleExceptionHandler : ITransactionExceptionHandler
    {
        public bool CanHandleException(Exception exception)
        {
            // Matches on the message text, so any exception type whose message contains the code
            // is accepted.
            return exception.Message.Contains("ORA-03114");
        }

        public void HandleException(Exception exception)
        {
            OracleConnection.ClearAllPools();
        }
    }
}
