/*
 * Stores promotion refunds as an insert-or-update and reports, for each store, the newest
 * modification time among its stored refunds. Before saving, the incoming product, which carries
 * only an index, is swapped for one carrying the id found in the product cache. The refund is then
 * matched against existing rows on product, promotion, sale date and store. All queries run
 * through the HibernateTemplate set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralaService.PromotionRefundations.Entities;
using CentralaService.Products.Contract.Entities;
using CentralaService.Products.Contract.Services;
using Midetia.Types;
using NHibernate;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.PromotionRefundations.Dao
{
    public interface IPromotionRefundationDao
    {
        void SavePromotionRefundations(PromotionRefundation refund);
        IDictionary<ulong, DateTime> GetLastPromotionRefundationTimePerStore();
    }

    internal class PromotionRefundationDao : HibernateDaoSupport, IPromotionRefundationDao
    {
        private readonly IProductIndexCache _productCache;

        public PromotionRefundationDao(HibernateTemplate hibernateTemplate, IProductIndexCache productCache)
        {
            HibernateTemplate = hibernateTemplate;
            _productCache = productCache;
        }

        public void SavePromotionRefundations(PromotionRefundation refund)
        {
            var productId = _productCache.GetProductIdByIndex(refund.Product.ProductIndex);
            // The product object is replaced rather than changed, so after this call the refund
            // holds only the product id and no longer its index.
            refund.Product = new Product {Id = productId};
            // These four values form the unique key PromotionRefund_UQ in the mapping, so at most
            // one row can match; SingleOrDefault returns null when none does.
            var existing = GetPromotionRefundation(refund.Product.Id.Value, refund.PromotionGuid,
                refund.SaleDate, refund.Store.Id.Value);
            if (existing == null)
            {
                HibernateTemplate.Save(refund);
            }
            else
            {
                // Only these two fields are copied, because the other fields equal the lookup key
                // and so already match.
                existing.ModificationTime = refund.ModificationTime;
                existing.RefundValue = refund.RefundValue;
                HibernateTemplate.Update(existing);
            }
        }

        private PromotionRefundation GetPromotionRefundation(ulong productId, string promotionGuid, DateTime saleDate,
            ulong storeId)
        {
            return HibernateTemplate.Execute(
                session =>
                    session.QueryOver<PromotionRefundation>()
                        .Where(p => p.Product.Id == productId)
                        .And(p => p.PromotionGuid == promotionGuid)
                        .And(p => p.SaleDate == saleDate)
                        .And(p => p.Store.Id == storeId)
                        .SingleOrDefault());
        }

        public IDictionary<ulong, DateTime> GetLastPromotionRefundationTimePerStore()
        {
            // A store with no stored refunds is absent from the dictionary, and the importer reads
            // that absence as having no refund history.
            return HibernateTemplate.Execute(
                session =>
                    session.Query<PromotionRefundation>()
                        .GroupBy(x => x.Store.Id.Value)
                        .ToDictionary(grouping => grouping.Key,
                            grouping => grouping.Max(x => x.ModificationTime)));
        }
    }
}
