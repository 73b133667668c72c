/*
 * Maps MeasureUnit onto the DicJm table, keyed by nCode, with Value in sValue and PerspectivName
 * in perspectiv_name.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public sealed class MeasureUnitMapping : EntityMap<MeasureUnit>
    {
        public MeasureUnitMapping()
        {
            Table("DicJm");

            Id(u => u.Id).Column("nCode");

            Map(u => u.Value).Column("sValue");
            Map(u => u.PerspectivName).Column("perspectiv_name");
        }
    }
}
