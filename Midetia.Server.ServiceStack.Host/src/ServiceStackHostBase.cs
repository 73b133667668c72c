/*
 * Base for a self-hosted HttpListener ServiceStack host built from the IRestOperation
 * registrations. The constructor passes the distinct assemblies of the operations' service types
 * as the assemblies ServiceStack scans for services. It also sets MaxConcurrentRequests and
 * ConcurrencyWaitTimeout from the thread limit and the wait in seconds. Configure adds one route
 * per operation from its request DTO type, path and verb, then hands off to the configurator.
 * CreateServiceRunner sends every request through the permission-checking runner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Funq;
using Midetia.Server.ServiceStack.Registrations;
using ServiceStack.ServiceHost;
using ServiceStack.WebHost.Endpoints;

namespace Midetia.Server.ServiceStack.Host
{
    /// <summary>
    /// Self-hosted REST host: serves the operations registered in the container
    /// (RegisterServiceStackRestOperationsFor), with services built from the container.
    /// </summary>
    public abstract class ServiceStackHostBase : AppHostHttpListenerBase
    {
        private readonly IList<IRestOperation> restMethods;
        private readonly ServiceRunnerFactory serviceRunnerFactory;
        private readonly IAppHostConfigurator appHostConfigurator;

        /// <summary>
        /// The public constructor turns the operations into a list once, so the assembly scan and
        /// the routes walk the same materialised set.
        /// </summary>
        protected ServiceStackHostBase(IEnumerable<IRestOperation> restMethods, ServiceRunnerFactory serviceRunnerFactory,
                                       IAppHostConfigurator appHostConfigurator, int maxThreadCount, int timeoutWaitingForAThreadInSeconds)
            : this(restMethods.ToList(), serviceRunnerFactory, appHostConfigurator, maxThreadCount, timeoutWaitingForAThreadInSeconds)
        {
        }

        private ServiceStackHostBase(IList<IRestOperation> restMethods, ServiceRunnerFactory serviceRunnerFactory,
                                     IAppHostConfigurator appHostConfigurator, int maxThreadCount, int timeoutWaitingForAThreadInSeconds)
            : base("REST services", restMethods.Select(operation => operation.ServiceType.Assembly).Distinct().ToArray())
        {
            this.restMethods = restMethods;
            this.serviceRunnerFactory = serviceRunnerFactory;
            this.appHostConfigurator = appHostConfigurator;
            MaxConcurrentRequests = maxThreadCount;
            ConcurrencyWaitTimeout = TimeSpan.FromSeconds(timeoutWaitingForAThreadInSeconds);
        }

        public override void Configure(Container container)
        {
            foreach (var operation in restMethods)
            {
                // The verb is passed as RestVerb's string form.
                Routes.Add(operation.ParameterType, operation.RestPath, operation.RestVerb.ToString());
            }
            // Runs after the routes exist; the configurator also sets the Funq adapter, so
            // services resolved afterwards come from Autofac.
            appHostConfigurator.Configure(this, container);
        }

        public override IServiceRunner<TRequest> CreateServiceRunner<TRequest>(ActionContext actionContext)
        {
            return serviceRunnerFactory.Create<TRequest>(this, actionContext);
        }
    }
}
