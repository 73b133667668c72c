/*
 * Maps complaint positions to cs_delivery_complaint_pos. The link to the header is the
 * delivery_complaint_id key set by the header's HasMany mapping, so a position has no parent
 * property of its own.
 */
using CentralaService.DcDeliveryComplaints.Entities;
using Midetia.Server.Database;

namespace CentralaService.DcDeliveryComplaints.Db.Mapping
{
    public class DeliveryComplaintPositionMapping : EntityMap<DeliveryComplaintPosition>
    {
        public DeliveryComplaintPositionMapping()
        {
            Table("cs_delivery_complaint_pos");

            Map(d => d.PositionNumber).Column("position_number");
            Map(d => d.SupplierArticleCode).Column("supplier_article_code");
            Map(d => d.Status).Column("status").CustomType<DeliveryComplaintPosStatus>();
            Map(d => d.Info).Column("info");
            Map(d => d.ModificationTime).Column("modification_time");
        }
    }
}
