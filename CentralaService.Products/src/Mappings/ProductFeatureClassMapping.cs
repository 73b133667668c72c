/*
 * Maps ProductFeatureClass onto cechaTowKlasa, keyed by lCechaTowKlasaRef, with Name in sNazwa;
 * feature values and features reference this key.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public class ProductFeatureClassMapping : EntityMap<ProductFeatureClass>
    {
        public ProductFeatureClassMapping()
        {
            Table("cechaTowKlasa");

            Id(c => c.Id).Column("lCechaTowKlasaRef");

            Map(c => c.Name).Column("sNazwa");
        }
    }
}
