/*
 * Maps ProductFeature onto cechaTowaru, where each row links a product, a feature class and a
 * chosen value.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public class ProductFeatureMapping : EntityMap<ProductFeature>
    {
        public ProductFeatureMapping()
        {
            Table("cechaTowaru");

            // The key is built from the two references, so a product has at most one row per
            // feature class.
            CompositeId()
                .KeyReference(f => f.Product, "lTowarRef")
                .KeyReference(f => f.ProductFeatureClass, "lCechaTowKlasaRef");

            Map(f => f.OleTimestamp).Column("dStempelCzasowy");

            References(f => f.ProductFeatureValue).Column("lCechaTowWartoscRef");
        }
    }
}
