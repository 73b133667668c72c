/*
 * Maps ProductFeatureValue onto cechaTowWartosc, keyed by lCechaTowWartoscRef; ProductFeature
 * points here through a column of that name.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public class ProductFeatureValueMapping : EntityMap<ProductFeatureValue>
    {
        public ProductFeatureValueMapping()
        {
            Table("cechaTowWartosc");

            Id(v => v.Id).Column("lCechaTowWartoscRef");

            Map(v => v.Value).Column("sWartosc");
            Map(v => v.OleTimestamp).Column("dStempelCzasowy");

            // Each value belongs to one feature class through lCechaTowKlasaRef, the key column of
            // cechaTowKlasa.
            References(v => v.ProductFeatureClass).Column("lCechaTowKlasaRef");
        }
    }
}
