/*
 * Sends changes made since the last stored progress to Perspectiv in three passes: modified
 * product groups, modified products (each upserted and then attached to its group), and removed
 * groups. Each pass reads its own progress time and groups its rows by calendar day of
 * modification in ascending order. It sends the rows day by day and stores the end of each day as
 * it finishes, then stores the run's start time after the last day. Any exception stops the run
 * and is wrapped in DataToPerspectivExportException. Days that finished keep their stored
 * progress, so the next run resumes after them.
 */
using System;
using CentralaService.PerspectivExport.Contract.Export;
using CentralaService.PerspectivExport.Export.DataByRestSenders;
using System.Collections.Generic;
using System.Linq;
using log4net;
using CentralaService.PerspectivExport.Exceptions;
using CentralaService.Products.Contract;
using CentralaService.Products.Contract.Dao;
using CentralaService.Products.Contract.Entities;
using CentralaService.BorlandTimeDate.Contract;
using CentralaService.PerspectivExport.Export.Tools;

namespace CentralaService.PerspectivExport.Export
{
    public class ProductDataToPerspectivExporter : IDataToPerspectivExporter
    {
        private readonly IProductsDao ProductsDao;
        private readonly IRemovedGroupDao RemovedGroupDao;
        private readonly PerspectivRestProductModificationDataSender ProductModificationDataSender;
        private readonly PerspectivRestProductGroupsDataSender ProductGroupsSender;
        private readonly LastPerspectivExportDateHandler ExportDateHandler;
        private readonly PerspectivRestProductToGroupAssociationSender ProductToGroupAssociationSender;
        private readonly PerspectivRestDeleteProductGroupDataSender DeleteProductGroupDataSender;
        private readonly IBorlandDateTimeDao BorlandDateTime;
        /// <summary>
        /// Used to clear a product's PKWiU code that fails validation before the product is sent.
        /// </summary>
        private readonly IPkwiuValidator PkwiuValidatorImplementation;
        /// <summary>
        /// When it holds classes, the product query also returns products whose features in those
        /// classes changed.
        /// </summary>
        private readonly IExportedProductFeatureClassesCache FeaturesClassesCache;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ProductDataToPerspectivExporter));

        public ProductDataToPerspectivExporter(IProductsDao productsDao, IRemovedGroupDao removedGroupDao,
            PerspectivRestProductModificationDataSender productModificationDataSender,
            PerspectivRestProductGroupsDataSender productGroupsSender,
            LastPerspectivExportDateHandler exportDateHandler,
            PerspectivRestProductToGroupAssociationSender productToGroupAssociationSender,
            PerspectivRestDeleteProductGroupDataSender deleteProductGroupDataSender,
            IBorlandDateTimeDao borlandDateTime,
            IPkwiuValidator pkwiuValidator,
            IExportedProductFeatureClassesCache featuresClassesCache)
        {
            ProductsDao = productsDao;
            RemovedGroupDao = removedGroupDao;
            ProductModificationDataSender = productModificationDataSender;
            ProductGroupsSender = productGroupsSender;
            ExportDateHandler = exportDateHandler;
            ProductToGroupAssociationSender = productToGroupAssociationSender;
            DeleteProductGroupDataSender = deleteProductGroupDataSender;
            BorlandDateTime = borlandDateTime;
            PkwiuValidatorImplementation = pkwiuValidator;
            FeaturesClassesCache = featuresClassesCache;
        }

        public void Export()
        {
            try
            {
                DateTime currentDate;
                DateTime lastProductGroupsExportTime;
                DateTime lastProductsExportTime;
                List<IGrouping<DateTime, Product>> groupsForProcessedDays;
                List<IGrouping<DateTime, Product>> productsForProcessedDays;
                List<IGrouping<DateTime, RemovedGroup>> removedGroupsForProcessedDays;

                Logger.InfoFormat("Product data export to perspectiv started");
                // The run's start time is taken before the queries; it becomes the stored progress
                // once all days of a kind are sent, so a change made while the run goes on is
                // fetched again by the next run.
                currentDate = BorlandDateTime.GetCurrentDateTime();

                lastProductGroupsExportTime = ExportDateHandler.GetLastProductGroupsExportTime();
                groupsForProcessedDays =
                    GetGroupedAndSorted(ProductsDao.GetGroupsModifiedAfterDate(lastProductGroupsExportTime));

                lastProductsExportTime = ExportDateHandler.GetLastProductsExportTime();
                productsForProcessedDays = GetGroupedAndSorted(GetProductsModifiedAfterDate(lastProductsExportTime));

                // Grouped inline the same way as GetGroupedAndSorted, because these rows are
                // RemovedGroup entities rather than ProductWithModificationTime.
                removedGroupsForProcessedDays = RemovedGroupDao.GetRemovedGroupsAfterTime(
                        ExportDateHandler.GetLastRemovedGroupsExportTime()).OrderBy(removedGroup => removedGroup.ModificationTime.Date)
                    .GroupBy(rp => rp.ModificationTime.Date).ToList();

                // With nothing to send, no progress property is written, so the stored times stay
                // as they were.
                if (groupsForProcessedDays.Count == 0 && productsForProcessedDays.Count == 0 &&
                    removedGroupsForProcessedDays.Count == 0)
                {
                    Logger.Debug("No data to export");
                    return;
                }

                // The listing is logged at Info level, but only when debug logging is enabled.
                if (Logger.IsDebugEnabled)
                {
                    Logger.Info("Data to export:");
                    foreach (var group in groupsForProcessedDays)
                    {
                        Logger.InfoFormat("Date [{0}] groups [{1}]", group.Key.Date,
                            group.Select(g => g).Count());
                    }

                    foreach (var product in productsForProcessedDays)
                    {
                        Logger.InfoFormat("Date [{0}] products [{1}]", product.Key.Date,
                            product.Select(p => p).Count());
                    }

                    foreach (var removedGroup in removedGroupsForProcessedDays)
                    {
                        Logger.InfoFormat("Date [{0}] removed groups [{1}]", removedGroup.Key.Date,
                            removedGroup.Select(g => g).Count());
                    }
                }


                foreach (IGrouping<DateTime, Product> productGroupsForOneDay in groupsForProcessedDays)
                {
                    Logger.InfoFormat("Exporting GROUPS on date [{0}] FIRED:", productGroupsForOneDay.Key);
                    SendProductGroups(productGroupsForOneDay.Select(g => g), productGroupsForOneDay.Key);
                    // If a later day fails, progress stays at the end of the last finished day,
                    // and the next run fetches the whole failing day again. Items of that day that
                    // were sent before the failure are then sent a second time.
                    ExportDateHandler.UpdateProductGroupsExportTime(GetLastMomentOfDay(productGroupsForOneDay.Key));
                }

                // After the last day, progress jumps to the run's start time, so changes made later
                // today but before this run are not fetched again.
                if (groupsForProcessedDays.Any())
                {
                    ExportDateHandler.UpdateProductGroupsExportTime(currentDate);
                }

                // Products are handled only after every group day and the final group progress
                // update have finished.
                foreach (IGrouping<DateTime, Product> productsForOneDay in productsForProcessedDays)
                {
                    Logger.InfoFormat("Exporting PRODUCTS on date [{0}] FIRED:", productsForOneDay.Key);
                    SendAndAssociateProducts(productsForOneDay.Select(p => p), productsForOneDay.Key);
                    ExportDateHandler.UpdateProductsExportTime(GetLastMomentOfDay(productsForOneDay.Key));
                }

                if (productsForProcessedDays.Any())
                {
                    ExportDateHandler.UpdateProductsExportTime(currentDate);
                }

                foreach (IGrouping<DateTime, RemovedGroup> removedGroupsForOneDay in removedGroupsForProcessedDays)
                {
                    Logger.InfoFormat("Exporting REMOVED GROUPS on date [{0}] FIRED:", removedGroupsForOneDay.Key);
                    DeleteGroups(removedGroupsForOneDay.Select(rg => rg));
                    ExportDateHandler.UpdateRemovedGroupsExportTime(GetLastMomentOfDay(removedGroupsForOneDay.Key));
                }

                if (removedGroupsForProcessedDays.Any())
                {
                    ExportDateHandler.UpdateRemovedGroupsExportTime(currentDate);
                }
            }
            catch (Exception error)
            {
                // The job catches this type, logs it and moves on to the next exporter.
                throw new DataToPerspectivExportException(error);
            }
            finally
            {
                // Also runs on the early return when there is no data.
                Logger.InfoFormat("Product data export to perspectiv ended");
            }
        }

        /// <summary>
        /// When feature classes are cached, products whose feature of one of those classes changed are
        /// returned as well as the modified ones; if none are cached, only the modified products are
        /// returned.
        /// </summary>
        private IList<ProductWithModificationTime> GetProductsModifiedAfterDate(DateTime dateTime)
        {
            var featureClasses = FeaturesClassesCache.GetFeatureClasses();
            if (featureClasses.Any())
            {
                // Each cached class must have an Id value, since .Value is read on each one.
                return ProductsDao.GetProductsModifiedAfterDateCheckingFeatures(dateTime,
                    featureClasses.Select(c => c.Id.Value).ToList());
            }
            else
            {
                return ProductsDao.GetProductsModifiedAfterDate(dateTime);
            }
        }

        private void SendProductGroups(IEnumerable<Product> productGroupsForOneDay, DateTime currentDate)
        {
            if (productGroupsForOneDay == null)
            {
                return;
            }

            foreach (var productGroup in productGroupsForOneDay)
            {
                Logger.InfoFormat("Exporting group [{0}] on day [{1}]", productGroup.Name, currentDate);
                ProductGroupsSender.Send(productGroup);
            }
        }

        private void SendAndAssociateProducts(IEnumerable<Product> productsForOneDay, DateTime currentDate)
        {
            if (productsForOneDay == null)
            {
                return;
            }

            // Counting first enumerates the day's grouping once, so the log can show the position
            // as i out of the total, for example "[3/12]".
            var productCount = productsForOneDay.Count();
            var i = 1;

            foreach (var product in productsForOneDay)
            {
                Logger.InfoFormat("[{0}/{1}] Exporting product [{2}] of group [{3}] on day [{4}]:", i++, productCount,
                    product.ProductIndex, product.HierarchyIndex, currentDate);

                // Only a non-empty code is validated. An invalid one is set to null on the entity
                // itself before it is sent, so the product goes out without a PKWiU instead of
                // being skipped.
                if (!string.IsNullOrEmpty(product.PKWiU) && !PkwiuValidatorImplementation.Validate(product.PKWiU))
                {
                    Logger.WarnFormat("PKWiU:{0} of product index:[{1}] is not proper; Set PKWiU on null",
                        product.PKWiU, product.ProductIndex);
                    product.PKWiU = null;
                }

                Logger.InfoFormat("InsertOrUpdate product [{0}]", product.ProductIndex);
                // The product is upserted first and then associated with its HierarchyIndex group,
                // and both sends happen for every product.
                ProductModificationDataSender.Send(product);
                Logger.InfoFormat("Associate product [{0}] to group [{1}]", product.ProductIndex,
                    product.HierarchyIndex);
                ProductToGroupAssociationSender.Send(product);
            }
        }

        private void DeleteGroups(IEnumerable<RemovedGroup> removedGroupsForOneDay)
        {
            if (removedGroupsForOneDay == null)
            {
                return;
            }

            foreach (var removedGroup in removedGroupsForOneDay)
            {
                Logger.InfoFormat("Deleting group [{0}] modified at [{1}]", removedGroup.HierarchyIndex,
                    removedGroup.ModificationTime);
                // Only the removed group's HierarchyIndex is sent.
                DeleteProductGroupDataSender.Send(removedGroup.HierarchyIndex);
            }
        }

        private static List<IGrouping<DateTime, Product>> GetGroupedAndSorted(
            IList<ProductWithModificationTime> productsOrGroups)
        {
            // Keys are dates at midnight and elements are the Product objects. OrderBy is stable
            // and GroupBy keeps the order in which keys first appear, so days come out ascending
            // and rows within a day keep the DAO's order.
            return productsOrGroups.OrderBy(p => p.ModificationTime.Date)
                .GroupBy(p => p.ModificationTime.Date, p => p.Product).ToList();
        }

        private static DateTime GetLastMomentOfDay(DateTime dateTime)
        {
            // A day key of D 00:00 becomes D 23:59:59.999, so the stored progress covers the whole
            // day that was just sent.
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 23, 59, 59, 999);
        }
    }
}
