/*
 * Declares an internal contract that takes a date and a SeasonalReturnPeriodsDto request and
 * returns nothing.
 */
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;
using System;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
    interface IInsertSeasonalReturnPeriodsService
    {
        void InsertSeasonalReturnPeriods(DateTime date, SeasonalReturnPeriodsDto request);
    }
}
