/*
 * Stored form of ProductPeriodDto: a supplier article code, a stand, and the period's begin and
 * end dates.
 */
using System;
using Midetia.Server.Database;

namespace CentralaService.DcDeliveryComplaints.Entities
{
    public class SeasonalReturnPeriod : DatabaseEntity
    {
        public virtual string SupplierArticleCode { get; set; }

        public virtual string Stand { get; set; }

        public virtual DateTime BeginDate { get; set; }

        public virtual DateTime EndDate { get; set; }
    }
}
