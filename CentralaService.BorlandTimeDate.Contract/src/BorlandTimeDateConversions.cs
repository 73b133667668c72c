using System;
using CoreService.Utils.Contract.DateTimeTools;

namespace CentralaService.BorlandTimeDate.Contract
{
    /// <summary>
    /// Borland day numbers (days since 1899-12-30, time of day as the fraction).
    /// </summary>
    public static class BorlandTimeDateConversions
    {
        public static DateTime FromBorlandDateTime(double value)
        {
            return BorlandDateTime.FromBorlandDateTime(value);
        }

        public static double ToBorlandDateTime(DateTime value)
        {
            return BorlandDateTime.ToBorlandDateTime(value);
        }
    }
}
