/*
 * Castle DynamicProxy interceptor that wraps calls in Spring.NET transactions described by the
 * TransactionAttribute on the target method. Special-name methods and methods without the
 * attribute run unchanged. Otherwise a transaction is taken from the target's own transaction
 * manager, the call runs (through the synchronization strategy when the transaction is new), and
 * then it is committed or rolled back. Exceptions from the call or the commit go to the handler
 * aggregator and are then rethrown.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Castle.DynamicProxy;
using log4net;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Midetia.Server.Database.Transactions
{
    internal class TransactionInterceptor : ITransactionInterceptor
    {
        /// <summary>
        /// The counter is static and incremented atomically; it only labels transactions in names.
        /// </summary>
        private static int transactionCounter = 0;

        private readonly ILog logger = LogManager.GetLogger(typeof(TransactionInterceptor));
        private readonly ITransactionSynchronizationStrategy transactionSynchronizationStrategy;
        private readonly ITransactionExceptionHandlerAggregator transactionExceptionHandlerAggregator;

        public TransactionInterceptor(
                ITransactionSynchronizationStrategy transactionSynchronizationStrategy, 
                ITransactionExceptionHandlerAggregator transactionExceptionHandlerAggregator)
        {
            this.transactionSynchronizationStrategy = transactionSynchronizationStrategy;
            this.transactionExceptionHandlerAggregator = transactionExceptionHandlerAggregator;
        }

        #region IInterceptor Members

        public void Intercept(IInvocation invocation)
        {
            // Property accessors and other special-name methods reach the target with no
            // transaction.
            if (invocation.Method.IsSpecialName)
            {
                logger.DebugFormat("Skipped (special name) {0}", invocation.Method.Name);
                invocation.Proceed();
                return;
            }

            var transactionalService = invocation.InvocationTarget as ITransactionalService;
            if (transactionalService == null)
            {
                // This check runs before the attribute lookup, so it throws even for methods
                // without the attribute.
                throw new ApplicationException("TransactionInterceptor used on a class which does not implement ITransactionalService: " + invocation.InvocationTarget.GetType());
            }

            // MethodInvocationTarget is the target class's method, so the attribute must sit on
            // the implementation, not the interface.
            var transactionDefinition = GetTransactionDefinition(invocation.MethodInvocationTarget);
            var createTransaction = transactionDefinition != null;

            if (!createTransaction)
            {
                invocation.Proceed();
                return;
            }

            ProceedInTransaction(invocation, transactionDefinition, transactionalService.PlatformTransactionManager);
        }

        #endregion

        private void ProceedInTransaction(IInvocation invocation, ITransactionDefinition transactionDefinition, IPlatformTransactionManager transactionManager)
        {
            // Under Required inside an outer transaction, IsNewTransaction is false: the call runs
            // directly, and Spring leaves the real commit to the outer owner.
            ITransactionStatus transactionStatus = transactionManager.GetTransaction(transactionDefinition);
            try
            {
                if (transactionStatus.IsNewTransaction)
                {
                    // Example: the fifth new transaction since startup, on a method Save, is named
                    // Save[5].
                    var currentTransaction = Interlocked.Increment(ref transactionCounter);
                    transactionSynchronizationStrategy.SynchronizeExecution(transactionDefinition, transactionStatus, invocation.Proceed, string.Format("{0}[{1}]", invocation.Method.Name, currentTransaction));
                }
                else
                {
                    invocation.Proceed();
                }
            }
            catch (Exception exception)
            {
                logger.DebugFormat("Exception {0}", invocation.Method.Name);
                // Skips a status already committed or rolled back, which Spring would refuse to
                // roll back again.
                if (!transactionStatus.Completed)
                {
                    transactionManager.Rollback(transactionStatus);
                }
                transactionExceptionHandlerAggregator.TryToHandleException(exception);
                throw;
            }

            // A status marked for rollback is rolled back even though no exception escaped.
            if (transactionStatus.RollbackOnly)
            {
                transactionManager.Rollback(transactionStatus);
            }
            else
            {
                try
                {
                    transactionManager.Commit(transactionStatus);
                }
                catch (Exception exception)
                {
                    transactionExceptionHandlerAggregator.TryToHandleException(exception);
                    throw;
                }
            }
        }

        private static ITransactionDefinition GetTransactionDefinition(MethodInfo targetMethod)
        {
            // Reads only attributes declared on this method; the attribute's AllowMultiple is
            // false by default, so at most one is found.
            var transactionAttribute = targetMethod.GetCustomAttributes(false).OfType<TransactionAttribute>().SingleOrDefault();
            return transactionAttribute == null
                ? null
                : new DefaultTransactionDefinition
                {
                    PropagationBehavior = transactionAttribute.TransactionPropagation,
                    ReadOnly = transactionAttribute.ReadOnly
                };
        }
    }
}
