/*
 * Maps ProductMeasureUnit onto jMiar, keyed by lJMRef, with the conversion rate in
 * dPrzelicznikJm2Base. Its Product reference owns the key of ProductMapping's inverse MeasureUnits
 * collection.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public class ProductMeasureUnitMapping : EntityMap<ProductMeasureUnit>
    {
        public ProductMeasureUnitMapping()
        {
            Table("jMiar");

            Id(mu => mu.Id).Column("lJMRef");
            Map(mu => mu.ToBaseUnitConversionRate).Column("dPrzelicznikJm2Base");

            References(mu => mu.MeasureUnit).Column("nJm");
            References(mu => mu.Product).Column("lTowarRef");
        }
    }
}
