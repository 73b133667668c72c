/*
 * Returns the current local date and time from the system clock. It also returns Borland-style
 * numeric forms of both, computed by BorlandDateTime.
 */
using CoreService.Utils.Contract.DateTimeTools;
using System;

namespace CoreService.Utils.DateTimeTools
{
    public class SystemDateTime : ICurrentDateTime
    {
        public DateTime GetDateTime()
        {
            return DateTime.Now;
        }

        public DateTime GetDate()
        {
            return DateTime.Today;
        }

        public double GetOleDateTime()
        {
            // Built from GetDateTime, so the numeric value and DateTime.Now come from the same
            // clock.
            return BorlandDateTime.ToBorlandDateTime(GetDateTime());
        }

        public int GetOleDate()
        {
            return BorlandDateTime.ToBorlandDate(GetDate());
        }
    }
}
