/*
 * Maps ProductActivityStatus onto a table of the same name. Description and the blocking flags
 * take their property names as column names.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public sealed class ProductActivityStatusMapping : EntityMap<ProductActivityStatus>
    {
        public ProductActivityStatusMapping()
        {
            // ReadOnly makes the mapping immutable, so NHibernate writes no changes to loaded
            // statuses back to these rows.
            ReadOnly();

            Table("ProductActivityStatus");

            Id(p => p.Id).Column("ProductActivityStatusId");

            Map(p => p.Description);
            Map(p => p.Archival);
            Map(p => p.DeliveryBlocked);
            Map(p => p.ExternalDeliveryBlocked);
            Map(p => p.OrderingBlocked);
            Map(p => p.SaleBlocked);

        }
    }
}
