/*
 * Supplies the feature classes whose values go into each exported product; an empty list means no
 * features are loaded.
 */
using System.Collections.Generic;
using CentralaService.Products.Contract.Entities;

namespace CentralaService.PerspectivExport.Export.Tools
{
    public interface IExportedProductFeatureClassesCache
    {
        IList<ProductFeatureClass> GetFeatureClasses();
    }
}
