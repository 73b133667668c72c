/*
 * Looks up a financial transaction type entity by its Guid string.
 */
namespace Market2Service.Database.Market2.Contract.FinancialTransactions
{
    using Database;

    public interface IFinancialTransactionTypeDao
    {
        FinancialTransactionType GetFinancialTransactionTypeByGuid(string guid);
    }
}
