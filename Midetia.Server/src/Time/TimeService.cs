/*
 * Supplies the current local and UTC time from the system clock through the time-service
 * interface.
 */
using System;

namespace Midetia.Server.Time
{
    public class TimeService : ITimeService
    {
        public DateTime Now
        {
            get { return DateTime.Now; }
        }

        public DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
