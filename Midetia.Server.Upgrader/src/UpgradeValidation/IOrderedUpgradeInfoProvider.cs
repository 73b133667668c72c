using System.Linq;
using Midetia.Server.Upgrader.Contract;

namespace Midetia.Server.Upgrader.UpgradeValidation
{
    /// <summary>
    /// Interface for provider which gets ordered upgrades.
    /// </summary>
    internal interface IOrderedUpgradeInfoProvider
    {
        /// <summary>
        /// Gets sequence of upgrades.
        /// </summary>
        IOrderedEnumerable<IGrouping<string, UpgradeInfo>> GetOrderedUpgradeInfos();
    }
}
