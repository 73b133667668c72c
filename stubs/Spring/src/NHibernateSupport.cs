// Stand-in for Spring.NET (not served by NuGet): NHibernate integration
// (Spring.Data.NHibernate, .Generic, .Generic.Support): a transaction manager over real NHibernate
// transactions with thread-bound sessions, and the HibernateTemplate / HibernateDaoSupport that
// run data access on the session of the current transaction.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.CompilerServices;
using NHibernate;
using Spring.Dao;
using Spring.Data.Common;
using Spring.Data.Support;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Spring.Data.NHibernate
{
    /// <summary>The session and NHibernate transaction of one physical transaction, bound to the thread per session factory.</summary>
    public class SessionHolder : ISharedRollbackOnly
    {
        public SessionHolder(ISession session)
        {
            Session = session;
        }

        public ISession Session { get; private set; }

        public ITransaction Transaction { get; internal set; }

        public bool RollbackOnly { get; set; }
    }

    /// <summary>An NHibernate failure that is not an ADO.NET error.</summary>
    public class HibernateSystemException : UncategorizedDataAccessException
    {
        public HibernateSystemException(string message, Exception innerException) : base(message, innerException) { }
    }

    public static class SessionFactoryUtils
    {
        private static readonly ConditionalWeakTable<ISessionFactory, IDbProvider> Providers = new ConditionalWeakTable<ISessionFactory, IDbProvider>();

        /// <summary>The session of the transaction running on this thread for the factory, or null.</summary>
        public static SessionHolder GetBoundHolder(ISessionFactory sessionFactory)
        {
            return (SessionHolder)TransactionSynchronizationManager.GetResource(sessionFactory);
        }

        /// <summary>
        /// The transactional session, else (allowCreate) a new session that the caller owns.
        /// </summary>
        public static ISession GetSession(ISessionFactory sessionFactory, bool allowCreate)
        {
            var holder = GetBoundHolder(sessionFactory);
            if (holder != null)
                return holder.Session;
            if (!allowCreate)
                throw new InvalidOperationException("No Hibernate Session bound to thread, and configuration does not allow creation of a non-transactional one here");
            return sessionFactory.OpenSession();
        }

        /// <summary>Remembers which provider (hence error codes) the factory's connections come from.</summary>
        public static void RegisterDbProvider(ISessionFactory sessionFactory, IDbProvider dbProvider)
        {
            lock (Providers)
            {
                Providers.Remove(sessionFactory);
                if (dbProvider != null)
                    Providers.Add(sessionFactory, dbProvider);
            }
        }

        /// <summary>
        /// The given translator, else one over the factory's registered provider, else one over the
        /// metadata whose exception type matches the error (null when none does).
        /// </summary>
        public static IAdoExceptionTranslator GetTranslator(ISessionFactory sessionFactory, IAdoExceptionTranslator translator, Exception exception)
        {
            if (translator != null)
                return translator;
            IDbProvider provider = null;
            if (sessionFactory != null)
                lock (Providers)
                    Providers.TryGetValue(sessionFactory, out provider);
            if (provider == null)
            {
                var metadata = DbMetadata.FindFor(exception);
                if (metadata != null)
                    provider = new DbProvider(metadata);
            }
            return provider == null ? null : new ErrorCodeExceptionTranslator(provider);
        }

        /// <summary>
        /// Maps ADO.NET and NHibernate failures to the DataAccessException hierarchy; other exceptions
        /// (and DataAccessExceptions already translated by NHibernate's converter) are returned as they are.
        /// </summary>
        public static Exception ConvertAccessException(ISessionFactory sessionFactory, IAdoExceptionTranslator translator, Exception exception)
        {
            if (exception is DataAccessException)
                return exception;
            var ado = exception as ADOException;
            DbException dbException = null;
            for (var e = exception; e != null && dbException == null; e = e.InnerException)
                dbException = e as DbException;
            if (ado == null && dbException == null)
                return exception is HibernateException ? new HibernateSystemException(exception.Message, exception) : exception;

            var sql = ado != null ? ado.SqlString : null;
            // NHibernate's own message repeats the SQL, which the translated message already names.
            var task = exception is DbException || sql != null ? "Hibernate operation" : "Hibernate operation: " + exception.Message;
            var cause = (Exception)dbException ?? exception.InnerException ?? exception;
            var effective = GetTranslator(sessionFactory, translator, cause);
            return effective != null ? effective.Translate(task, sql, cause) : new UncategorizedAdoException(task, sql, null, cause);
        }
    }

    /// <summary>
    /// Begins, commits and rolls back NHibernate transactions. A new transaction opens its own
    /// session and binds it to the thread for the session factory; joined scopes share it.
    /// RequiresNew and NotSupported unbind the outer session and rebind it on completion.
    /// </summary>
    public class HibernateTransactionManager : IPlatformTransactionManager
    {
        private IDbProvider dbProvider;

        public HibernateTransactionManager(ISessionFactory sessionFactory)
        {
            SessionFactory = sessionFactory;
        }

        public ISessionFactory SessionFactory { get; private set; }

        /// <summary>The provider whose error codes translate this factory's failures (templates on the same factory use it too).</summary>
        public IDbProvider DbProvider
        {
            get { return dbProvider; }
            set
            {
                dbProvider = value;
                SessionFactoryUtils.RegisterDbProvider(SessionFactory, value);
            }
        }

        public ITransactionStatus GetTransaction(ITransactionDefinition definition)
        {
            definition = definition ?? new DefaultTransactionDefinition();
            var propagation = definition.PropagationBehavior;
            var existing = SessionFactoryUtils.GetBoundHolder(SessionFactory);
            if (existing != null)
            {
                switch (propagation)
                {
                    case TransactionPropagation.Never:
                        throw new IllegalTransactionStateException("Existing transaction found for transaction marked with propagation 'Never'");
                    case TransactionPropagation.Nested:
                        throw new IllegalTransactionStateException("Nested transactions are not supported");
                    case TransactionPropagation.NotSupported:
                        return new DefaultTransactionStatus(null, false, Suspend());
                    case TransactionPropagation.RequiresNew:
                        var suspended = Suspend();
                        try
                        {
                            return Begin(definition, suspended);
                        }
                        catch
                        {
                            TransactionSynchronizationManager.BindResource(SessionFactory, suspended);
                            throw;
                        }
                    default:
                        return new DefaultTransactionStatus(existing, false, null);
                }
            }

            switch (propagation)
            {
                case TransactionPropagation.Mandatory:
                    throw new IllegalTransactionStateException("No existing transaction found for transaction marked with propagation 'Mandatory'");
                case TransactionPropagation.Required:
                case TransactionPropagation.RequiresNew:
                case TransactionPropagation.Nested:
                    return Begin(definition, null);
                default:
                    return new DefaultTransactionStatus(null, false, null);
            }
        }

        public void Commit(ITransactionStatus transactionStatus)
        {
            var status = CheckStatus(transactionStatus);
            var holder = status.Transaction as SessionHolder;
            try
            {
                if (!status.IsNewTransaction)
                    return;
                if (holder.RollbackOnly)
                {
                    DoRollback(holder);
                    throw new UnexpectedRollbackException("Transaction rolled back because it has been marked as rollback-only");
                }
                try
                {
                    holder.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    try { if (holder.Transaction.IsActive) holder.Transaction.Rollback(); }
                    catch (Exception) { /* report the commit failure */ }
                    throw Convert(ex, "Could not commit Hibernate transaction");
                }
            }
            finally
            {
                Cleanup(status);
            }
        }

        public void Rollback(ITransactionStatus transactionStatus)
        {
            var status = CheckStatus(transactionStatus);
            var holder = status.Transaction as SessionHolder;
            try
            {
                if (status.IsNewTransaction)
                    DoRollback(holder);
                else if (holder != null)
                    holder.RollbackOnly = true;
            }
            finally
            {
                Cleanup(status);
            }
        }

        private DefaultTransactionStatus Begin(ITransactionDefinition definition, object suspended)
        {
            ISession session = null;
            try
            {
                session = SessionFactory.OpenSession();
                if (definition.ReadOnly)
                    session.FlushMode = FlushMode.Never;
                var holder = new SessionHolder(session);
                holder.Transaction = definition.TransactionIsolationLevel == IsolationLevel.Unspecified
                    ? session.BeginTransaction()
                    : session.BeginTransaction(definition.TransactionIsolationLevel);
                TransactionSynchronizationManager.BindResource(SessionFactory, holder);
                return new DefaultTransactionStatus(holder, true, suspended);
            }
            catch (Exception ex)
            {
                if (session != null)
                {
                    try { session.Close(); }
                    catch (Exception) { /* report the begin failure */ }
                }
                throw new CannotCreateTransactionException("Could not open Hibernate Session for transaction: " + ex.Message, ex);
            }
        }

        private void DoRollback(SessionHolder holder)
        {
            try
            {
                if (holder.Transaction.IsActive)
                    holder.Transaction.Rollback();
            }
            catch (Exception ex)
            {
                throw Convert(ex, "Could not roll back Hibernate transaction");
            }
        }

        private object Suspend()
        {
            return TransactionSynchronizationManager.UnbindResource(SessionFactory);
        }

        private void Cleanup(DefaultTransactionStatus status)
        {
            status.Completed = true;
            if (status.IsNewTransaction)
            {
                var holder = (SessionHolder)TransactionSynchronizationManager.UnbindResource(SessionFactory);
                try { holder.Session.Close(); }
                catch (Exception) { /* the connection goes back to the pool either way */ }
            }
            if (status.SuspendedResources != null)
                TransactionSynchronizationManager.BindResource(SessionFactory, status.SuspendedResources);
        }

        private Exception Convert(Exception ex, string message)
        {
            var converted = SessionFactoryUtils.ConvertAccessException(SessionFactory, null, ex);
            return converted != ex ? converted : new TransactionSystemException(message + ": " + ex.Message, ex);
        }

        private static DefaultTransactionStatus CheckStatus(ITransactionStatus transactionStatus)
        {
            var status = transactionStatus as DefaultTransactionStatus;
            if (status == null)
                throw new ArgumentException("Not a status of this transaction manager: " + transactionStatus);
            if (status.Completed)
                throw new IllegalTransactionStateException("Transaction is already completed - do not call commit or rollback more than once per transaction");
            return status;
        }
    }
}

namespace Spring.Data.NHibernate.Generic
{
    public delegate T HibernateDelegate<T>(ISession session);

    public delegate IList<T> FindHibernateDelegate<T>(ISession session);

    /// <summary>Named by Midetia.Server.Database's registrations only.</summary>
    public interface IHibernateOperations
    {
    }

    /// <summary>
    /// Runs data access on the session of the current transaction for its session factory; without
    /// one (and AllowCreate) on a new session that is flushed and closed afterwards. Failures are
    /// translated to the DataAccessException hierarchy.
    /// </summary>
    public class HibernateTemplate : IHibernateOperations
    {
        public HibernateTemplate(ISessionFactory sessionFactory) : this(sessionFactory, true)
        {
        }

        public HibernateTemplate(ISessionFactory sessionFactory, bool allowCreate)
        {
            SessionFactory = sessionFactory;
            AllowCreate = allowCreate;
        }

        public ISessionFactory SessionFactory { get; set; }

        public bool AllowCreate { get; set; }

        /// <summary>When null, the provider registered for the session factory (see HibernateTransactionManager.DbProvider) is used.</summary>
        public IAdoExceptionTranslator AdoExceptionTranslator { get; set; }

        public T Execute<T>(HibernateDelegate<T> del)
        {
            var holder = SessionFactoryUtils.GetBoundHolder(SessionFactory);
            var session = holder != null ? holder.Session : SessionFactoryUtils.GetSession(SessionFactory, AllowCreate);
            try
            {
                var result = del(session);
                if (holder == null && session.FlushMode != FlushMode.Never)
                    session.Flush();
                return result;
            }
            catch (Exception ex)
            {
                var converted = SessionFactoryUtils.ConvertAccessException(SessionFactory, AdoExceptionTranslator, ex);
                if (converted == ex)
                    throw;
                throw converted;
            }
            finally
            {
                if (holder == null)
                    session.Close();
            }
        }

        public IList<T> ExecuteFind<T>(FindHibernateDelegate<T> del)
        {
            return Execute(session => del(session));
        }

        public T Get<T>(object id)
        {
            return Execute(session => session.Get<T>(id));
        }

        public T Get<T>(object id, LockMode lockMode)
        {
            return Execute(session => session.Get<T>(id, lockMode));
        }

        public object Save(object entity)
        {
            return Execute(session => session.Save(entity));
        }

        public void SaveOrUpdate(object entity)
        {
            Execute<object>(session => { session.SaveOrUpdate(entity); return null; });
        }

        public void Update(object entity)
        {
            Execute<object>(session => { session.Update(entity); return null; });
        }
    }
}

namespace Spring.Data.NHibernate.Generic.Support
{
    /// <summary>Base for DAOs: holds their HibernateTemplate and exposes the current session.</summary>
    public abstract class HibernateDaoSupport
    {
        public HibernateTemplate HibernateTemplate { get; set; }

        /// <summary>
        /// The session of the current transaction; outside one (when the template allows creation)
        /// a new session that stays open, so lazy loading keeps working on what it returned.
        /// </summary>
        protected ISession Session
        {
            get { return SessionFactoryUtils.GetSession(HibernateTemplate.SessionFactory, HibernateTemplate.AllowCreate); }
        }
    }
}
