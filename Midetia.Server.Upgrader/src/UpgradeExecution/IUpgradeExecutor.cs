using System;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    /// <summary>
    /// Upgrade processor interface.
    /// </summary>
    public interface IUpgradeExecutor
    {
        /// <summary>
        /// General upgrade processor.
        /// </summary>
        /// <exception cref="Midetia.Server.Upgrader.Contract.UpgradeException">In case of an error. Exception contains detailed message.</exception>
        void UpgradeAll();
    }
}
