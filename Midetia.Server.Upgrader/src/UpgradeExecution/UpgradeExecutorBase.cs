/*
 * UpgradeAll creates the bookkeeping structure if the validator finds it missing, then fetches
 * upgrades grouped by component name. It optionally drops groups that the execution strategy
 * rejects, rejects duplicate upgrade numbers, and runs each group in ascending number order.
 * Groups run in the order the provider returns them, and only upgrades within a group are sorted
 * here. Subclasses define what running one upgrade means through ExecuteUpgrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DbMaintenance;

namespace Midetia.Server.Upgrader.UpgradeExecution
{
    internal abstract class UpgradeExecutorBase : IUpgradeExecutor
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(UpgradeExecutorBase));

        private readonly IOrderedExecutableUpgradeProvider orderedExecutableUpgradeProvider;
        private readonly IUpgradeDbStructureValidator upgradeDbStructureValidator;
        private readonly IUpgradeDbStructureCreator upgradeDbStructureCreator;
        private readonly IUpgradeExecutionStrategy upgradeExecutionStrategy;
        
        protected UpgradeExecutorBase(
            IOrderedExecutableUpgradeProvider orderedExecutableUpgradeProvider,
            IUpgradeDbStructureValidator upgradeDbStructureValidator, 
            IUpgradeDbStructureCreator upgradeDbStructureCreator,
            IUpgradeExecutionStrategy upgradeExecutionStrategy)
        {
            this.orderedExecutableUpgradeProvider = orderedExecutableUpgradeProvider;
            this.upgradeDbStructureValidator = upgradeDbStructureValidator;
            this.upgradeDbStructureCreator = upgradeDbStructureCreator;
            this.upgradeExecutionStrategy = upgradeExecutionStrategy;
        }
        
        public void UpgradeAll()
        {
            if (!upgradeDbStructureValidator.IsValid())
            {
                upgradeDbStructureCreator.CreateStructure();
            }

            var componentUpgradesGroups = orderedExecutableUpgradeProvider.GetOrderedExecutableUpgrades();

            // The groups go into a list because they are enumerated twice, once for the duplicate
            // check and once for execution, and the strategy filter is a lazy Where.
            var componentUpgradesGroupsToEvaluate = new List<IGrouping<string, IUpgrade>>();
            componentUpgradesGroupsToEvaluate.AddRange(
                upgradeExecutionStrategy != null
                    ? ExecuteUpgradesStrategy(componentUpgradesGroups) : componentUpgradesGroups);

            // The duplicate check covers all groups before any upgrade executes, so a duplicate in
            // a later component stops the run before anything is upgraded.
            ThrowIfUpgradesWithEqualNumberExistInComponent(componentUpgradesGroupsToEvaluate);

            foreach (var componentUpgrades in componentUpgradesGroupsToEvaluate)
            {
                ExecuteComponentUpgrades(componentUpgrades.Key, componentUpgrades);
            }
        }

        private IEnumerable<IGrouping<string, IUpgrade>> ExecuteUpgradesStrategy(
            IEnumerable<IGrouping<string, IUpgrade>> componentUpgradesGroups)
        {
            return componentUpgradesGroups.Where(
                componentUpgradesGroup => 
                    upgradeExecutionStrategy.CanBeExecuted(componentUpgradesGroup.Key));
        } 

        /// <summary>
        /// For each upgrade, counts how many upgrades in its group share its number; equal numbers
        /// in different components are allowed. For example, numbers 1, 2, 2 throw UpgradeException
        /// at the second upgrade, naming its component and number 2.
        /// </summary>
        private static void ThrowIfUpgradesWithEqualNumberExistInComponent(IEnumerable<IGrouping<string, IUpgrade>> componentUpgradesGroups)
        {
            foreach (var componentUpgrades in componentUpgradesGroups)
            {
                foreach (var upgrade in componentUpgrades)
                {
                    var countOfUpgradesForNumber =
                                                componentUpgrades.Count(u => u.UpgradeInfo.UpgradeNumber == upgrade.UpgradeInfo.UpgradeNumber);

                    if (countOfUpgradesForNumber > 1)
                    {
                        throw new UpgradeException(
                            string.Format(
                                "Upgrade {0} number {1} is duplicated", upgrade.UpgradeInfo.ComponentName,
                                upgrade.UpgradeInfo.UpgradeNumber));
                    }
                }
            }
        }

        private void ExecuteComponentUpgrades(string componentName, IEnumerable<IUpgrade> componentUpgrades)
        {
            Logger.Info("Upgrading component " + componentName);

            // Duplicates were already rejected, so the order depends only on UpgradeNumber.
            var orderedUpgrades = componentUpgrades.OrderBy(u => u.UpgradeInfo.UpgradeNumber);

            foreach (var upgrade in orderedUpgrades)
            {
                ExecuteUpgrade(upgrade);
            }
        }

        /// <summary>
        /// Called once per upgrade, in order. An exception thrown here ends UpgradeAll for all
        /// remaining upgrades.
        /// </summary>
        protected abstract void ExecuteUpgrade(IUpgrade upgrade);
    }
}
