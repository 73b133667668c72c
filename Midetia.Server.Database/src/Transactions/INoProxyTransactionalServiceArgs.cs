/*
 * Bundles three read-only dependencies: a Spring transaction manager, a synchronization strategy,
 * and an exception handler aggregator, each exposed through a getter.
 */
using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    public interface INoProxyTransactionalServiceArgs
    {
        IPlatformTransactionManager PlatformTransactionManager
        {
            get;
        }

        ITransactionSynchronizationStrategy TransactionSynchronizationStrategy
        {
            get;
        }

        ITransactionExceptionHandlerAggregator TransactionExceptionHandlerAggregator
        {
            get;
        }
    }
}
