/*
 * Handles a console command that logs the plugins each plugin transitively requires, then ends the
 * process with exit code 0. It works on one named plugin, or on every business plugin when the
 * value is "all" in any case. It relies on PluginFinder for name lookup and the dependency walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreService.Bootstrap.Contract.Plugins;
using CoreService.Utils.Contract;
using log4net;

namespace CoreService.Bootstrap.Contract
{
    public static class ConsoleCommands
    {
        /// <summary>
        /// A null or empty value throws. A name that matches no plugin, or matches several, makes
        /// GetPluginsFromNames throw before anything is logged.
        /// </summary>
        public static void ShowPluginDependencies(string value, PluginFinder finder)
        {
            if (String.IsNullOrEmpty(value))
                throw new ArgumentNullException();
            if (String.Compare(value, "all", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                Logger.InfoFormat("All plugins with required dependencies:");
                LogPluginsWithRequiredDependencies(finder.GetAllBusinessPlugins(), finder);
                Environment.Exit(0);
                return;
            }
            LogPluginsWithRequiredDependencies(finder.GetPluginsFromNames(new[] { value }), finder);
            Environment.Exit(0);
        }

        private static void LogPluginsWithRequiredDependencies(IEnumerable<Type> plugins, PluginFinder finder)
        {
            foreach (var plugin in plugins)
            {
                Type[] types = new[] { plugin };
                // GetWithDependencies returns the plugin itself plus everything reachable through
                // dependency attributes, so removing the plugin leaves only what it needs; for A
                // needing B and B needing C, the line for A lists B and C.
                var requiredPlugins = finder.GetWithDependencies(types).Except(types);
                Logger.InfoFormat("Plugin name: {0}, required dependency plugin names: {1};", plugin.Name, String.Join(", ", requiredPlugins.Select(dep => dep.Name)));
            }
        }

        private static readonly ILog Logger = CoreLogManager.GetLogger(typeof(ConsoleCommands));
    }
}
