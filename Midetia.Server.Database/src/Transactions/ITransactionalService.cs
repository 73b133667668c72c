using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    /// <summary>
    /// Represents a transactional service.
    /// </summary>
    public interface ITransactionalService
    {
        /// <summary>
        /// Gets the reference to the transaction manager used by this service.
        /// </summary>
        IPlatformTransactionManager PlatformTransactionManager
        {
            // The transaction manager this service's transactions are run through.
            get;
        }
    }
}
