/*
 * Database entity for a financial transaction type with a string Guid, a name, an active flag and
 * a modification time.
 */
using System;
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public class FinancialTransactionType : DatabaseEntity
    {
        public virtual string Guid { get; set; }
        public virtual string Name { get; set; }
        public virtual DateTime ModificationTime { get; set; }
        public virtual bool Active { get; set; }
    }
}
