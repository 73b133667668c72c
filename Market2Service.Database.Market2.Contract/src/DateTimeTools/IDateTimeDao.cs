/*
 * Data access for the current date-time, returned as a Borland-style double.
 */
namespace Market2Service.Database.Market2.Contract.DateTimeTools
{
    public interface IDateTimeDao
    {
        double GetCurrentBorlandDateTime();
    }
}
