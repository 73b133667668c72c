using System;

namespace Midetia.Server.Database.Transactions
{
    /// <summary>
    /// An aggregator of <see cref="ITransactionExceptionHandler"/> handlers. Implementations compose handler strategies.
    /// </summary>
    public interface ITransactionExceptionHandlerAggregator
    {
        /// <summary>
        /// Gives the exception to whichever composed handler accepts it.
        /// </summary>
        void TryToHandleException(Exception exception);
    }
}
