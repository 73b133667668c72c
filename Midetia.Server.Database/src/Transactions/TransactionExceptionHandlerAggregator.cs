/*
 * Passes an exception to the one registered handler whose CanHandleException accepts it; with no
 * such handler, nothing happens. TransactionInterceptor rethrows afterward, so handlers can act on
 * the exception but not stop it.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Midetia.Server.Database.Transactions
{
    internal class TransactionExceptionHandlerAggregator : ITransactionExceptionHandlerAggregator
    {
        private readonly IEnumerable<ITransactionExceptionHandler> transactionExceptionHandlers;

        public TransactionExceptionHandlerAggregator(IEnumerable<ITransactionExceptionHandler> transactionExceptionHandlers)
        {
            this.transactionExceptionHandlers = transactionExceptionHandlers;
        }

        public void TryToHandleException(Exception exception)
        {
            // SingleOrDefault throws InvalidOperationException if two or more handlers accept the
            // same exception.
            var possibleHandler = transactionExceptionHandlers.SingleOrDefault(h => h.CanHandleException(exception));

            if (possibleHandler != null)
            {
                possibleHandler.HandleException(exception);
            }
        }
    }
}
