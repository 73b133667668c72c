/*
 * Maps OverheadLevel onto PoziomNarzutu, keyed by lPoziomNarzutuRef. ProductMapping joins a
 * product to its overhead level through a column of the same name.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public class OverheadLevelMapping : EntityMap<OverheadLevel>
    {
        public OverheadLevelMapping()
        {
            Table("PoziomNarzutu");
            Id(p => p.Id).Column("lPoziomNarzutuRef");
            Map(p => p.Name).Column("sNazwa");
            Map(p => p.Active).Column("bAktywny");
            Map(p => p.Guid).Column("Guid");
            Map(p => p.Local).Column("bLokalny");
            Map(p => p.DefaultOverhead).Column("dNarzutDomyslny");
        }
    }
}
