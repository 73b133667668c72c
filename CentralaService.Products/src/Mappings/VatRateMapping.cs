/*
 * Maps VatRate onto DicVat, keyed by nCode, with Rate from dValue and Name from sValue; Product
 * links here through byVat.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public sealed class VatRateMapping : EntityMap<VatRate>
    {
        public VatRateMapping()
        {
            Table("DicVat");

            Id(v => v.Id).Column("nCode");

            Map(v => v.Rate).Column("dValue");
            Map(v => v.Name).Column("sValue");
        }
    }
}
