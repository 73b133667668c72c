/*
 * Closes Spring's TransactionTemplate over a target database type so each database can resolve a
 * template bound to its own transaction manager.
 */
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Midetia.Server.Database.GenericDatabase
{
    public class GenericTransactionTemplate<TTargetDatabase> : TransactionTemplate
    {
        public GenericTransactionTemplate(IPlatformTransactionManager platformTransactionManager) : base(platformTransactionManager)
        {
        }
    }
}
