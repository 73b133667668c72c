/*
 * ServiceStack host that adds to the base configuration. It registers an XML content-type plugin
 * and a request-logs feature backed by CoreRequestLogger. It also turns on request buffering and
 * installs a handler that turns uncaught exceptions into an extended error response.
 */
using System;
using System.Collections.Generic;
using CoreService.RestServices.Contract;
using Midetia.Server.ServiceStack;
using Midetia.Server.ServiceStack.Host;
using Midetia.Server.ServiceStack.Registrations;
using Funq;
using log4net;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;
using ServiceStack.ServiceInterface.Admin;
using ServiceStack.WebHost.Endpoints;
using ServiceStack.WebHost.Endpoints.Extensions;
using IPlugin = ServiceStack.WebHost.Endpoints.IPlugin;

namespace CoreService.RestServices
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class ServiceStackHost : ServiceStackHostBase
    {
        public ServiceStackHost(IEnumerable<IRestOperation> restMethods, ServiceRunnerFactory serviceRunnerFactory, IAppHostConfigurator appHostConfigurator, int maxThreadCount, int timeoutWaitingForAThreadInSeconds)
            : base(restMethods, serviceRunnerFactory, appHostConfigurator, maxThreadCount, timeoutWaitingForAThreadInSeconds)
        {
        }

        public override void Configure(Container container)
        {
            // The base runs first, so the plugins and filters below are added on top of its setup.
            base.Configure(container);
            Plugins.Add(new XmlVariableSerializer());

            // This logger instance is created here; it is not taken from the container.
            Plugins.Add(new RequestLogsFeature { RequestLogger = new CoreRequestLogger()});

            PreRequestFilters.Add((httpReq, httpRes) =>
            {
                // Buffering the input stream lets CoreRequestLogger read the raw body after the
                // request has already been deserialized.
                httpReq.UseBufferedStream = true;
            });

            // Exceptions that no service runner turns into a response (routing, binding, filters,
            // writing the response) end up here; the runner answers a service's own exceptions.
            ExceptionHandler = UnhandledExceptionHandler;
        }

        // ReSharper disable once ParameterOnlyUsedForPreconditionCheck.Local

        private static void UnhandledExceptionHandler(IHttpRequest httpReq, IHttpResponse httpRes, string operationName, Exception ex)
        {
            // Once the response is closed nothing more can be written to it, so the exception is
            // dropped.
            if (httpRes.IsClosed)
                return;

            ExtendedErrorResponse errorResponse = ExtendedErrorResponseUtils.FromException(ex);

            // The status comes from ServiceStack's mapping of the exception type. The error body
            // is then written in the content type that fits the request.
            httpRes.StatusCode = ex.ToStatusCode();
            httpRes.WriteToResponse(httpReq, errorResponse);
        }
    }
}
