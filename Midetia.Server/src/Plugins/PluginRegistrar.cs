/*
 * Registers the Autofac modules of each plugin that reports it can activate, and returns those
 * plugins in their input order.
 */
using System.Collections.Generic;
using Autofac;

namespace Midetia.Server.Plugins
{
    internal class PluginRegistrar
    {
        public IEnumerable<TPlugin> RegisterPlugins<TPlugin>(ContainerBuilder containerBuilder, IEnumerable<TPlugin> plugins) where TPlugin : IBasePlugin
        {
            List<TPlugin> pluginInstances = new List<TPlugin>();
            foreach (var plugin in plugins)
            {
                // A plugin whose CanActivate returns false is neither registered nor activated.
                if (!plugin.CanActivate())
                    continue;

                // Every module a plugin returns is registered on the caller's builder, so the
                // builder collects modules from all accepted plugins in plugin order.
                var pluginsModules = plugin.GetAutofacModules();
                foreach (var pluginsModule in pluginsModules)
                {
                    containerBuilder.RegisterModule(pluginsModule);
                }

                pluginInstances.Add(plugin);
            }

            return pluginInstances;
        }
    }
}
