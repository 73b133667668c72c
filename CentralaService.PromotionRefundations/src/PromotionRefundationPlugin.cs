/*
 * Adds the refund import to the service. It contributes its Autofac module and, when activated,
 * schedules DataFromPerspectivImporter on the configured cron expression. It keeps the returned
 * handle so that deactivation can remove the job. The plugin declares dependencies on the common
 * refund, companies and products plugins.
 */
using System.Collections.Generic;
using Autofac;
using CentralaService.Companies;
using CentralaService.Products;
using CentralaService.PromotionRefundations.Services;
using CommonService.PromotionRefundations;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Utils.Contract.Quartz;
using log4net;
using Midetia.Server.Plugins;

namespace CentralaService.PromotionRefundations
{
    [PluginDependency(typeof(CommonPromotionRefundationPlugin))]
    [PluginDependency(typeof(CompaniesPlugin))]
    [PluginDependency(typeof(ProductsPlugin))]
    [BusinessPlugin("PromotionRefundation")]
    public class PromotionRefundationPlugin : IPlugin
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PromotionRefundationPlugin));

        private TaskHandle _taskHandle;

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new PromotionRefundationModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        public void Activate(ILifetimeScope scope)
        {
            var config = scope.Resolve<IPromotionRefundationConfig>();
            var scheduler = scope.Resolve<ICoreScheduler>();
            // The cron expression is read only here, so a changed schedule takes effect only after
            // the plugin is activated again.
            _taskHandle = scheduler.ScheduleWithCron<DataFromPerspectivImporter>(config.Cron);
            Logger.Info("'PromotionRefundation' job scheduled");
        }

        public void Deactivate(ILifetimeScope scope)
        {
            // Depends on Activate having run first; otherwise _taskHandle is still null.
            _taskHandle.Unschedule();
        }
    }
}
