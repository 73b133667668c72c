/*
 * Subclasses Spring.NET's transaction manager holder, DbProvider and HibernateTemplate with a type
 * parameter that no body uses. The parameter only makes each closed type distinct. A container can
 * then hold one registration per target database type and resolve the right instance by that type.
 */
using NHibernate;
using Spring.Data.Common;
using Spring.Data.NHibernate.Generic;
using Spring.Transaction.Support;

namespace Midetia.Server.Database.GenericDatabase
{
    public class GenericDatabaseTemplatesProvider<TTargetDatabase> : DatabaseTemplatesProvider
    {
        public GenericDatabaseTemplatesProvider(Spring.Data.NHibernate.HibernateTransactionManager hibernateTransactionManager, HibernateTemplate hibernateTemplate, TransactionTemplate transactionTemplate) 
            : base(hibernateTransactionManager, hibernateTemplate, transactionTemplate)
        {
        }
    }
    public class GenericDbProvider<TTargetDatabase> : DbProvider
    {
        public GenericDbProvider(IDbMetadata dbMetadata) : base(dbMetadata)
        {
        }
    }

    public class GenericHibernateTemplate<TTargetDatabase> : HibernateTemplate
    {
        public GenericHibernateTemplate(ISessionFactory sessionFactory)
            : base(sessionFactory)
        {
        }

        /// <summary>
        /// allowCreate is passed straight to the base template unchanged.
        /// </summary>
        public GenericHibernateTemplate(ISessionFactory sessionFactory, bool allowCreate)
            : base(sessionFactory, allowCreate)
        {
        }
    }
}
