/*
 * Abstract base upgrade that carries the component name and priority 100 in its UpgradeClass
 * attribute; the numbered upgrades here derive from it.
 */
using Midetia.Server.Upgrader.Contract;

namespace CentralaService.DcDeliveryComplaints.Upgrades
{
    [UpgradeClass(
        ComponentName = "DcDeliveryComplaints",
        ComponentPriority = 100
        )]
    public abstract class DcDeliveryComplaintsUpgrade : Upgrade
    {
        protected DcDeliveryComplaintsUpgrade()
        {
        }
    }
}
