using System;
using System.Diagnostics;
using System.Threading;
using log4net;
using NHibernate;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Midetia.Server.Database.Transactions
{
    /// <summary>
    /// Do use this class instead of creating a Spring Transaction Hack when interception based transactions are not enough.
    /// Do remember that running an interface based transactional service from within NoProxyTransactionalService does not work, use NoProxyTransactionalService subclass instead - Callbacks!.
    /// 
    /// Unless transacted session is a requirement do use IHibernateOperation and run queries from simple transactional services, e.g. For working with IList{...} requiring a session beyond the transaction.
    /// </summary>
    public abstract class NoProxyTransactionalService : ITransactionalService
    {
        /// <summary>
        /// Shared by every instance and subclass. It only numbers new transactions so that their
        /// log tags can be told apart.
        /// </summary>
        private static int transactionCounter;

        private readonly ILog logger = LogManager.GetLogger(typeof(NoProxyTransactionalService));
        private readonly INoProxyTransactionalServiceArgs noProxyTransactionalServiceArgs;

        protected NoProxyTransactionalService(INoProxyTransactionalServiceArgs args)
        {
            noProxyTransactionalServiceArgs = args;
        }

        /// <summary>
        /// Running a non-readonly Transaction
        /// </summary>
        /// <param name="transactionDelegate">Enclose commands with a transaction scope via a delegate</param>
        /// <param name="propagation"></param>
        public void RunInTransaction(Action transactionDelegate, TransactionPropagation propagation = TransactionPropagation.Required)
        {
            ProceedInTransaction(transactionDelegate, false, propagation);
        }

        /// <summary>
        /// Running a read only Transaction
        /// </summary>
        /// <param name="transactionDelegate">Enclose commands with a transaction scope via a delegate</param>
        /// <param name="propagation"></param>
        public void RunInReadOnlyTransaction(Action transactionDelegate, TransactionPropagation propagation = TransactionPropagation.Required)
        {
            ProceedInTransaction(transactionDelegate, true, propagation);
        }

        /// <summary>
        /// Running a non-readonly Transaction with a Func
        /// </summary>
        /// <param name="transactionDelegate">Enclose commands with a transaction scope via a delegate</param>
        /// <param name="propagation"></param>
        public T RunInTransaction<T>(Func<T> transactionDelegate, TransactionPropagation propagation = TransactionPropagation.Required)
        {
            return ProceedInTransaction(transactionDelegate, false, propagation);
        }

        /// <summary>
        /// Running a read only Transaction with a Func
        /// </summary>
        /// <param name="transactionDelegate">Enclose commands with a transaction scope via a delegate</param>
        /// <param name="propagation"></param>
        public T RunInReadOnlyTransaction<T>(Func<T> transactionDelegate, TransactionPropagation propagation = TransactionPropagation.Required)
        {
            return ProceedInTransaction(transactionDelegate, true, propagation);
        }

        private void ProceedInTransaction(Action transactionDelegate, bool isReadOnly, TransactionPropagation propagation = TransactionPropagation.Required)
        {
            ProceedInTransaction<object>(() =>
                                       {
                                           transactionDelegate();
                                           return null;
                                       }, isReadOnly, propagation, 3);
        }

        /// <summary>
        /// Users with TransactionAttributes cannot create any DB interactive commands from within a non-proxied class 
        /// (see "Callbacks" space warning http://static.springsource.org/spring/docs/1.2.9/reference/transaction.html in the chapter 9.6 )
        /// </summary>
        /// <typeparam name="TResult">Generic type parameter, represents the type of the return type of the entire delegate chain</typeparam>
        /// <param name="transactionDelegate">Enclose HQL/SQL queries and commands here</param>
        /// <param name="isReadOnly">Inits a transaction to read only mode</param>
        /// <param name="propagation"></param>
        /// <returns></returns>
        private TResult ProceedInTransaction<TResult>(Func<TResult> transactionDelegate, bool isReadOnly, TransactionPropagation propagation, int callerFrame = 2)
        {
            // callerFrame counts frames up from this method: 2 from the generic entry points, 3
            // through the Action wrapper. Adding or removing a wrapper between the public entry
            // point and here changes which method name gets logged.
            string callerMethodName = new StackFrame(callerFrame).GetMethod().Name;
            TResult result;
            var defaultTransactionDefinition = PrepareTransactionDefinition(isReadOnly, propagation);
            ITransactionStatus ts = PlatformTransactionManager.GetTransaction(defaultTransactionDefinition);

            try
            {
                // The call joined a transaction that was already running, so the delegate runs
                // directly without the synchronization strategy or a new counter tag.
                if (!ts.IsNewTransaction)
                {
                    result = transactionDelegate();
                }
                else
                {
                    // For example, the third new transaction started from a method named Save is
                    // tagged "Save[3]".
                    var counter = Interlocked.Increment(ref transactionCounter);
                    string callerAttributes = string.Format("{0}[{1}]", callerMethodName, counter);
                    result = noProxyTransactionalServiceArgs.TransactionSynchronizationStrategy.SynchronizeExecution(defaultTransactionDefinition, ts, transactionDelegate, callerAttributes);
                }
            }
            catch (Exception exception)
            {
                logger.DebugFormat("Exception {0}", callerMethodName);
                // The strategy may already have finished the transaction. This check avoids
                // rolling back a status that is already completed.
                if (!ts.Completed)
                    PlatformTransactionManager.Rollback(ts);
                noProxyTransactionalServiceArgs.TransactionExceptionHandlerAggregator.TryToHandleException( exception);
                // The aggregator only gets to see the exception. The bare throw rethrows it with
                // its stack intact.
                throw;
            }
            // This is reached only when the delegate did not throw, so the rollback in the catch
            // block and this commit never both run.
            ExecuteDependOnStatus(ts);

            return result;
        }

        private void ExecuteDependOnStatus(ITransactionStatus transactionStatus)
        {
            // A rollback-only flag, set by the delegate or a participating inner scope, forces a
            // rollback even though no exception was thrown.
            if (transactionStatus.RollbackOnly)
            {
                PlatformTransactionManager.Rollback(transactionStatus);
            }
            else
            {
                try
                {
                    PlatformTransactionManager.Commit(transactionStatus);
                }
                catch (Exception exception)
                {
                    noProxyTransactionalServiceArgs.TransactionExceptionHandlerAggregator.TryToHandleException(exception);
                    throw;
                }
            }

        }

        private static DefaultTransactionDefinition PrepareTransactionDefinition(bool isReadOnly, TransactionPropagation propagation)
        {
            var defaultTransactionDefinition = new DefaultTransactionDefinition(propagation)
            {
                ReadOnly = isReadOnly
            };
            return defaultTransactionDefinition;
        }

        public IPlatformTransactionManager PlatformTransactionManager
        {
            get { return noProxyTransactionalServiceArgs.PlatformTransactionManager; }
        }

        /// <summary>
        /// The session argument must be an NHibernate ISession, or the cast throws
        /// InvalidCastException.
        /// </summary>
        protected static T Unproxy<T>(T obj, object session)
        {
            return (T)((ISession)session).GetSessionImplementation().PersistenceContext.Unproxy(obj);
        }

        protected static void Evict<T>(T obj, object session)
        {
            // Evict is called only for objects this session holds.
            if (((ISession)session).Contains(obj))
            {
                ((ISession)session).Evict(obj);
            }
        }

        protected static void Initialize(object obj)
        {
            NHibernateUtil.Initialize(obj);
        }

        /// <summary>
        /// Unproxy runs first so that the real entity, not its proxy, is evicted and returned.
        /// </summary>
        protected static T UnproxyAndEvict<T>(T obj, object session)
        {
            T result = Unproxy(obj, session);
            Evict(result, session);
            return result;
        }
    }
}
