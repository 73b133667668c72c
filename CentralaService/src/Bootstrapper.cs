/*
 * Starts the Centrala service by reading command-line options, loading the plugin types named in a
 * configuration file, and adding their dependencies plus CentralaServicePlugin. It registers an
 * upgrade-validation approval strategy and the parsed database URL on the shared container
 * builder. It then activates the resolved plugins on an ActivationPluginsThread, waiting for it
 * only when WaitOnPluginsActivation is set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autofac;
using CentralaService.Bootstrap;
using CoreService.Bootstrap.Contract;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Utils.Contract;
using Midetia.Server.Bootstrapper;
using Midetia.Server.Plugins;
using Midetia.Server.Scheduler;
using Midetia.Server.Upgrader.UpgradeValidation;

namespace CentralaService
{
    /// <summary>
    /// Logic and configuration of Centrala Service plugin.
    /// </summary>
    [DesignerCategory("Code")]
    internal class Bootstrapper : ServiceBootstrapper
    {
        public Bootstrapper(string serviceName, string pluginsDirectoryPath) : base(serviceName, pluginsDirectoryPath)
        {
        }

        protected override void OnStart(string[] args)
        {
            StartLogger.Log(ServiceName);
            var finder =
                new PluginFinder(new StrictPluginSelector());

            string pluginConfigurationFile = null;
            string databaseUrl = null;

            var commandLineOptions = new ConsoleCommandsInterface();
            commandLineOptions.Add("showPluginDependencies=", "show dependencies by plugin name",
                v => ConsoleCommands.ShowPluginDependencies(v, finder));
            // Option handlers run inside Parse, so the locals hold the given values only after it
            // returns.
            commandLineOptions.Add("plugins=", "explicitly sets path to plugin configuration file",
                v => pluginConfigurationFile = v);
            commandLineOptions.Add("url=", "specify the connection string as user@host[:port][:sid][/sn]",
                v => databaseUrl = v);
            commandLineOptions.Parse(args);

            // Without a plugins option, the file name below is resolved against the process's
            // working directory.
            pluginConfigurationFile = pluginConfigurationFile ?? "CentralaService.Plugins.config";

            var pluginTypes = finder.GetPluginsFromFile(pluginConfigurationFile);
            // CentralaServicePlugin is appended so that it, and the plugins it declares as
            // dependencies, join the resolved set.
            var pluginTypesWithDependencies = finder.GetWithDependencies(pluginTypes.Concat(new[] { typeof(CentralaServicePlugin) }));

            // Both registrations happen before ActivatePlugins, so they are already on the builder
            // when activation starts.
            PluginsAdministrator
                .ContainerBuilder
                .RegisterInstance<IUpgradeValidationApprovalStrategy>(new UpgradeValidationApprovalStrategy(finder.GetUpgradePluginsFor(pluginTypesWithDependencies)));

            PluginsAdministrator
                .ContainerBuilder
                .RegisterInstance(new CommandLineArguments
                {
                    DatabaseUrl = databaseUrl
                });

            ActivatePlugins(new PluginStrategy(pluginTypesWithDependencies));
        }

        protected override IEnumerable<IPlugin> GetApplicationComponents()
        {
            yield return new CentralaServicePlugin();
        }

        private void ActivatePlugins(PluginStrategy strategy)
        {
            // GetApplicationComponents supplies the CentralaServicePlugin instance as the
            // application component.
            ActivationPluginsThread = new ActivationPluginsThread(PluginsAdministrator,
                GetApplicationComponents(),
                strategy, strategy, null, null);

            ActivationPluginsThread.Start();

            // When not waiting, OnStart returns while plugins may still be activating on the
            // background thread.
            if (!WaitOnPluginsActivation)
            {
                return;
            }

            ActivationPluginsThread.Wait();
        }
    }
}
