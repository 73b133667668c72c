/*
 * Treats the bookkeeping structure as present when the upgrade info table exists, looking it up
 * through the maintenance DAO by its configured name. Nothing else is checked.
 */
namespace Midetia.Server.Upgrader.DbMaintenance
{
    internal class UpgradeDbStructureValidator : IUpgradeDbStructureValidator
    {
        private readonly IDbMaintenanceDao dbMaintenanceDao;
        private readonly UpgradeTableNames upgradeTableNames;

        public UpgradeDbStructureValidator(
            IDbMaintenanceDao dbMaintenanceDao,
            UpgradeTableNames upgradeTableNames)
        {
            this.dbMaintenanceDao = dbMaintenanceDao;
            this.upgradeTableNames = upgradeTableNames;
        }

        public bool IsValid()
        {
            return dbMaintenanceDao.TableExists(upgradeTableNames.UpgradeInfo);
        }
    }
}
