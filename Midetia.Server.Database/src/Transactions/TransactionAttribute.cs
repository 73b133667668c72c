/*
 * Marks a method to run in a transaction. By default it is Required, joining an existing
 * transaction or starting one, and not read-only.
 */
using System;
using Spring.Transaction;

namespace Midetia.Server.Database.Transactions
{
    [AttributeUsage(AttributeTargets.Method)]
    [Serializable]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute()
        {
            this.TransactionPropagation = TransactionPropagation.Required;
            this.ReadOnly = false;
        }

        public TransactionPropagation TransactionPropagation { get; set; }

        public bool ReadOnly { get; set; }
    }
}
