/*
 * Bundles the Spring.NET NHibernate transaction manager, the Hibernate template and the
 * transaction template so they can be injected as one dependency. The constructor sets each of
 * them, and the private setters keep them fixed afterwards.
 */
using Spring.Data.NHibernate;
using Spring.Data.NHibernate.Generic;
using Spring.Transaction;
using Spring.Transaction.Support;
using HibernateTemplate = Spring.Data.NHibernate.Generic.HibernateTemplate;

namespace Midetia.Server.Database
{
    public class DatabaseTemplatesProvider
    {
        public DatabaseTemplatesProvider(
            HibernateTransactionManager hibernateTransactionManager,
            HibernateTemplate hibernateTemplate,
            TransactionTemplate transactionTemplate)
        {
            HibernateTransactionManager = hibernateTransactionManager;
            HibernateTemplate = hibernateTemplate;
            TransactionTemplate = transactionTemplate;
        }

        public HibernateTransactionManager HibernateTransactionManager { get; private set; }

        /// <summary>
        /// This is the generic HibernateTemplate, picked by the alias above.
        /// </summary>
        public HibernateTemplate HibernateTemplate { get; private set; }

        public TransactionTemplate TransactionTemplate { get; private set; }
    }
}
