/*
 * Activates plugins one after another against an Autofac lifetime scope. An optional strategy
 * filters them and an optional check from the caller can end the run early. Returns the plugins
 * that were activated, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using log4net;

namespace Midetia.Server.Plugins
{
    public class PluginActivator
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PluginActivator));

        public IEnumerable<IPlugin> Activate(ILifetimeScope scope, IEnumerable<IPlugin> plugins, Func<bool> stopActivating = null, IPluginActivationStrategy pluginActivationStrategy = null)
        {
            // Materialized so the input is enumerated only once.
            var list = plugins.ToList();
            var activatedList = new List<IPlugin>(list.Count());

            foreach (IPlugin plugin in list)
            {
                // With no strategy, every plugin is activated.
                bool canBeActivated = pluginActivationStrategy == null || pluginActivationStrategy.CanBeActivated(plugin); 
                if (canBeActivated)
                {
                    Activate(scope, plugin);
                    activatedList.Add(plugin);
                }

                // Checked after each plugin, whether or not it was activated. If it turns true
                // after the second of three plugins, the third is neither checked nor activated.
                if (stopActivating != null)
                {
                    if (stopActivating())
                        break;
                }
            }
            return activatedList;
        }

        /// <summary>
        /// An exception from the plugin's Activate is not caught, so it stops the activation of the
        /// remaining plugins.
        /// </summary>
        private static void Activate(ILifetimeScope scope, IPlugin plugin)
        {
            Logger.InfoFormat("Activating module: {0}", plugin.GetType());
            plugin.Activate(scope);
        }
    }
}
