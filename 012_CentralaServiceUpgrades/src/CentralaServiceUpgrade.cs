using Midetia.Server.Upgrader.Contract;

namespace CentralaService.Upgrades
{
    /// <summary>
    /// Upgrades deriving from this base are grouped under the CentralaService component, ordered by
    /// component priority 100.
    /// </summary>
    [UpgradeClass(ComponentName = "CentralaService", ComponentPriority = 100)]
    abstract class CentralaServiceUpgrade : Upgrade
    {
    }
}
