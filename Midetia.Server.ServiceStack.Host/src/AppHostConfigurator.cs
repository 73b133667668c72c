/*
 * Runs during the host's Configure step. It points the Funq container's adapter at the Autofac
 * scope, so ServiceStack builds services and their dependencies from Autofac. It copies the
 * configured debug flag into the host config and registers each REST operation's path with the
 * permission container under its service type. The operations are every IRestOperation registered
 * in Autofac, the same set the host uses for its routes.
 */
using System.Collections.Generic;
using Autofac;
using Funq;
using Midetia.Server.ServiceStack.Host.Config;
using Midetia.Server.ServiceStack.Permissions;
using Midetia.Server.ServiceStack.Registrations;
using ServiceStack.WebHost.Endpoints;

namespace Midetia.Server.ServiceStack.Host
{
    /// <summary>
    /// Joins the host to the container: services and their dependencies come from Autofac, the
    /// permissions of each operation are registered, and the debug mode is set.
    /// </summary>
    public class AppHostConfigurator : IAppHostConfigurator
    {
        private readonly ILifetimeScope scope;
        private readonly IRestPermissionContainer permissionContainer;
        private readonly IEnumerable<IRestOperation> restOperations;
        private readonly IServiceStackHostConfigProvider configProvider;

        public AppHostConfigurator(ILifetimeScope scope, IRestPermissionContainer permissionContainer,
                                   IEnumerable<IRestOperation> restOperations, IServiceStackHostConfigProvider configProvider)
        {
            this.scope = scope;
            this.permissionContainer = permissionContainer;
            this.restOperations = restOperations;
            this.configProvider = configProvider;
        }

        public void Configure(IAppHost appHost, Container funqContainer)
        {
            funqContainer.Adapter = new AutofacIocAdapter(scope);
            appHost.Config.DebugMode = configProvider.DebugMode;
            foreach (var operation in restOperations)
            {
                // A service type with several operations registers each of its paths in turn.
                permissionContainer.RegisterRestPath(operation.ServiceType, operation.RestPath);
            }
        }
    }
}
