/*
 * Contract for the seasonal return periods table: read all rows, delete all rows, and insert a new
 * set.
 */
using System.Collections.Generic;
using CentralaService.DcDeliveryComplaints.Entities;

namespace CentralaService.DcDeliveryComplaints.Db
{
    internal interface ISeasonalReturnPeriodDao
    {
        IList<SeasonalReturnPeriod> GetProductPeriods();
        void DeleteAllProductPeriods();
        void SaveProductPeriods(IEnumerable<SeasonalReturnPeriod> periods);
    }
}
