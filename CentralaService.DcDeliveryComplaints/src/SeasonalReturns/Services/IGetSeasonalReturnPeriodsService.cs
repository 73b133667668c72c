/*
 * Declares an internal contract that returns a GetSeasonalReturnPeriodsResult from a nullable
 * ifModifiedSince time.
 */
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;
using System;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
    interface IGetSeasonalReturnPeriodsService
    {
        GetSeasonalReturnPeriodsResult GetSeasonalReturnPeriods(DateTime? ifModifiedSince);
    }
}
