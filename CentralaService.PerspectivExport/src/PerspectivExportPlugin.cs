/*
 * Plugin entry point that declares the plugins it depends on and supplies PerspectivExportModule.
 * On activation it schedules ExportProductsToPerspectivJob with the cron expression from the
 * configuration section and keeps the resulting trigger. On deactivation it unschedules all
 * triggers it kept.
 */
using System.Collections.Generic;
using Autofac;
using CentralaService.BorlandTimeDate;
using CentralaService.ExtendedConfiguration;
using CentralaService.ExtendedScheduler;
using CentralaService.ExtendedScheduler.Job;
using CentralaService.PerspectivExport.Contract.Configuration;
using CentralaService.PerspectivExport.Job;
using CentralaService.Products;
using CentralaService.Properties;
using CoreService.Bootstrap.Contract.Plugins;
using Midetia.Server.Plugins;

namespace CentralaService.PerspectivExport
{
    [BusinessPlugin("PerspectivExport")]
    [PluginDependency(typeof(BorlandTimeDatePlugin))]
    [PluginDependency(typeof(ExtendedConfigurationPlugin))]
    [PluginDependency(typeof(ExtendedSchedulerPlugin))]
    [PluginDependency(typeof(ProductsPlugin))]
    [PluginDependency(typeof(PropertiesPlugin))]
    public class PerspectivExportPlugin: IPlugin
    {
        /// <summary>
        /// Keeps the triggers added in Activate so that Deactivate can remove them.
        /// </summary>
        private readonly TriggersContainer<PerspectivExportPlugin> TriggersContainer;

        public PerspectivExportPlugin()
        {
            TriggersContainer = new TriggersContainer<PerspectivExportPlugin>();
        }

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new PerspectivExportModule();
        }

        /// <summary>
        /// Activation is unconditional.
        /// </summary>
        public bool CanActivate()
        {
            return true;
        }

        /// <summary>
        /// The cron expression comes from the configuration section, which is read once when the
        /// container is built, so a changed schedule applies only after a restart.
        /// </summary>
        public void Activate(ILifetimeScope scope)
        {
            TriggersContainer.Add(ExtendedJobScheduler.
                ScheduleWithCronExpression<ExportProductsToPerspectivJob>(scope.Resolve<IPerspectivExportConfigurationSection>().SendingCron, scope));
        }

        public void Deactivate(ILifetimeScope scope)
        {
            // Removes only the triggers held in TriggersContainer, which stops further runs of the
            // export job.
            TriggersContainer.UnscheduleAll(scope);
        }
    }
}
