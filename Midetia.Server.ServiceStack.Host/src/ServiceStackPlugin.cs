/*
 * Owns the REST host's lifetime. Its module registers the configurator, the runner factory and the
 * permission services, but no host; a concrete ServiceStackHostBase has to come from another
 * module. When no host is registered, Activate does nothing. Activation is ordered at the end; it
 * initialises the host, then starts it on the URL from the config provider. Deactivate stops the
 * host only if one was resolved.
 */
using System.Collections.Generic;
using Autofac;
using Midetia.Server.Plugins;
using Midetia.Server.ServiceStack.Host.Config;
using Midetia.Server.ServiceStack.Permissions;

namespace Midetia.Server.ServiceStack.Host
{
    /// <summary>
    /// Registers the REST host's infrastructure; starts the host (registered by a module as
    /// ServiceStackHostBase) at the configured URL once the other plugins are active.
    /// </summary>
    [PluginDependency(typeof(CorePlugin))]
    [PluginActivationBehavior(ActivationOrder.End)]
    public class ServiceStackPlugin : IPlugin
    {
        private ServiceStackHostBase host;

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new ServiceStackHostModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        public void Activate(ILifetimeScope scope)
        {
            // TryResolve leaves the field null when no host is registered, and Deactivate relies
            // on that null.
            if (!scope.TryResolve(out host))
                return;
            host.Init();
            host.Start(scope.Resolve<IServiceStackHostConfigProvider>().HostUrl);
        }

        public void Deactivate(ILifetimeScope scope)
        {
            if (host != null)
                host.Stop();
        }
    }

    public class ServiceStackHostModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<AppHostConfigurator>().As<IAppHostConfigurator>();
            builder.RegisterType<ServiceRunnerFactory>().AsSelf().SingleInstance();
            builder.RegisterType<RestServicePermissionsFactory>().As<IRestServicePermissionsFactory>().SingleInstance();
            builder.RegisterType<RestPermissionContainer>().As<IRestPermissionContainer>().SingleInstance();
        }
    }
}
