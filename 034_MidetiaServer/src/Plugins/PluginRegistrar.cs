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
                // The result of CanActivate is ignored, so a plugin is registered whatever it
                // returns; only an exception from it stops registration.
                plugin.CanActivate();

                var pluginsModules = plugin.GetAutofacModules();
                // Modules are registered in the order the plugins arrive, which PluginLoader has
                // already sorted by dependency and activation order.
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
