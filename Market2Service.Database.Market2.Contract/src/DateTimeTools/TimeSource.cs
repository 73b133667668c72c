/*
 * Selects where the current time comes from: the system clock or the database.
 */
namespace Market2Service.Database.Market2.Contract.DateTimeTools
{
    public enum TimeSource
    {
        System = 0,
        Database = 1
    }
}
