/*
 * Maps RemovedGroup onto RemovedGroups, keyed by the hierarchy index string, so there is one row
 * per removed sGrIndex, with ModTime as a Borland timestamp.
 */
using CentralaService.Products.Contract.Entities;
using CoreService.Database.Contract;
using Midetia.Server.Database;

namespace CentralaService.Products.Mappings
{
    public sealed class RemovedGroupMapping : EntityMap<RemovedGroup>
    {
        public RemovedGroupMapping()
        {
            Table("RemovedGroups");

            Id(rg => rg.HierarchyIndex).Column("sGrIndex").Not.Nullable();

            Map(rg => rg.ModificationTime).Column("ModTime").CustomType<BorlandDateTimeType>().Not.Nullable();
        }
    }
}
