/*
 * Result of a successful periods read: the payload, plus the time sent back as its Last-Modified
 * header.
 */
using System;
using CentralaService.DcDeliveryComplaints.Db;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
    internal class GetSeasonalReturnPeriodsResult
    {
        public SeasonalReturnPeriodsDto Dto { get; set; }
        public DateTime LastModified { get; set; }
    }
}
