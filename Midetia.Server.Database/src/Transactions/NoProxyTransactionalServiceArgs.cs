/*
 * Bundles the transaction manager, synchronization strategy and exception handler aggregator into
 * one object whose properties are set in the constructor and never changed after.
 * TransactionsModule registers it as INoProxyTransactionalServiceArgs, so the container fills all
 * three arguments from its other registrations.
 */
using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    internal class NoProxyTransactionalServiceArgs : INoProxyTransactionalServiceArgs
    {
        public NoProxyTransactionalServiceArgs(IPlatformTransactionManager platformTransactionManager, ITransactionSynchronizationStrategy transactionSynchronizationStrategy, ITransactionExceptionHandlerAggregator transactionExceptionHandlerAggregator)
        {
            this.PlatformTransactionManager = platformTransactionManager;
            this.TransactionSynchronizationStrategy = transactionSynchronizationStrategy;
            this.TransactionExceptionHandlerAggregator = transactionExceptionHandlerAggregator;
        }

        public IPlatformTransactionManager PlatformTransactionManager { get; private set; }

        public ITransactionSynchronizationStrategy TransactionSynchronizationStrategy { get; private set; }

        public ITransactionExceptionHandlerAggregator TransactionExceptionHandlerAggregator { get; private set; }
    }
}
