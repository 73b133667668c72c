/*
 * Plugs this assembly's upgrades into the upgrader. Its only Autofac module registers the upgrade
 * classes found in this assembly, activation always succeeds, and starting or stopping does
 * nothing.
 */
using System.Collections.Generic;
using Autofac;
using Midetia.Server.Plugins;
using Midetia.Server.Upgrader.Contract;

namespace CentralaService.Upgrades
{
    public class CentralaServiceUpgradesPlugin : IUpgradePlugin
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
