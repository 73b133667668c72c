/*
 * Database entity for a product activity status: a description plus nullable flags for ordering,
 * delivery, external delivery and sale blocks, and archival.
 */
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public class ProductActivityStatus : DatabaseEntity
    {
        public virtual string Description { get; set; }
        public virtual bool? OrderingBlocked { get; set; }
        public virtual bool? DeliveryBlocked { get; set; }
        public virtual bool? ExternalDeliveryBlocked { get; set; }
        public virtual bool? SaleBlocked { get; set; }
        public virtual bool? Archival { get; set; }
    }
}
