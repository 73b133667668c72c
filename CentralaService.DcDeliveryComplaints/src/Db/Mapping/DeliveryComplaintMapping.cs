/*
 * Maps complaint headers to cs_delivery_complaint, stores the status enum through a custom type,
 * and owns the positions collection.
 */
using CentralaService.DcDeliveryComplaints.Entities;
using Midetia.Server.Database;

namespace CentralaService.DcDeliveryComplaints.Db.Mapping
{
    public class DeliveryComplaintMapping : EntityMap<DeliveryComplaint>
    {
        public DeliveryComplaintMapping()
        {
            Table("cs_delivery_complaint");

            Map(x => x.StoreShortName).Column("store_short_name");
            Map(x => x.DocumentNumber).Column("document_number");
            Map(x => x.DocumentDate).Column("document_date");
            Map(x => x.Status).Column("status").CustomType<DeliveryComplaintHeaderStatus>();
            Map(x => x.ModificationTime).Column("modification_time");

            // Cascade.All saves, updates and deletes positions together with their header. The
            // non-nullable, non-updatable key writes delivery_complaint_id in each position's
            // insert and never rewrites it.
            HasMany(x => x.Positions)
                .KeyColumn("delivery_complaint_id")
                .Cascade.All()
                .Not.KeyNullable()
                .Not.KeyUpdate();
        }
    }
}
