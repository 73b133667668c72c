/*
 * Links a product to an alternative measure unit and the decimal rate that converts it to the base
 * unit.
 */
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public class ProductMeasureUnit : DatabaseEntity
    {
        public virtual MeasureUnit MeasureUnit { get; set; }
        public virtual Product Product { get; set; }
        public virtual decimal ToBaseUnitConversionRate { get; set; }
    }
}
