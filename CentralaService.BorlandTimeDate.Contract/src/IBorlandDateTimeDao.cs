using System;

namespace CentralaService.BorlandTimeDate.Contract
{
    /// <summary>
    /// The database's clock, as a Borland day number or as a date.
    /// </summary>
    public interface IBorlandDateTimeDao
    {
        double GetCurrentBorlandDateTime();

        DateTime GetCurrentDateTime();
    }
}
