/*
 * Runs the database upgrade process. It first hooks assembly resolution to the working directory,
 * then reads the plugins= and url= options. It builds the upgrade plugin list from the plugin
 * configuration file and that file's dependencies, plus the local upgrades plugin. It then builds
 * an Autofac container from fixed modules and those plugins, and calls UpgradeAll on the resolved
 * IUpgradeExecutor. The container is disposed once that call returns or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using CentralaService.Bootstrap;
using CentralaService.Upgrades;
using CoreService.Bootstrap.Contract;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Database;
using CoreService.Database.Setup;
using CoreService.Utils;
using CoreService.Utils.Config;
using CoreService.Utils.Contract;
using Midetia.Server;
using Midetia.Server.Database;
using Midetia.Server.Database.Oracle;
using Midetia.Server.Plugins;
using Midetia.Server.Upgrader.Contract;
using Midetia.Server.Upgrader.UpgradeExecution;

namespace CentralaService.Upgrader
{
    internal class Bootstrapper
    {
        private ResolveEventHandler _handler;

        public void Start(string[] args)
        {
            StartLogger.Log("CentralaService.Upgrader");

            // ReSharper disable once StringLiteralTypo
            SubscribeToAppDomainAssemblyResolve(@".");

            // Both stay null when the option is absent; the plugin path then falls back to a
            // default file name, while a null database URL is passed on unchanged.
            string pluginConfigurationFile = null;
            string databaseUrl = null;

            var commandArgs = new ConsoleCommandsInterface();
            commandArgs.Add("plugins=", "explicitly sets path to plugin configuration file",
                v => { pluginConfigurationFile = v; });
            commandArgs.Add("url=",
                "specify the connection string as user@host[:port][:sid][/sn]",
                v => { databaseUrl = v; });
            // Parsing runs the callbacks of matched options, which fill the two locals above.
            commandArgs.Parse(args);

            if (pluginConfigurationFile == null)
            {
                pluginConfigurationFile = "CentralaService.Plugins.config";
            }

            var pluginFinder = new PluginFinder(new StrictPluginSelector());
            // The file's plugins are expanded with their dependencies and mapped to upgrade
            // plugins, and CentralaServiceUpgradesPlugin is appended last, so it is in the list
            // even when the file yields none.
            var upgradePlugins =
                pluginFinder.GetUpgradePluginsFor(pluginFinder.GetWithDependencies(pluginFinder.GetPluginsFromFile(pluginConfigurationFile))).Concat(new []
                {
                    typeof(CentralaServiceUpgradesPlugin),
                }).ToList();

            var cliArgs = new CommandLineArguments()
            {
                DatabaseUrl = databaseUrl,
            };

            using (var container = CreateContainer(new PluginStrategy(upgradePlugins), cliArgs))
            {
                // Initialised from the built container before the executor is resolved and any
                // upgrade runs.
                StaticVariableExpander.Init(container);
                container.Resolve<IUpgradeExecutor>().UpgradeAll();
            }
        }

        /// <summary>
        /// Modules are registered in this yield order; in Autofac a later registration of the same
        /// service wins by default, so the last module can override earlier ones.
        /// </summary>
        private static IEnumerable<Module> GetModules()
        {
            yield return new CoreModule();
            yield return new DatabaseModule();
            yield return new OracleDatabaseModule();
            yield return new BootstrapModule();
            yield return new CoreServiceModule();
            yield return new CoreDatabaseModule();
            yield return new SetupModule();
            yield return new UpgraderExecutionModule();
            yield return new CentralaService.Database.Oracle.OracleDatabaseModule();
        }

        /// <summary>
        /// The parsed arguments are registered as an instance first so modules can resolve
        /// CommandLineArguments, then the modules, then plugins loaded from the working directory
        /// with the given strategy.
        /// </summary>
        private static IContainer CreateContainer(PluginStrategy strategy, CommandLineArguments cliArgs)
        {
            var builder = new ContainerBuilder();
            builder.RegisterInstance(cliArgs);

            foreach (var module in GetModules())
            {
                builder.RegisterModule(module);
            }

            var loader = new PluginLoader();
            // No upgrade plugins are passed in directly; "." is taken relative to the current
            // working directory.
            loader.LoadPlugins(new IUpgradePlugin[] {}, new DirectoryInfo("."), builder, strategy);

            return builder.Build();
        }

        /// <summary>
        /// Each unresolved assembly request is answered by searching the given directory.
        /// </summary>
        private void SubscribeToAppDomainAssemblyResolve(string referenceDirectory)
        {
            _handler = (_, args) =>
                AssemblyResolver.FindDependentAssemblyInDirectory(
                    directory: new DirectoryInfo(referenceDirectory),
                    arguments: args);

            AppDomain.CurrentDomain.AssemblyResolve += _handler;
        }
    }
}
