/*
 * Runs database upgrades one at a time, each inside a Spring transaction that also records it as
 * installed, and supplies those upgrades grouped by component and ordered for execution.
 * UpgradeExecutor consults the upgrade info store before running anything, and for an upgrade
 * flagged for plugin confirmation it asks the allowed-modules repository about the component
 * first. OrderedExecutableUpgradeProvider sorts upgrades by number, groups them by component name,
 * then orders the groups by the priority of each group's first upgrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DbMaintenance;
using Midetia.Server.Upgrader.UpgradeInfos;
using log4net;
using Spring.Transaction.Support;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    /// <summary>
    /// Adds only the per-upgrade step to the base class; when no execution strategy is passed, null
    /// is forwarded to the base constructor.
    /// </summary>
    internal class UpgradeExecutor : UpgradeExecutorBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof (UpgradeExecutor));
        private readonly IUpgradeInfoDao upgradeInfoDao;
        private readonly TransactionTemplate transactionTemplate;
        private readonly ModulesAllowedForInstallationRepository modulesAllowedForInstallationRepository;

        public UpgradeExecutor(IOrderedExecutableUpgradeProvider orderedExecutableUpgradeProvider,
                               IUpgradeInfoDao upgradeInfoDao,
                               IUpgradeDbStructureValidator upgradeDbStructureValidator,
                               IUpgradeDbStructureCreator upgradeDbStructureCreator,
                               TransactionTemplate transactionTemplate,
                               ModulesAllowedForInstallationRepository modulesAllowedForInstallationRepository,
                               IUpgradeExecutionStrategy upgradeExecutionStrategy = null)
              : base(orderedExecutableUpgradeProvider, upgradeDbStructureValidator, upgradeDbStructureCreator, upgradeExecutionStrategy)
        {
            this.upgradeInfoDao = upgradeInfoDao;
            this.transactionTemplate = transactionTemplate;
            this.modulesAllowedForInstallationRepository = modulesAllowedForInstallationRepository;
        }

        /// <summary>
        /// Skips upgrades already recorded as installed. Confirmation is only checked on the
        /// upgrade whose number matches the confirmation number.
        /// </summary>
        protected override void ExecuteUpgrade(IUpgrade upgrade)
        {
            // Returning here happens before the confirmation check, so an upgrade already
            // installed never reaches the allowed-modules repository.
            if (!upgradeInfoDao.UpgradeNeedsToBeInstalled(upgrade.UpgradeInfo))
            {
                return;
            }

            if (upgrade.UpgradeNumberThatRequiresPluginInstallationConfirmation != null)
            {
                // For example, with a confirmation number of 5, only upgrade 5 triggers
                // verification, and upgrades 4 and 6 carrying the same value do not. Any exception
                // from the check is raised before the transaction is opened.
                if (upgrade.UpgradeNumberThatRequiresPluginInstallationConfirmation == upgrade.UpgradeInfo.UpgradeNumber)
                {
                    modulesAllowedForInstallationRepository.VerifyIfModuleIsValidForInstallation(upgrade.UpgradeInfo.ComponentName);
                }
            }

            // Running the upgrade and recording it in one transaction means a failed upgrade is
            // never marked installed.
            transactionTemplate.Execute(
                status =>
                {
                    try
                    {
                        // Saving comes after Execute, so the installed record is written only once
                        // the upgrade has returned, and inside the same transaction.
                        upgrade.Execute();
                        upgradeInfoDao.SaveAsInstalled(upgrade.UpgradeInfo);
                        Logger.InfoFormat("Upgrade {0} installed in version {1}", upgrade.GetType().Name, upgrade.UpgradeInfo.Version);
                        // The callback must return an object, and nothing reads the result of
                        // Execute here, so null is enough.
                        return null;
                    }
                    catch (Exception e)
                    {
                        // Only the message is logged here; the full exception carries on to the
                        // caller through the rethrow.
                        Logger.ErrorFormat("There was an error during execution of upgrade {0}, module '{1}'. Error: '{2}'", upgrade.UpgradeInfo.UpgradeNumber, upgrade.UpgradeInfo.ComponentName, e.Message);
                        // Rethrown so the transaction rolls back and the run stops.
                        throw;
                    }
                });
        }
    }

    internal class OrderedExecutableUpgradeProvider : IOrderedExecutableUpgradeProvider
    {
        private readonly IEnumerable<IUpgrade> upgrades;

        public OrderedExecutableUpgradeProvider(IEnumerable<IUpgrade> upgrades)
        {
            this.upgrades = upgrades;
        }

        #region Implementation of IOrderedExecutableUpgradeProvider

        /// <summary>
        /// Same ordering as FileUpgradeInfoProvider: numbers ascending within each component,
        /// components by the first upgrade's priority.
        /// </summary>
        public IOrderedEnumerable<IGrouping<string, IUpgrade>> GetOrderedExecutableUpgrades()
        {
            // For example, A#2 (priority 1), A#1 (priority 1) and B#1 (priority 0) sort by number
            // to A#1, B#1, A#2. They then group as A[1,2] and B[1], and B runs first on its lower
            // priority. GroupBy keeps the order inside each group, and the priorities of later
            // upgrades in a group are ignored.
            return upgrades.OrderBy(u => u.UpgradeInfo.UpgradeNumber)
                .GroupBy(u => u.UpgradeInfo.ComponentName)
                .OrderBy(component => component.First().UpgradeInfo.ComponentPriority);
        }

        #endregion
    }
}
