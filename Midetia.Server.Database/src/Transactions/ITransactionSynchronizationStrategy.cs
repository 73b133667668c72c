/*
 * Declares two overloads that run a service call alongside a Spring transaction definition and
 * status, with a name for the call.
 */
using System;

using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    /// <summary>
    /// Represents a strategy of synchronizing transactional service execution context.
    /// </summary>
    public interface ITransactionSynchronizationStrategy
    {
        void SynchronizeExecution(
            ITransactionDefinition transactionDefinition,
            ITransactionStatus transactionStatus,
            Action serviceInvocation,
            string serviceInvocationName);

        /// <summary>
        /// Generic counterpart that takes a Func&lt;T&gt; instead of an Action and returns T, for
        /// service calls that produce a result.
        /// </summary>
        T SynchronizeExecution<T>(
            ITransactionDefinition transactionDefinition,
            ITransactionStatus transactionStatus,
            Func<T> serviceInvocation,
            string serviceInvocationName);
    }
}
