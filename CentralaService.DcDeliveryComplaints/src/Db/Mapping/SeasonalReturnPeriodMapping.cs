/*
 * Maps seasonal return periods to cs_seasonal_return_period, one row per article code, stand and
 * begin-to-end date range, in the same shape as ProductPeriodDto.
 */
using CentralaService.DcDeliveryComplaints.Entities;
using Midetia.Server.Database;

namespace CentralaService.DcDeliveryComplaints.Db.Mapping
{
    public class SeasonalReturnPeriodMapping : EntityMap<SeasonalReturnPeriod>
    {
        public SeasonalReturnPeriodMapping()
        {
            Table("cs_seasonal_return_period");

            Map(x => x.SupplierArticleCode).Column("supplier_article_code");
            Map(x => x.Stand).Column("stand");
            Map(x => x.BeginDate).Column("begin_date");
            Map(x => x.EndDate).Column("end_date");
        }
    }
}
