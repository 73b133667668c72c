/*
 * Closes Spring's HibernateTransactionManager over a target database type so each database
 * resolves its own manager.
 */
using NHibernate;
using Spring.Data.NHibernate;

namespace Midetia.Server.Database.GenericDatabase
{
    public class GenericTransactionManager<TTargetDatabase> : HibernateTransactionManager
    {
        public GenericTransactionManager(ISessionFactory sessionFactory) : base(sessionFactory)
        {
        }
    }
}
