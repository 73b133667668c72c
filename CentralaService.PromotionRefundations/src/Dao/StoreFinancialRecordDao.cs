/*
 * Finds the earliest date in a store's financial records, so that a store with no stored refunds
 * still has a starting point for refund queries.
 */
using System;
using System.Linq;
using CentralaService.PromotionRefundations.Entities;
using CoreService.Database.Contract;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.PromotionRefundations.Dao
{
    public interface IStoreFinancialRecordDao
    {
        DateTime? GetFirstRecordDate(int storeNumber);
    }

    internal class StoreFinancialRecordDao : HibernateDaoSupport, IStoreFinancialRecordDao
    {
        public StoreFinancialRecordDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public DateTime? GetFirstRecordDate(int storeNumber)
        {
            // Sorting ascending by Date makes the first row the earliest. The cast to DateTime?
            // makes FirstOrDefault return null when the store has no rows, instead of
            // DateTime.MinValue.
            return HibernateTemplate.Execute(
                session =>
                    session.Query<StoreFinancialRecord>()
                        .Where(x => x.StoreNumber == storeNumber)
                        .OrderBy(x => x.Date)
                        .Select(x => (DateTime?) x.Date)
                        .FirstOrDefault());
        }
    }
}
