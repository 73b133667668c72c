/*
 * Maps Plu onto the Plu table, with many-to-one links to Product and MeasureUnit; PluDao filters
 * on the Product link.
 */
using CentralaService.Products.Contract.Entities;
using CoreService.Database.Contract;
using Midetia.Server.Database;
using Midetia.Server.Database.Mappings;

namespace CentralaService.Products.Mappings
{
    public sealed class PluMapping : EntityMap<Plu>
    {
        public PluMapping()
        {
            Table("Plu");

            Id(p => p.Id).Column("lPluRef");

            // Code is read through TrimmedStringUserType instead of the plain string mapping.
            Map(p => p.Code).Column("sPlu").CustomType<TrimmedStringUserType>();
            Map(p => p.DateStamp).Column("dStempelCzasowy").CustomType<BorlandDateTimeType>();

            // With Cascade.None, saving a Plu never saves the referenced product or unit, so they
            // must already exist.
            References(p => p.Product).Column("lTowarRef").Cascade.None();
            References(p => p.MeasureUnit).Column("nJm").Cascade.None();
        }
    }
}
