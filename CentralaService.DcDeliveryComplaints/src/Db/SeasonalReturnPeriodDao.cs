/*
 * Reads, wipes and refills the seasonal return periods table. Replacing the set means calling
 * DeleteAllProductPeriods and then SaveProductPeriods, and both calls should share one transaction
 * so that a failed save does not leave the table empty.
 */
using System.Collections.Generic;
using System.Linq;
using CentralaService.DcDeliveryComplaints.Entities;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.DcDeliveryComplaints.Db
{
    internal class SeasonalReturnPeriodDao : HibernateDaoSupport, ISeasonalReturnPeriodDao
    {
        public SeasonalReturnPeriodDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public IList<SeasonalReturnPeriod> GetProductPeriods()
        {
            return HibernateTemplate.Execute(session => session.Query<SeasonalReturnPeriod>().ToList());
        }

        public void DeleteAllProductPeriods()
        {
            // The raw SQL delete bypasses the session, so periods already loaded into it stay in
            // memory. The count of affected rows is discarded.
            HibernateTemplate.Execute(session => session.CreateSQLQuery("delete from cs_seasonal_return_period").ExecuteUpdate());
        }

        public void SaveProductPeriods(IEnumerable<SeasonalReturnPeriod> periods)
        {
            foreach (var period in periods)
                HibernateTemplate.Save(period);
        }
    }
}
