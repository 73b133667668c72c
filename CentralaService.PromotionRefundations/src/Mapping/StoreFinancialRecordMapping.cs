/*
 * Maps store financial records onto the daneFinSklep table, keyed by store number, date and group
 * index.
 */
using CentralaService.PromotionRefundations.Entities;
using CoreService.Database.Contract;
using FluentNHibernate.Mapping;

namespace CentralaService.PromotionRefundations.Mapping
{
    public class StoreFinancialRecordMapping : ClassMap<StoreFinancialRecord>
    {
        public StoreFinancialRecordMapping()
        {
            Table("daneFinSklep");
            // There is no separate id column, which is why the entity overrides Equals and
            // GetHashCode.
            CompositeId()
                .KeyProperty(r => r.StoreNumber, "iNrSklepu")
                .KeyProperty(r => r.Date, "data").CustomType<BorlandDateTimeType>()
                .KeyProperty(r => r.GroupIndex, "sGrIndex");
        }
    }
}
