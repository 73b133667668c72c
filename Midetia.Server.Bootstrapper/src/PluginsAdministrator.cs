/*
 * Manages the plugin lifecycle around one Autofac container. ActivatePlugins loads plugins and
 * registers them into ContainerBuilder, builds Container, runs every before-activation executor,
 * then activates the plugins and keeps the ones the activator returns. DeactivatePlugins runs the
 * before-deactivation executors, deactivates those plugins in reverse order and disposes the
 * container. Autofac builds a ContainerBuilder only once, so ActivatePlugins can succeed only once
 * per instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autofac;
using log4net;
using Midetia.Server.Plugins;
using Midetia.Server.Plugins.Validation;

namespace Midetia.Server.Bootstrapper
{
    /// <summary>
    /// Loads the plugins (those given and those found in the plugins directory), registers their
    /// modules, builds the container from ContainerBuilder and activates them; deactivates them in
    /// reverse order.
    /// </summary>
    public class PluginsAdministrator
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PluginsAdministrator));

        private readonly string pluginsDirectoryPath;
        /// <summary>
        /// Starts empty and is replaced on activation by the activator's result, which is what
        /// deactivation reverses.
        /// </summary>
        private List<IPlugin> activatedPlugins = new List<IPlugin>();

        public PluginsAdministrator(string pluginsDirectoryPath)
        {
            this.pluginsDirectoryPath = pluginsDirectoryPath;
            ContainerBuilder = new ContainerBuilder();
        }

        /// <summary>
        /// Registrations made here before activation go into the container.
        /// </summary>
        public ContainerBuilder ContainerBuilder { get; private set; }

        public IContainer Container { get; private set; }

        public void ActivatePlugins(IEnumerable<IPlugin> explicitPlugins)
        {
            // Passes null for the strategies, arguments and stop delegate.
            ActivatePlugins(explicitPlugins, null, null, null, null, null);
        }

        public void ActivatePlugins(IEnumerable<IPlugin> explicitPlugins, IPluginLoaderStrategy loaderStrategy,
                                    IPluginActivationStrategy activationStrategy, string[] args,
                                    IPluginValidationStrategy validationStrategy, Func<bool> stopActivating)
        {
            IEnumerable<IPlugin> registered;
            // The loader registers plugin modules into ContainerBuilder, so it has to run before
            // Build.
            var loaded = new PluginLoader().LoadPlugins(explicitPlugins, new DirectoryInfo(pluginsDirectoryPath), ContainerBuilder,
                                                        out registered, loaderStrategy, args, validationStrategy).ToList();
            // After this, later registrations on ContainerBuilder no longer reach Container.
            Container = ContainerBuilder.Build();

            // Executors get the finished container before any plugin is activated.
            foreach (var executor in Container.Resolve<IEnumerable<IBeforePluginsActivationActionExecutor>>())
                executor.ExecuteBeforePluginsActivation(Container);

            // The activator's result is stored rather than loaded, so only plugins it returned are
            // deactivated later.
            activatedPlugins = new PluginActivator().Activate(Container, loaded, stopActivating, activationStrategy).ToList();
            Logger.InfoFormat("Activated plugins: {0}", string.Join(", ", activatedPlugins.Select(p => p.GetType().Name)));
        }

        public void DeactivatePlugins()
        {
            // A null Container means the plugins were never activated or were already deactivated,
            // so a second call does nothing.
            if (Container == null)
                return;

            foreach (var executor in Container.Resolve<IEnumerable<IBeforePluginsDeactivationActionExecutor>>())
                executor.ExecuteBeforePluginsDeactivation(Container);

            // The last plugin activated is deactivated first, ahead of those activated before it.
            foreach (var plugin in Enumerable.Reverse(activatedPlugins))
            {
                Logger.InfoFormat("Deactivating module: {0}", plugin.GetType());
                // A failing plugin is logged and skipped, so the rest still deactivate and the
                // container is still disposed.
                try
                {
                    plugin.Deactivate(Container);
                }
                catch (Exception e)
                {
                    Logger.Error("Deactivation of " + plugin.GetType() + " failed", e);
                }
            }
            activatedPlugins.Clear();
            Container.Dispose();
            Container = null;
        }
    }
}
