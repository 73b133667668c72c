// Stand-in for Spring.NET (not served by NuGet): the transaction abstraction
// (Spring.Transaction, Spring.Transaction.Support) that the project's services, templates and
// interceptor use.
using System;
using System.Collections.Generic;
using System.Data;

namespace Spring.Transaction
{
    public enum TransactionPropagation
    {
        /// <summary>Join the current transaction, or start one.</summary>
        Required,
        /// <summary>Join the current transaction; fail when there is none.</summary>
        Mandatory,
        /// <summary>Suspend the current transaction, if any, and start a new one.</summary>
        RequiresNew,
        /// <summary>Suspend the current transaction, if any, and run without one.</summary>
        NotSupported,
        /// <summary>Run without a transaction; fail when there is one.</summary>
        Never,
        /// <summary>Savepoint-nested transaction (not supported by this stand-in).</summary>
        Nested
    }

    public interface ITransactionDefinition
    {
        TransactionPropagation PropagationBehavior { get; }
        IsolationLevel TransactionIsolationLevel { get; }
        bool ReadOnly { get; }
    }

    public interface ITransactionStatus
    {
        /// <summary>True when this status began the physical transaction (false when it joined one).</summary>
        bool IsNewTransaction { get; }

        /// <summary>True when a scope sharing the physical transaction asked for rollback.</summary>
        bool RollbackOnly { get; }

        /// <summary>True once committed or rolled back.</summary>
        bool Completed { get; }
    }

    public interface IPlatformTransactionManager
    {
        ITransactionStatus GetTransaction(ITransactionDefinition definition);
        void Commit(ITransactionStatus transactionStatus);
        void Rollback(ITransactionStatus transactionStatus);
    }

    public class TransactionException : Exception
    {
        public TransactionException(string message) : base(message) { }
        public TransactionException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class CannotCreateTransactionException : TransactionException
    {
        public CannotCreateTransactionException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class IllegalTransactionStateException : TransactionException
    {
        public IllegalTransactionStateException(string message) : base(message) { }
    }

    /// <summary>Commit was asked for, but a participating scope had marked the transaction rollback-only.</summary>
    public class UnexpectedRollbackException : TransactionException
    {
        public UnexpectedRollbackException(string message) : base(message) { }
    }

    public class TransactionSystemException : TransactionException
    {
        public TransactionSystemException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace Spring.Transaction.Support
{
    public class DefaultTransactionDefinition : ITransactionDefinition
    {
        public DefaultTransactionDefinition() : this(TransactionPropagation.Required)
        {
        }

        public DefaultTransactionDefinition(TransactionPropagation transactionPropagation)
        {
            PropagationBehavior = transactionPropagation;
            TransactionIsolationLevel = IsolationLevel.Unspecified;
        }

        public TransactionPropagation PropagationBehavior { get; set; }
        public IsolationLevel TransactionIsolationLevel { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>
    /// Status handed out by a transaction manager. Transaction is the manager's own holder object
    /// (null when running without a transaction); SuspendedResources is what was unbound to make
    /// room for it and is rebound on completion.
    /// </summary>
    public class DefaultTransactionStatus : ITransactionStatus
    {
        public DefaultTransactionStatus(object transaction, bool newTransaction, object suspendedResources)
        {
            Transaction = transaction;
            IsNewTransaction = newTransaction;
            SuspendedResources = suspendedResources;
        }

        public object Transaction { get; private set; }
        public bool IsNewTransaction { get; private set; }
        public object SuspendedResources { get; private set; }
        public bool Completed { get; internal set; }

        public bool RollbackOnly
        {
            get
            {
                var shared = Transaction as ISharedRollbackOnly;
                return shared != null && shared.RollbackOnly;
            }
        }
    }

    /// <summary>A transaction holder whose rollback-only mark is shared by every scope that joined it.</summary>
    public interface ISharedRollbackOnly
    {
        bool RollbackOnly { get; set; }
    }

    public delegate object TransactionDelegate(ITransactionStatus status);

    /// <summary>Runs a delegate in a transaction: commits when it returns, rolls back when it throws.</summary>
    public class TransactionTemplate : DefaultTransactionDefinition
    {
        public TransactionTemplate(IPlatformTransactionManager platformTransactionManager)
        {
            PlatformTransactionManager = platformTransactionManager;
        }

        public IPlatformTransactionManager PlatformTransactionManager { get; set; }

        public object Execute(TransactionDelegate transactionMethod)
        {
            if (PlatformTransactionManager == null)
                throw new InvalidOperationException("TransactionTemplate has no PlatformTransactionManager");
            var status = PlatformTransactionManager.GetTransaction(this);
            object result;
            try
            {
                result = transactionMethod(status);
            }
            catch (Exception)
            {
                if (!status.Completed)
                {
                    try { PlatformTransactionManager.Rollback(status); }
                    catch (Exception) { /* the callback's exception is the one to report */ }
                }
                throw;
            }
            PlatformTransactionManager.Commit(status);
            return result;
        }
    }

    /// <summary>Resources (e.g. the session of the current transaction) bound to the current thread, one per key.</summary>
    public static class TransactionSynchronizationManager
    {
        [ThreadStatic]
        private static Dictionary<object, object> resources;

        public static object GetResource(object key)
        {
            object value;
            return resources != null && resources.TryGetValue(key, out value) ? value : null;
        }

        public static void BindResource(object key, object value)
        {
            if (resources == null)
                resources = new Dictionary<object, object>(ReferenceComparer.Instance);
            if (resources.ContainsKey(key))
                throw new InvalidOperationException("A resource is already bound to this thread for key " + key);
            resources[key] = value;
        }

        public static object UnbindResource(object key)
        {
            var value = GetResource(key);
            if (value == null)
                throw new InvalidOperationException("No resource is bound to this thread for key " + key);
            resources.Remove(key);
            return value;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }
    }
}

namespace Spring.Transaction.Interceptor
{
    /// <summary>
    /// Namespace anchor: Midetia.Server.Database.Oracle imports Spring.Transaction.Interceptor but
    /// calls nothing in it (the project has its own Castle-based interceptor in
    /// Midetia.Server.Database.Transactions).
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}
