/*
 * Boots the web application. It sets up plugin handling for the Plugins folder next to the
 * application base directory and registers AppHost as a singleton. It then activates the core
 * plugin and resolves AppHost with the loaded assemblies that contain IService types, then
 * initializes it. Stop deactivates the plugins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autofac;
using log4net;
using Midetia.Server.Bootstrapper;
using ServiceStack.ServiceHost;

namespace Midetia.Server.Web.Host
{
    public class WebBootstrapper
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WebBootstrapper));
        private readonly PluginsAdministrator pluginsAdministrator;

        public WebBootstrapper()
        {
            pluginsAdministrator = new PluginsAdministrator(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"));
        }

        public void Start()
        {
            Logger.DebugFormat("Web Application version {0}", GetType().Assembly.GetName().Version);
            // SingleInstance makes every resolve of AppHost from this container return one shared
            // host.
            pluginsAdministrator.ContainerBuilder.RegisterType<AppHost>().SingleInstance();
            var components = GetApplicationComponents();
            pluginsAdministrator.ActivatePlugins(components);
            InitializeAppHost();
        }
        
        public void Stop()
        {
            pluginsAdministrator.DeactivatePlugins();
        }

        private void InitializeAppHost()
        {
            var serviceStackAssembly = typeof (ServiceRoutes).Assembly;
            Assembly[] assembliesWithServices;
            try
            {
                // Only assemblies already loaded at this moment are scanned. GetTypes throws if
                // any type in a scanned assembly fails to load; the catch prints that error and
                // rethrows it.
                assembliesWithServices = AppDomain.CurrentDomain.GetAssemblies().Except(new[] { serviceStackAssembly }).Where(ass => ass.GetTypes().Any(t => t.GetInterfaces().Any(i => i == typeof(IService)))).ToArray();
            } catch(Exception e)
            {
                Console.WriteLine(e);
                throw;
            }

            // TypedParameter supplies the Assembly[] constructor argument, and the configurator
            // argument comes from the container's registrations.
            var appHost = pluginsAdministrator.Container.Resolve<AppHost>(TypedParameter.From(assembliesWithServices));
            appHost.Init();
        }

        private IEnumerable<Plugins.IPlugin> GetApplicationComponents()
        {
            var plugins = new List<Plugins.IPlugin>()
                              {
                                  new CorePlugin()
                              };
            return plugins;
        }
    }


}
