/*
 * Maps refunds to the promotion_refundation table, with ids taken from a sequence. Product, store,
 * promotion GUID and sale date share one unique key, and the DAO's lookup matches on the same four
 * values.
 */
using CentralaService.Companies.Contract.Entities;
using CentralaService.PromotionRefundations.Entities;
using CentralaService.Products.Contract.Entities;
using Midetia.Types;
using Midetia.Server.Database;

namespace CentralaService.PromotionRefundations.Mapping
{
    public class PromotionRefundationMapping : EntityMap<PromotionRefundation>
    {
        public PromotionRefundationMapping()
        {
            Table("promotion_refundation");
            Id(r => r.Id, "promotion_refundation_id").GeneratedBy.Sequence("promotion_refundation_seq");
            // Giving several columns the same UniqueKey name makes a single composite unique
            // constraint rather than one constraint per column.
            References<Product>(r => r.Product, "product_id").UniqueKey("PromotionRefund_UQ");

            References<Company>(r => r.Store, "store_id").UniqueKey("PromotionRefund_UQ");
            Map(r => r.PromotionGuid, "promotion_guid").UniqueKey("PromotionRefund_UQ");
            Map(r => r.SaleDate, "sale_date").UniqueKey("PromotionRefund_UQ");
            Map(r => r.RefundValue, "refundation_value");
            Map(r => r.ModificationTime, "modification_time");
        }
    }
}
