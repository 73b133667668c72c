/*
 * Checks that the database matches the upgrades shipped with the application, using the upgrade
 * info provider for what is available and the upgrade info DAO for what is installed. The database
 * upgrade structure is checked first. Then each component, taken in provider order and optionally
 * filtered by the approval strategy, is compared record by record against its installed upgrades.
 * The first failing component ends validation with false, with the reason written to the injected
 * logger, while duplicate upgrade numbers within a component raise UpgradeException instead.
 */
using System.Collections.Generic;
using System.Linq;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DbMaintenance;
using Midetia.Server.Upgrader.UpgradeInfos;
using log4net;

namespace Midetia.Server.Upgrader.UpgradeValidation
{
    internal class UpgradeValidator : IUpgradeValidator
    {
        /// <summary>
        /// The placeholders are in reverse order: {0} is the upgrade number and {1} the component
        /// name, matching the argument order of the string.Format call below.
        /// </summary>
        private const string UpgradesDuplicateMessage = "More than one {1} upgrades have the same number {0}";

        private readonly IOrderedUpgradeInfoProvider orderedUpgradeInfoProvider;
        private readonly IUpgradeInfoDao upgradeInfoDao;
        private readonly IUpgradeDbStructureValidator upgradeDbStructureValidator;
        private readonly IUpgradeValidationApprovalStrategy upgradeValidationApprovalStrategy;
        /// <summary>
        /// Supplied by the caller rather than taken from LogManager, so every validation failure is
        /// written wherever the caller chooses.
        /// </summary>
        private readonly ILog logger;

        public UpgradeValidator(IOrderedUpgradeInfoProvider orderedUpgradeInfoProvider,
                                IUpgradeInfoDao upgradeInfoDao,
                                IUpgradeDbStructureValidator upgradeDbStructureValidator,
                                IUpgradeValidationApprovalStrategy upgradeValidationApprovalStrategy,
                                ILog logger)
        {
            this.orderedUpgradeInfoProvider = orderedUpgradeInfoProvider;
            this.upgradeInfoDao = upgradeInfoDao;
            this.upgradeDbStructureValidator = upgradeDbStructureValidator;
            this.upgradeValidationApprovalStrategy = upgradeValidationApprovalStrategy;
            this.logger = logger;
        }

        /// <summary>
        /// Returns false on the first component that fails. Components the strategy does not
        /// approve are skipped. Duplicate upgrade numbers throw instead of returning false.
        /// </summary>
        public bool ValidateUpgrades()
        {
            // This runs before the provider or the DAO is touched, so without a valid structure no
            // upgrade data is read at all.
            if (!upgradeDbStructureValidator.IsValid())
            {
                logger.ErrorFormat("There's no valid upgrade structure in the database.");
                return false;
            }
            var orderedUpgradeInfos = orderedUpgradeInfoProvider.GetOrderedUpgradeInfos();

            bool result;
            foreach (var component in orderedUpgradeInfos)
            {
                // Skipped components count as valid, so if every component is skipped, or the
                // provider returns none, the method returns true.
                if (!CanUpgradeComponentBeValidated(component.Key))
                {
                    continue;
                }

                // The group is materialized once because the checks below walk it several times.
                result = ValidateComponentUpgrades(component.Key, component.ToList());
                if (!result)
                {
                    return false;
                }
            }

            return true;
        }

        private bool CanUpgradeComponentBeValidated(string componentName)
        {
            // A null strategy approves every component.
            return upgradeValidationApprovalStrategy == null || (upgradeValidationApprovalStrategy != null && upgradeValidationApprovalStrategy.CanUpgradeComponentBeValidated(componentName));
        }

        /// <summary>
        /// Fails if any available upgrade is not installed, if an installed upgrade has no source,
        /// or if a forced newer version exists.
        /// </summary>
        private bool ValidateComponentUpgrades(string componentName, IList<UpgradeInfo> componentUpgrades)
        {
            // This runs before the DAO lookup, so a duplicate stops validation with an exception
            // even when the component would also fail for another reason.
            ThrowIfComponentHasDuplicatedUpgrades(componentUpgrades);

            var installedUpgradeInfos = upgradeInfoDao.GetByComponent(componentName);

            // The order of checks decides which error is reported. For example, with available
            // 1,2,3 and installed 1,2, number 3 has no record, so this check fails. With available
            // 1,2 and installed 1,2,4, this check passes, and the missing-source check below fails
            // instead.
            if (NewUpgradesAvailable(installedUpgradeInfos, componentUpgrades))
            {
                logger.ErrorFormat("New upgrades for {0} component are available.", componentName);
                return false;
            }

            if (IsComponentUpgradeMissing(installedUpgradeInfos, componentUpgrades))
            {
                return false;
            }

            if (NewUpgradeVersionsAreAvailable(installedUpgradeInfos, componentUpgrades))
            {
                logger.ErrorFormat("New upgrade versions for {0} component are available.", componentName);
                return false;
            }

            return true;
        }

        private static void ThrowIfComponentHasDuplicatedUpgrades(IList<UpgradeInfo> componentUpgrades)
        {
            foreach (var upgradeInfo in componentUpgrades)
            {
                // With numbers [1,2,2], the first 2 counts two matches, so the exception is thrown
                // on the first duplicate met.
                var equalUpgrades = componentUpgrades.Count(ui => ui.UpgradeNumber == upgradeInfo.UpgradeNumber);

                if (equalUpgrades > 1)
                {
                    throw new UpgradeException(string.Format(UpgradesDuplicateMessage, upgradeInfo.UpgradeNumber, upgradeInfo.ComponentName));
                }
            }
        }

        private static bool NewUpgradeVersionsAreAvailable(IEnumerable<UpgradeInfo> installedUpgrades, IEnumerable<UpgradeInfo> componentUpgrades)
        {
            // True only when the upgrade has ForceNewVersion and a higher version than the
            // installed upgrade with the same number. For example, installed version 1 and
            // available version 2 with ForceNewVersion set.
            return componentUpgrades.Any(availableUpgrade => installedUpgrades.Any(installedUpgrade => availableUpgrade.ForceNewVersion &&
                                                                                                        installedUpgrade.UpgradeNumber == availableUpgrade.UpgradeNumber &&
                                                                                                        installedUpgrade.Version < availableUpgrade.Version));
        }

        private static bool NewUpgradesAvailable(IEnumerable<UpgradeInfo> installedUpgrades, IEnumerable<UpgradeInfo> componentUpgrades)
        {
            // True if any available upgrade number has no installed record. An empty component
            // never triggers this.
            return !componentUpgrades.All(availableUpgrade => installedUpgrades.Any(installedUpgrade => installedUpgrade.UpgradeNumber == availableUpgrade.UpgradeNumber));
        }

        /// <summary>
        /// installedUpgrades is typed as IList so that its first element can be read for the
        /// component name in the log message.
        /// </summary>
        private bool IsComponentUpgradeMissing(IList<UpgradeInfo> installedUpgrades, IEnumerable<UpgradeInfo> componentUpgrades)
        {
            // SingleOrDefault throws if two available upgrades share a number, but duplicates were
            // already rejected earlier.
            var missingUpgrades = installedUpgrades.Select(installedUpgrade => new
                                                               {
                                                                   installedUpgrade,
                                                                   upgradeSource =
                                                                    componentUpgrades.SingleOrDefault(
                                                                        availableUpgrade =>
                                                                        availableUpgrade.UpgradeNumber ==
                                                                        installedUpgrade.UpgradeNumber)
                                                               }).Where(u => u.upgradeSource == null).ToList();
            // An empty installed list also ends here, since there is nothing to look up.
            if (missingUpgrades.Count == 0)
            {
                return false;
            }

            // Indexing installedUpgrades[0] is valid here because a missing upgrade implies at
            // least one installed record.
            logger.ErrorFormat("Sources for {0} component are missing for installed upgrades: {1}.", installedUpgrades[0].ComponentName, string.Join(", ", missingUpgrades.Select(u => u.installedUpgrade.UpgradeNumber)));
            // For example, installed 1,2,4 with available 1,2 yields the missing list [4], which
            // is logged as "4" before returning true.
            return true;
        }
    }
}
