/*
 * Autofac module for the REST host. When it loads, it first sets the process-wide JSON
 * serializers. It then registers the ServiceStack host with thread limits taken from app settings,
 * a request logger, a host configuration provider and three exception handlers.
 */
using System;
using Autofac;
using CoreService.Utils.Contract;
using CoreService.Utils.Contract.Exceptions;
using CoreService.Utils.Contract.RestClient;
using Midetia.Server.Configuration;
using Midetia.Server.ServiceStack.Host;
using Midetia.Server.ServiceStack.Host.Config;
using Midetia.Server.ServiceStack.Host.Exceptions;
using Midetia.Server.ServiceStack.Host.Logging;
using ServiceStack.ServiceHost;

namespace CoreService.RestServices
{
    public class CoreRestServicesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // This runs during module load, before any host is resolved, so the custom date and
            // decimal formats are in place before the first response is written.
            JsonSerializationConfigurator.Configure();

            // When the settings are absent, the defaults are 100 threads and a 50-second wait for
            // a free thread.
            builder.RegisterType<ServiceStackHost>()
                .WithParameter(new NamedParameter(
                    "maxThreadCount",
                    AppSettings.Get("ServiceStackMaxThreadCount", 100, Convert.ToInt32)
                    )
                )
                .WithParameter(new NamedParameter(
                    "timeoutWaitingForAThreadInSeconds",
                    AppSettings.Get("ServiceStackTimeoutWaitingForAThreadInSeconds", 50, Convert.ToInt32)
                    )
                )
                .As<ServiceStackHostBase>();

            builder.RegisterType<DummyRequestLogger>().As<IRequestLogger>().SingleInstance();

            // The URL defaults to null and debug mode defaults to off when configuration does not
            // set them.
            builder.RegisterType<ServiceStackHostConfigProvider>()
                .WithParameterFromConfiguration((string)null, "ServiceStackHostUrl")
                .WithParameterFromConfiguration(false, "ServiceStackDebugMode")
                .As<IServiceStackHostConfigProvider>()
                .SingleInstance();

            // None of the handlers is SingleInstance. All are registered under the same interface,
            // so the container can resolve them as a collection, and each handler names the
            // exception type it handles.
            builder.RegisterType<RuntimeExceptionHandler<RuntimeException>>().As<IServiceStackExceptionHandler>();
            builder.RegisterType<HttpRuntimeExceptionHandler<HttpRuntimeException>>().As<IServiceStackExceptionHandler>();

            // The generic constraint on HttpRuntimeExceptionHandler means RestClientException must
            // derive from HttpRuntimeException. Its status code and description are therefore
            // passed through unchanged.
            builder.RegisterType<HttpRuntimeExceptionHandler<RestClientException>>().As<IServiceStackExceptionHandler>();
        }
    }
}
