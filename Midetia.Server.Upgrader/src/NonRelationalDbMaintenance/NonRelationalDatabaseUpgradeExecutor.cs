/*
 * Upgrade executor that skips any upgrade the upgrade info DAO reports as installed, and otherwise
 * runs it and then records it as installed. Structure creation, strategy filtering, the duplicate
 * check and ordering come from the base class, which calls ExecuteUpgrade once per upgrade.
 */
using System;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.DbMaintenance;
using log4net;
using Midetia.Server.Upgrader.UpgradeExecution;
using Midetia.Server.Upgrader.UpgradeInfos;

namespace Midetia.Server.Upgrader.NonRelationalDbMaintenance
{
    internal class NonRelationalDatabaseUpgradeExecutor : UpgradeExecutorBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NonRelationalDatabaseUpgradeExecutor));
        private readonly IUpgradeInfoDao upgradeInfoDao;
    
        public NonRelationalDatabaseUpgradeExecutor(
            IOrderedExecutableUpgradeProvider orderedExecutableUpgradeProvider,
            IUpgradeInfoDao upgradeInfoDao,
            IUpgradeDbStructureValidator upgradeDbStructureValidator,
            IUpgradeDbStructureCreator upgradeDbStructureCreator,
            IUpgradeExecutionStrategy upgradeExecutionStrategy = null)
            : base(orderedExecutableUpgradeProvider, upgradeDbStructureValidator, upgradeDbStructureCreator, 
            upgradeExecutionStrategy)
        {
            this.upgradeInfoDao = upgradeInfoDao;
        }

        protected override void ExecuteUpgrade(IUpgrade upgrade)
        {
            if (!upgradeInfoDao.UpgradeNeedsToBeInstalled(upgrade.UpgradeInfo))
            {
                return;
            }

            // SaveAsInstalled runs only after Execute returns, so an upgrade that throws is not
            // marked installed.
            try
            {
                upgrade.Execute();
                upgradeInfoDao.SaveAsInstalled(upgrade.UpgradeInfo);

                Logger.InfoFormat("Upgrade {0} installed in version {1}", upgrade.GetType().Name, upgrade.UpgradeInfo.Version);
            }
            catch (Exception e)
            {
                Logger.ErrorFormat(
                    "There was an error during execution of upgrade {0}, module '{1}'. Error: '{2}'", 
                    upgrade.UpgradeInfo.UpgradeNumber, upgrade.UpgradeInfo.ComponentName, e.Message);

                // Rethrowing ends the base class loop, so no later upgrade in this or any
                // following component runs.
                throw;
            }
        }
    }
}
