using System.Collections.Generic;
using Midetia.Server.Upgrader.Contract;

namespace Midetia.Server.Upgrader.UpgradeInfos
{
    /// <summary>
    /// Base interface for upgrade info Dao (DataAccessObject).
    /// </summary>
    public interface IUpgradeInfoDao
    {
        /// <summary>
        /// Gets all saved upgrades info.
        /// </summary>
        IEnumerable<UpgradeInfo> GetAll();

        /// <summary>
        /// Getc all upgrades for component.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        IList<UpgradeInfo> GetByComponent(string componentName);

        /// <summary>
        /// Saves upgrade.
        /// </summary>
        /// <param name="upgradeInfo">Upgrade to be saved.</param>
        void SaveAsInstalled(UpgradeInfo upgradeInfo);

        /// <summary>
        /// Checks if upgrade should should be saved. Upgrade should be saved if there is no upgrade with the same component name, version and script.
        /// </summary>
        /// <param name="upgradeInfo">Upgrade containing component name, version and scirpt.</param>
        bool UpgradeNeedsToBeInstalled(UpgradeInfo upgradeInfo);
    }
}
