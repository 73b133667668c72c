/*
 * Base class for transactional services. It holds the transaction manager that
 * TransactionInterceptor uses and offers NHibernate helpers that take the session as object and
 * cast it to ISession. UnproxyAndEvict returns the real entity behind a lazy proxy and detaches
 * it, so later changes to it are not tracked or flushed.
 */
using NHibernate;
using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    public abstract class TransactionalService : ITransactionalService
    {
        protected TransactionalService(IPlatformTransactionManager platformTransactionManager)
        {
            this.PlatformTransactionManager = platformTransactionManager;
        }

        #region ITransactionalService Members

        public IPlatformTransactionManager PlatformTransactionManager { get; private set; }

        #endregion

        protected static T Unproxy<T>(T obj, object session)
        {
            return (T)((ISession)session).GetSessionImplementation().PersistenceContext.Unproxy(obj);
        }

        protected static void Evict<T>(T obj, object session)
        {
            if (((ISession)session).Contains(obj))
            {
                ((ISession)session).Evict(obj);
            }
        }

        protected static void Initialize(object obj)
        {
            NHibernateUtil.Initialize(obj);
        }

        protected static T UnproxyAndEvict<T>(T obj, object session)
        {
            var unproxied = Unproxy(obj, session);
            Evict(unproxied, session);
            return unproxied;
        }
    }
}
