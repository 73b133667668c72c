/*
 * Pairs a timestamp with period rows that are loaded only when ProductPeriods.Value is first read.
 */
using System;
using System.Collections.Generic;
using CentralaService.DcDeliveryComplaints.Entities;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
    internal class TimestampedPeriods
    {
        public DateTime TimeStamp { get; set; }
        public Lazy<IList<SeasonalReturnPeriod>> ProductPeriods { get; set; }
    }
}
