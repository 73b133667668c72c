using System;

namespace CoreService.Utils.Contract.DateTimeTools
{
    /// <summary>
    /// Borland TDateTime values: days since 1899-12-30 with the time of day as the fraction,
    /// the same scale as OLE Automation dates.
    /// </summary>
    public static class BorlandDateTime
    {
        public static double ToBorlandDateTime(DateTime value)
        {
            return value.ToOADate();
        }

        public static int ToBorlandDate(DateTime value)
        {
            return (int)value.Date.ToOADate();
        }

        public static DateTime FromBorlandDateTime(double value)
        {
            return DateTime.FromOADate(value);
        }
    }
}
