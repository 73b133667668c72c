/*
 * Runs the service invocation at once on the calling thread, with no queuing or locking, and
 * ignores the definition, status and name. TransactionsModule registers it as the synchronization
 * strategy.
 */
using System;
using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    public class DefaultSynchronizationStrategy : ITransactionSynchronizationStrategy
    {
        public void SynchronizeExecution(ITransactionDefinition transactionDefinition, ITransactionStatus transactionStatus, Action serviceInvocation, string serviceInvocationName)
        {
            serviceInvocation();
        }

        public T SynchronizeExecution<T>(ITransactionDefinition transactionDefinition, ITransactionStatus transactionStatus, Func<T> serviceInvocation, string serviceInvocationName)
        {
            return serviceInvocation();
        }
    }
}
