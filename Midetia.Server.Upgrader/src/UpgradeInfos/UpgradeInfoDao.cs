using System.Collections.Generic;
using System.Linq;
using Midetia.Server.Upgrader.Contract;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace Midetia.Server.Upgrader.UpgradeInfos
{
    /// <summary>
    /// The installed upgrades: one row per component and upgrade number, holding the installed version.
    /// </summary>
    public class UpgradeInfoDao : HibernateDaoSupport, IUpgradeInfoDao
    {
        public UpgradeInfoDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public IEnumerable<UpgradeInfo> GetAll()
        {
            return HibernateTemplate.ExecuteFind(session => session.QueryOver<UpgradeInfo>().List());
        }

        public IList<UpgradeInfo> GetByComponent(string componentName)
        {
            return HibernateTemplate.ExecuteFind(session => session.QueryOver<UpgradeInfo>()
                .Where(ui => ui.ComponentName == componentName)
                .List());
        }

        /// <summary>
        /// A newer version of an installed upgrade updates its row, so the row keeps the installed version.
        /// </summary>
        public void SaveAsInstalled(UpgradeInfo upgradeInfo)
        {
            var installed = FindInstalled(upgradeInfo);
            if (installed == null)
            {
                HibernateTemplate.Save(upgradeInfo);
                return;
            }

            installed.Version = upgradeInfo.Version;
            installed.ForceNewVersion = upgradeInfo.ForceNewVersion;
            HibernateTemplate.Update(installed);
        }

        /// <summary>
        /// Needed when the upgrade was never installed, or when it forces a version newer than the installed one.
        /// </summary>
        public bool UpgradeNeedsToBeInstalled(UpgradeInfo upgradeInfo)
        {
            var installed = FindInstalled(upgradeInfo);
            return installed == null || (upgradeInfo.ForceNewVersion && installed.Version < upgradeInfo.Version);
        }

        private UpgradeInfo FindInstalled(UpgradeInfo upgradeInfo)
        {
            return GetByComponent(upgradeInfo.ComponentName).FirstOrDefault(ui => ui.UpgradeNumber == upgradeInfo.UpgradeNumber);
        }
    }
}
