/*
 * Maps Product onto the Towar table. It covers scalar name, index and flag columns, Borland-format
 * timestamps, and many-to-one links to dictionary entities. The product's per-unit conversion rows
 * form a child collection. Most references set Cascade.None, so their rows must exist before a
 * product is saved. The MeasureUnits collection cascades every operation.
 */
using CentralaService.Products.Contract.Entities;
using CentralaService.Products.Contract.Enum;
using CentralaService.Users.Contract.Entities;
using CoreService.Database.Contract;
using Midetia.Server.Database;
using Midetia.Types;

namespace CentralaService.Products.Mappings
{
    public sealed class ProductMapping : EntityMap<Product>
    {
        public ProductMapping()
        {
            Table("Towar");

            // Ids come from the autoinc sequence, the same sequence Brand uses.
            Id(p => p.Id).Column("lTowarRef").GeneratedBy.Sequence("autoinc");

            Map(p => p.Name).Column("sNazwa");
            Map(p => p.ProductIndex).Column("sArtIndex");
            Map(p => p.ReceiptName).Column("sKrNazwa");
            Map(p => p.HierarchyIndex).Column("sGrIndex");
            Map(p => p.HierarchyLevel).Column("byCode");
            Map(p => p.Info).Column("sInfo");
            Map(p => p.IsWeighted).Column("bWagowy");
            // byTyp is read as a nullable ProductType, so a null column gives a null type.
            Map(p => p.ProductType).Column("byTyp").CustomType<ProductType?>();
            // The sale-to-base unit factor goes through Decimal3 instead of a plain decimal
            // mapping.
            Map(p => p.SaleToBaseMeasureUnitFactor).Column("dPrzelicznikSprz2Base").CustomType<Decimal3>();
            Map(f => f.ExportModificationTime).Column("exportModificationTime").CustomType<BorlandDateTimeType>();
            Map(f => f.ModificationTime).Column("czasMod").CustomType<BorlandDateTimeType>();
            Map(f => f.CreationTime).Column("czasutworzenia").CustomType<BorlandDateTimeType>();
            Map(f => f.StockManagement).Column("StockManagement").Not.Nullable();
            Map(f => f.PKWiU).Column("sPKWiU");
            Map(f => f.ExportToPerspectiv).Column("export_to_perspectiv");

            // User and OverheadLevel are Not.Nullable, so a product cannot be saved without both.
            References(p => p.User).Column("lUzytkRef").Cascade.None().Not.Nullable();
            References(p => p.VatRate).Column("byVat").Cascade.None();
            References(p => p.BaseMeasureUnit).Column("nJmBase").Cascade.None();
            References(p => p.SaleMeasureUnit).Column("nJmSprz").Cascade.None();
            References(p => p.Brand).Column("BrandId").Cascade.None();
            References(p => p.ActivityStatus).Column("nStatusAktywnosci").Cascade.None();
            References(p => p.FinancialTransactionType).Column("FinancialTransactionTypeId");
            References(p => p.OverheadLevel).Column("lPoziomNarzutuRef").Cascade.None().Not.Nullable();

            // Inverse leaves the lTowarRef key to each ProductMeasureUnit's Product reference.
            // Cascade.All saves and deletes those rows along with the product.
            HasMany(p => p.MeasureUnits).KeyColumn("lTowarRef").Inverse().Cascade.All();
        }
    }
}
