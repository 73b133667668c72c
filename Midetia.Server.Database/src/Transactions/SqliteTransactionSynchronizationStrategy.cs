/*
 * Makes new transactions from different threads run their service invocations one at a time, in
 * the order they were queued. Each new transaction appends its status to a list and waits on a
 * manual-reset event until its status is first. When it finishes, it removes itself and sets the
 * event, waking the waiters so the next in line proceeds. A joined transaction, or one started on
 * the thread already running, goes straight through.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    public class SqliteTransactionSynchronizationStrategy : ITransactionSynchronizationStrategy
    {
        private static readonly object SyncRoot = new object();
        private readonly ManualResetEvent resetEvent = new ManualResetEvent(false);
        private readonly LinkedList<ITransactionStatus> pendingTransactions = new LinkedList<ITransactionStatus>();
        /// <summary>
        /// Thread whose transaction is running now, or null; its further new transactions bypass
        /// the queue.
        /// </summary>
        private Thread runningThread;

        public void SynchronizeExecution(ITransactionDefinition transactionDefinition, ITransactionStatus transactionStatus, Action serviceInvocation, string serviceInvocationName)
        {
            // Wraps the action in a function returning null so both overloads share the queuing
            // logic.
            SynchronizeExecution(transactionDefinition, transactionStatus, () =>
            {
                serviceInvocation();
                return null as object;
            }, serviceInvocationName);
        }

        public T SynchronizeExecution<T>(ITransactionDefinition transactionDefinition, ITransactionStatus transactionStatus, Func<T> serviceInvocation, string serviceInvocationName)
        {
            T result;
            if (transactionStatus.IsNewTransaction && runningThread != Thread.CurrentThread)
            {
                EnqueueTransaction(transactionStatus);
                while (!ReferenceEquals(pendingTransactions.First.Value, transactionStatus))
                {
                    resetEvent.WaitOne();
                }

                try
                {
                    // Resets the event so the other waiters block again until this transaction
                    // sets it in the finally block.
                    resetEvent.Reset();
                    runningThread = Thread.CurrentThread;
                    result = serviceInvocation();
                }
                finally
                {
                    runningThread = null;
                    DequeueTransaction(transactionStatus);
                    resetEvent.Set();
                }
            }
            else
            {
                // A nested transaction, or a new one started by the thread of the running one, runs
                // under the queued outer one, so it skips the queue and cannot deadlock on itself.
                return serviceInvocation();
            }

            return result;
        }

        private void EnqueueTransaction(ITransactionStatus transactionStatus)
        {
            lock (SyncRoot)
            {
                pendingTransactions.AddLast(transactionStatus);
            }
        }

        private void DequeueTransaction(ITransactionStatus transactionStatus)
        {
            lock (SyncRoot)
            {
                pendingTransactions.Remove(transactionStatus);
            }
        }
    }
}
