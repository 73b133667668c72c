using System;

namespace Midetia.Server.Database.LivenessCheck
{
    /// <summary>
    /// Checks that the database answers by querying its current system time.
    /// </summary>
    public interface ILivenessCheckDao
    {
        /// <summary>
        /// Gets system date from database
        /// </summary>
        /// <returns>Server date and time</returns>
        DateTime CheckLiveness();
    }
}
