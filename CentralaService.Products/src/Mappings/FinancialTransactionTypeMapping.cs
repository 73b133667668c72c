/*
 * Maps FinancialTransactionType onto the FinancialTransactionType table, naming each column
 * explicitly.
 */
using CentralaService.Products.Contract.Entities;
using CoreService.Database.Contract;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public class FinancialTransactionTypeMapping : EntityMap<FinancialTransactionType>
    {
        public FinancialTransactionTypeMapping()
        {
            Table("FinancialTransactionType");

            Id(entity => entity.Id).Column("Id");

            Map(f => f.Name).Column("Name");
            Map(f => f.Guid).Column("Guid");
            // ModificationTime uses the lowercase modificationTime column and is converted through
            // BorlandDateTimeType instead of the default date mapping.
            Map(f => f.ModificationTime).Column("modificationTime").CustomType(typeof(BorlandDateTimeType));
            Map(f => f.Active).Column("Active");
        }
    }
}
