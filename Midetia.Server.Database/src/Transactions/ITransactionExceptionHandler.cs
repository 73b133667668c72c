/*
 * Pairs a test for whether an exception is supported with a method that handles it.
 */
using System;

namespace Midetia.Server.Database.Transactions
{
    public interface ITransactionExceptionHandler
    {
        bool CanHandleException(Exception exception);

        void HandleException(Exception exception);
    }
}
