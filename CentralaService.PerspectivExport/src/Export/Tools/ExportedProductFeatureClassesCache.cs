/*
 * Turns the configured feature names into feature class entities once, in the constructor, and
 * returns that same list on every call. A name the DAO can't find stops construction with
 * UnknownFeatureNameException, so a bad name fails when the cache is built rather than during
 * export.
 */
using System.Collections.Generic;
using System.Linq;
using CentralaService.PerspectivExport.Contract.Configuration;
using CentralaService.PerspectivExport.Exceptions;
using CentralaService.Products.Contract.Entities;
using CentralaService.Products.Contract.Dao;

namespace CentralaService.PerspectivExport.Export.Tools
{
    public class ExportedProductFeatureClassesCache : IExportedProductFeatureClassesCache
    {
        IList<ProductFeatureClass> FeatureClasses;

        public ExportedProductFeatureClassesCache(
            IProductsDao productsDao,
            IPerspectivExportConfigurationSection configuration
        )
        {
            FeatureClasses = configuration.ExportedFeatures.Select(featureName =>
            {
                var featureEntity = productsDao.GetProductFeatureClassByName(featureName);
                if (featureEntity == null)
                {
                    throw new UnknownFeatureNameException(featureName);
                }
                return featureEntity;
            }).ToList();
        }

        public IList<ProductFeatureClass> GetFeatureClasses()
        {
            // Each call returns the same list instance, so all callers share it.
            return FeatureClasses;
        }
    }
}
