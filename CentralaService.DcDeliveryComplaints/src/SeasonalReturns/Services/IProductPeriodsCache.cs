/*
 * Declares an internal cache contract with one parameterless method that returns a
 * TimestampedPeriods value.
 */
namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Services
{
    interface IProductPeriodsCache
    {
        TimestampedPeriods GetTimestampedPeriods();
    }
}
