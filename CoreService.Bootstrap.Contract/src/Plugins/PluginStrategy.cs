/*
 * Lets the plugin framework load and activate only plugin instances whose run-time type appears in
 * the given list. Assembly-qualified names are compared rather than Type objects, so a Type from a
 * separate scan still matches the live instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Midetia.Server.Plugins;

namespace CoreService.Bootstrap.Contract.Plugins
{
    public class PluginStrategy : IPluginLoaderStrategy, IPluginActivationStrategy
    {
        private readonly IList<Type> _activePlugins;

        public PluginStrategy(IList<Type> activePlugins)
        {
            _activePlugins = activePlugins;
        }

        public bool CanBeLoaded(IBasePlugin plugin)
        {
            string pluginTypeName = plugin.GetType().AssemblyQualifiedName;
            return _activePlugins.Any(p => p.AssemblyQualifiedName == pluginTypeName);
        }

        public bool CanBeActivated(IPlugin plugin)
        {
            string pluginTypeName = plugin.GetType().AssemblyQualifiedName;
            return _activePlugins.Any(p => p.AssemblyQualifiedName == pluginTypeName);
        }
    }
}
