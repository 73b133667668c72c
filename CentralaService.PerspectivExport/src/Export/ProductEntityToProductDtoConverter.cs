/*
 * Builds the sync DTO that the product modification sender serializes from a product entity. Basic
 * fields come straight from the entity. Feature values are loaded through IProductsDao only when
 * the cache holds feature classes. Measure units go into one list: first the product's own units
 * with their conversion rates, then the sale unit and each PLU's unit with rate 1.0, but only when
 * no unit with the same short name is already present.
 */
using System.Linq;
using CentralaService.PerspectivExport.Contract.Dto;
using CentralaService.PerspectivExport.Export.Tools;
using CentralaService.PerspectivExport.Contract.Configuration;
using CentralaService.Products.Contract.Entities;
using CentralaService.Products.Contract.Dao;
using MeasureUnit = CentralaService.PerspectivExport.Contract.Dto.MeasureUnit;

namespace CentralaService.PerspectivExport.Export
{
    public class ProductEntityToProductDtoConverter
    {
        readonly IProductsDao ProductsDao;
        readonly IPluDao PluDao;
        readonly ICentralaMeasureUnitToPerspectivMeasureUnitConverter MeasureUnitConverter;
        readonly IExportedProductFeatureClassesCache FeaturesClassesCache;

        public ProductEntityToProductDtoConverter(
            IProductsDao productsDao,
            IPluDao pluDao,
            ICentralaMeasureUnitToPerspectivMeasureUnitConverter measureUnitConverter,
            IExportedProductFeatureClassesCache featuresClassesCache
        )
        {
            ProductsDao = productsDao;
            PluDao = pluDao;
            MeasureUnitConverter = measureUnitConverter;
            FeaturesClassesCache = featuresClassesCache;
        }

        public ProductSyncDto Convert(Product product)
        {
            // Pkwiu falls back to an empty string when null; the label unit name comes from the
            // sale unit id, and a missing sale unit passes null to the converter.
            var dto = new ProductSyncDto
            {
                Index = product.ProductIndex,
                IsActive = CheckIfActive(product),
                Name = product.Name,
                Pkwiu = product.PKWiU ?? "",
                VatRate = product.VatRate.Name,
                LabelMeasureUnitShortName = MeasureUnitConverter.Convert(product.SaleMeasureUnit?.Id),
            };
            // The label and sale units share one converted value, so their names always agree.
            dto.SaleMeasureUnitShortName = dto.LabelMeasureUnitShortName;
            dto.ShortName = product.ReceiptName;

            var featureClasses = FeaturesClassesCache.GetFeatureClasses();

            if (featureClasses.Any())
            {
                // Requires product.Id to have a value, but only when feature classes are
                // configured.
                dto.Features = ProductsDao.GetFeaturesForProduct(product.Id.Value, featureClasses);
            }

            // Duplicates among the product's own units are not removed; only units added later are
            // checked by name.
            var uniqueMeasureUnitsForSenderPackage = product.MeasureUnits
                .Select(p => new MeasureUnit
                {
                    ConversionRate = p.ToBaseUnitConversionRate,
                    ShortName = MeasureUnitConverter.Convert(p.MeasureUnit.Id)
                }).ToList();

            // Example: product units kg and g with sale unit pcs gives kg, g, then pcs at rate
            // 1.0; if the sale unit is kg, nothing is added.
            if (!uniqueMeasureUnitsForSenderPackage.Exists(m => m.ShortName == dto.SaleMeasureUnitShortName))
            {
                uniqueMeasureUnitsForSenderPackage.Add(new MeasureUnit
                {
                    ShortName = dto.SaleMeasureUnitShortName,
                    ConversionRate = 1.0m
                });
            }

            // The unit of every PLU is also added with rate 1.0 when it is absent; a missing PLU
            // unit reaches the unit converter as null. ToList runs this side effect before
            // MeasureUnits is assigned below, so that order must stay.
            dto.PluCodes = PluDao.GetProductPlu(product).Select(e =>
            {
                // The converter is called up to three times per PLU for the same id.
                if (!uniqueMeasureUnitsForSenderPackage.Exists(m => m.ShortName == MeasureUnitConverter.Convert(e.MeasureUnit?.Id)))
                {
                    uniqueMeasureUnitsForSenderPackage.Add(new MeasureUnit
                    {
                        ShortName = MeasureUnitConverter.Convert(e.MeasureUnit?.Id),
                        ConversionRate = 1.0m
                    });
                }
                // The PLU's unit name is already in the unit list because of the check above.
                return new PluCode()
                {
                    Code = e.Code,
                    MeasureUnitShortName = MeasureUnitConverter.Convert(e.MeasureUnit?.Id)
                };
            }).ToList();

            dto.MeasureUnits = uniqueMeasureUnitsForSenderPackage;
            return dto;
        }

        /// <summary>
        /// A null ActivityStatus or a null SaleBlocked counts as inactive; SaleBlocked true gives
        /// inactive, and false gives active.
        /// </summary>
        private static bool CheckIfActive(Product product)
        {
            if (product.ActivityStatus == null || product.ActivityStatus.SaleBlocked == null)
            {
                return false;
            }
            return product.ActivityStatus.SaleBlocked != true;
        }
    }
}
