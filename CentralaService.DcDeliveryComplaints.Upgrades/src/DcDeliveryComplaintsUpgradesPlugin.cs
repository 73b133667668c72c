/*
 * Upgrade plugin that gives the upgrader one Autofac module, which registers the upgrade classes
 * found in this assembly. It can always activate, and it does nothing on activation or
 * deactivation.
 */
using System.Collections.Generic;
using Autofac;
using Midetia.Server.Upgrader.Contract;

namespace CentralaService.DcDeliveryComplaints.Upgrades
{
    // ReSharper disable once UnusedMember.Global
    public class DcDeliveryComplaintsUpgradesPlugin : IUpgradePlugin
    {
        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new UpgradeClassRegistrarModule(GetType().Assembly);
        }

        public bool CanActivate()
        {
            return true;
        }

        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }
    }
}
