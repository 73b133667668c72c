using System;

namespace Midetia.Server.Upgrader
{
    /// <summary>
    /// An upgrade or the upgrade bookkeeping cannot go on; the message says why.
    /// </summary>
    public class UpgradeException : Exception
    {
        public UpgradeException(string message) : base(message)
        {
        }

        public UpgradeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
