/*
 * Query-only contract over products and their features. The change-tracking lookups take a cutoff
 * time and return ProductWithModificationTime pairs, for products or for groups, one variant also
 * taking feature class ids. The feature lookups resolve a class by name and read one product's
 * values, keyed by string, for a list of classes.
 */
using CentralaService.Products.Contract.Entities;
using Midetia.Server.Database;
using System;
using System.Collections.Generic;

namespace CentralaService.Products.Contract.Dao
{
    public interface IProductsDao
    {
        /// <summary>
        /// Returns products paired with a modification time at or after the given one.
        /// </summary>
        IList<ProductWithModificationTime> GetProductsModifiedAfterDate(DateTime dateTime);

        IList<ProductWithModificationTime> GetProductsModifiedAfterDateCheckingFeatures(DateTime dateTime, IList<ulong> featureClassIds);

        IList<ProductWithModificationTime> GetGroupsModifiedAfterDate(DateTime dateTime);

        ProductFeatureClass GetProductFeatureClassByName(string featureName);

        IDictionary<string, string> GetFeaturesForProduct(ulong productId, IList<ProductFeatureClass> featureClasses);

        Product GetReadOnlyProductByIndex(string index);
    }
}
