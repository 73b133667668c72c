/*
 * Maps ProductFeatureDeleted onto cechaTowaruDeleted with a scalar composite key. All three
 * columns form the identity, so one product and class may recur with different timestamps.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public class ProductFeatureDeletedMapping : EntityMap<ProductFeatureDeleted>
    {
        public ProductFeatureDeletedMapping()
        {
            Table("cechaTowaruDeleted");

            CompositeId()
                .KeyProperty(f => f.ProductId, "lTowarRef")
                .KeyProperty(f => f.ProductFeatureClassId, "lCechaTowKlasaRef")
                .KeyProperty(f => f.OleTimestamp, "dStempelCzasowy");
        }
    }
}
