/*
 * Finds exported products and groups changed since a cutoff time, each paired with the latest time
 * that counts as its change, and reads product features and single products. Level 6 rows are
 * returned as products and rows below level 6 as groups. The feature-checking query starts from
 * the plain product query and then raises or adds entries using feature stamps. All reads go
 * through the NHibernate session of the injected template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralaService.Products.Contract;
using CentralaService.Products.Contract.Dao;
using CentralaService.Products.Contract.Entities;
using CoreService.Utils.Contract.DateTimeTools;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.Products.Dao
{
    public class ProductsDao : HibernateDaoSupport, IProductsDao
    {
        /// <summary>
        /// The template must be assigned here, because Session and HibernateTemplate.Execute below
        /// both depend on it.
        /// </summary>
        public ProductsDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        /// <summary>
        /// The filter runs in the database, and the projection runs in memory after ToList so that
        /// MaxDateTime can be called. For example, creation 1 Jan, modification null and export 3
        /// Jan give a ModificationTime of 3 Jan.
        /// </summary>
        public IList<ProductWithModificationTime> GetProductsModifiedAfterDate(DateTime dateTime)
        {
            return
                Session.Query<Product>()
                    .Where(
                        p =>
                            p.HierarchyLevel == 6 &&
                            p.ExportToPerspectiv &&
                            (p.CreationTime >= dateTime || p.ModificationTime >= dateTime ||
                             p.ExportModificationTime >= dateTime))
                    .ToList()
                    .Select(
                        p =>
                            new ProductWithModificationTime
                            {
                                Product = p,
                                ModificationTime = MaxDateTime(p.CreationTime, p.ModificationTime, p.ExportModificationTime)
                            })
                    .ToList();
        }

        /// <summary>
        /// GetProductsModifiedAfterDate plus the exported products whose feature of one of the given
        /// classes was set, got its value changed or was deleted at or after dateTime (the Borland day
        /// stamps of cechaTowaru, cechaTowWartosc and cechaTowaruDeleted); ModificationTime is then the
        /// latest of the product's times and those stamps. One entry per product.
        /// </summary>
        public IList<ProductWithModificationTime> GetProductsModifiedAfterDateCheckingFeatures(DateTime dateTime, IList<ulong> featureClassIds)
        {
            // The cutoff is converted to the same stamp format as the OleTimestamp columns, so the
            // comparisons can run in SQL.
            var since = BorlandDateTime.ToBorlandDateTime(dateTime);
            var session = Session;
            // Each matching feature yields two pairs, one for its own stamp and one for its
            // value's stamp. Deleted features are joined to their product by id. The final Where
            // drops pairs whose stamp is older than since or null, because a feature matched on
            // one stamp may carry an older or missing other stamp. This filter is also what makes
            // Item2.Value below safe.
            var stamps = session.Query<ProductFeature>()
                .Where(f => featureClassIds.Contains(f.ProductFeatureClass.Id.Value) &&
                            f.Product.HierarchyLevel == 6 && f.Product.ExportToPerspectiv &&
                            (f.OleTimestamp >= since || f.ProductFeatureValue.OleTimestamp >= since))
                .Select(f => new { f.Product, f.OleTimestamp, ValueStamp = f.ProductFeatureValue.OleTimestamp })
                .ToList()
                .SelectMany(f => new[] { Tuple.Create(f.Product, f.OleTimestamp), Tuple.Create(f.Product, f.ValueStamp) })
                .Concat(
                    (from d in session.Query<ProductFeatureDeleted>()
                     join p in session.Query<Product>() on d.ProductId equals p.Id.Value
                     where featureClassIds.Contains(d.ProductFeatureClassId) && d.OleTimestamp >= since &&
                           p.HierarchyLevel == 6 && p.ExportToPerspectiv
                     select new { p, d.OleTimestamp })
                    .ToList()
                    .Select(d => Tuple.Create(d.p, d.OleTimestamp)))
                .Where(stamp => stamp.Item2 >= since);

            // The dictionary is keyed by product id, so the stamps can merge into the plain
            // results.
            var products = GetProductsModifiedAfterDate(dateTime).ToDictionary(p => p.Product.Id.Value);
            foreach (var stamp in stamps)
            {
                var time = BorlandDateTime.FromBorlandDateTime(stamp.Item2.Value);
                ProductWithModificationTime product;
                // A product found only through a feature stamp gets a new entry that starts at
                // that stamp's time.
                if (!products.TryGetValue(stamp.Item1.Id.Value, out product))
                {
                    products[stamp.Item1.Id.Value] = product = new ProductWithModificationTime { Product = stamp.Item1, ModificationTime = time };
                }
                // The entry keeps the latest time among its product times and all of its stamps.
                if (time > product.ModificationTime)
                {
                    product.ModificationTime = time;
                }
            }
            return products.Values.ToList();
        }

        /// <summary>
        /// This uses the same time rule as GetProductsModifiedAfterDate, but selects exported rows
        /// with a hierarchy level below 6.
        /// </summary>
        public IList<ProductWithModificationTime> GetGroupsModifiedAfterDate(DateTime dateTime)
        {
            return
                Session.Query<Product>()
                    .Where(
                        p =>
                            p.HierarchyLevel < 6 &&
                            p.ExportToPerspectiv &&
                            (p.CreationTime >= dateTime || p.ModificationTime >= dateTime ||
                             p.ExportModificationTime >= dateTime))
                    .ToList()
                    .Select(
                        p =>
                            new ProductWithModificationTime
                            {
                                Product = p,
                                ModificationTime = MaxDateTime(p.CreationTime, p.ModificationTime, p.ExportModificationTime)
                            })
                    .ToList();
        }

        /// <summary>
        /// Null times are skipped. Max on an empty sequence would throw, but both callers' filters
        /// require at least one time to be non-null.
        /// </summary>
        private DateTime MaxDateTime(params DateTime?[] dateTimes)
        {
            return dateTimes.Where(d => d.HasValue).Select(d => d.Value).Max();
        }

        /// <summary>
        /// This returns null when no class has the name, and throws if more than one does.
        /// </summary>
        public ProductFeatureClass GetProductFeatureClassByName(string featureName)
        {
            return Session.Query<ProductFeatureClass>().SingleOrDefault(f => f.Name == featureName);
        }

        /// <summary>
        /// Every requested class name is a key in the result, and it maps to "" when the product
        /// has no feature of that class.
        /// </summary>
        public IDictionary<string, string> GetFeaturesForProduct(ulong productId, IList<ProductFeatureClass> featureClasses)
        {
            var featureClassIds = featureClasses.Select(c => c.Id.Value).ToList();
            var featureClassIdToFeatureValue =
                Session.Query<ProductFeature>()
                    .Where(f => f.Product.Id == productId && featureClassIds.Contains(f.ProductFeatureClass.Id.Value))
                    .Select(f => new { ClassId = f.ProductFeatureClass.Id.Value, FeatureValue = f.ProductFeatureValue.Value })
                    .ToDictionary(x => x.ClassId, x => x.FeatureValue);

            return featureClasses.ToDictionary(c => c.Name, c =>
            {
                string feature;
                if (!featureClassIdToFeatureValue.TryGetValue(c.Id.Value, out feature))
                {
                    return "";
                }
                return feature;
            });
        }

        /// <summary>
        /// The product is loaded read-only, so the session does not track changes to it for
        /// flushing.
        /// </summary>
        public Product GetReadOnlyProductByIndex(string index)
        {
            return HibernateTemplate.Execute(session => session.QueryOver<Product>().Where(p => p.ProductIndex == index).ReadOnly().SingleOrDefault());
        }
    }
}
