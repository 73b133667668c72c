/*
 * Database entity naming a financial transaction type, looked up by its Guid string.
 */
using Midetia.Server.Database;
using System;

namespace Market2Service.Database.Market2.Contract.FinancialTransactions.Database
{
    public class FinancialTransactionType : DatabaseEntity
    {
        public virtual string Guid { get; set; }

        public virtual string Name { get; set; }
    }
}
