/*
 * Declares the DcDeliveryComplaints business plugin, which contributes only Autofac modules and
 * does no work on activation or deactivation; the dependency attributes name the other plugins it
 * relies on.
 */
namespace CentralaService.DcDeliveryComplaints
{
    using System.Collections.Generic;

    using CentralaService.Database.Oracle;
    using CentralaService.Documents;
    using CentralaService.DcDeliveryComplaints.Statuses;
    using CentralaService.DcDeliveryComplaints.SeasonalReturns;
    using CentralaService.Upgrades;

    using CoreService.Bootstrap.Contract.Plugins;
    using CoreService.RestServices;

    using Autofac;

    using Midetia.Server.Plugins;

    [BusinessPlugin("DcDeliveryComplaints")]
    [PluginDependency(typeof(CoreRestServicesPlugin))]
    [PluginDependency(typeof(DocumentsPlugin))]
    [PluginDependency(typeof(UpgraderValidationPlugin))]
    [PluginDependency(typeof(OracleDatabasePlugin))]
    public class DcDeliveryComplaintsPlugin : IPlugin
    {
        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetAutofacModules()
        {
            // Both the statuses module and the seasonal returns module are supplied; a module left
            // out here registers nothing.
            yield return new DcDeliveryComplaintsStatusesModule();
            yield return new DcSeasonalReturnsModule();
        }

        /// <summary>
        /// Always true, so this plugin never refuses activation.
        /// </summary>
        public bool CanActivate()
        {
            return true;
        }
    }
}
