using Midetia.Server.Upgrader.Contract;

namespace CentralaService.Upgrades
{
    /// <summary>
    /// Upgrades deriving from this base are grouped under the CentralaService component, ordered by
    /// component priority 10: before the business components (100), whose upgrades use its cs_property.
    /// </summary>
    [UpgradeClass(ComponentName = "CentralaService", ComponentPriority = 10)]
    abstract class CentralaServiceUpgrade : Upgrade
    {
    }
}
