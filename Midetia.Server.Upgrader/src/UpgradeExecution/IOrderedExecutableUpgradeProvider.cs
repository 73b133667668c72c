using System.Linq;
using Midetia.Server.Upgrader.Contract;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    /// <summary>
    /// Interface for provider which gets seqence of executable upgrades.
    /// </summary>
    internal interface IOrderedExecutableUpgradeProvider
    {
        /// <summary>
        /// Gets sequence of <see cref="IUpgrade"/> which should be executed.
        /// </summary>
        /// <returns>Ordered upgrades names and versions.</returns>
        IOrderedEnumerable<IGrouping<string, IUpgrade>> GetOrderedExecutableUpgrades();
    }
}
