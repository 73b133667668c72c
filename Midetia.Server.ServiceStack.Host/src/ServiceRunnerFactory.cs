/*
 * Gives ServiceStack one runner per request type, which enforces permissions and routes failures.
 * Before a service runs, the request passes at once if the permission container allows anonymous
 * access. Otherwise the ss-id cookie is read as the session id, null when absent, and a 403
 * HttpError is thrown unless that session has permission. When a service throws, the runner picks
 * the registered handler whose handled type is the most derived one the exception is an instance
 * of. With no match, it falls back to ServiceStack's default handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Midetia.Server.ServiceStack.Host.Exceptions;
using Midetia.Server.ServiceStack.Permissions;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;
using ServiceStack.WebHost.Endpoints;

namespace Midetia.Server.ServiceStack.Host
{
    /// <summary>
    /// Runs each service call after the permission check and hands the exceptions of services to
    /// the exception handler of the most specific type.
    /// </summary>
    public class ServiceRunnerFactory
    {
        /// <summary>
        /// The ServiceStack session cookie, passed on as the session id of permission checks.
        /// </summary>
        public const string SessionCookieName = "ss-id";

        private readonly IRestPermissionContainer permissionContainer;
        private readonly IList<IServiceStackExceptionHandler> exceptionHandlers;

        public ServiceRunnerFactory(IRestPermissionContainer permissionContainer, IEnumerable<IServiceStackExceptionHandler> exceptionHandlers)
        {
            this.permissionContainer = permissionContainer;
            // Copied once, so each exception scans a fixed list instead of re-running the injected
            // enumerable.
            this.exceptionHandlers = exceptionHandlers.ToList();
        }

        public IServiceRunner<TRequest> Create<TRequest>(IAppHost appHost, ActionContext actionContext)
        {
            return new Runner<TRequest>(this, appHost, actionContext);
        }

        private IServiceStackExceptionHandler FindHandler(Exception exception)
        {
            var matching = exceptionHandlers.Where(h => h.HandledExceptionType.IsInstanceOfType(exception)).ToList();
            // Example: with handlers for Exception, ArgumentException and ArgumentNullException,
            // an ArgumentNullException matches all three. Exception and ArgumentException are
            // dropped because a matching handler's type derives from theirs, which leaves
            // ArgumentNullException. Two handlers for the same type do not exclude each other, so
            // the first one registered wins. No match gives null.
            return matching.FirstOrDefault(h => !matching.Any(other => other.HandledExceptionType.IsSubclassOf(h.HandledExceptionType)));
        }

        private class Runner<TRequest> : ServiceRunner<TRequest>
        {
            private readonly ServiceRunnerFactory factory;

            public Runner(ServiceRunnerFactory factory, IAppHost appHost, ActionContext actionContext)
                : base(appHost, actionContext)
            {
                this.factory = factory;
            }

            public override void OnBeforeExecute(IRequestContext requestContext, TRequest request)
            {
                var httpRequest = requestContext.Get<IHttpRequest>();
                // Anonymous operations skip the cookie lookup, so they work without a session.
                if (factory.permissionContainer.AllowsAnonymousAccess(httpRequest, request))
                    return;

                Cookie session;
                // A missing cookie passes a null session id; the permission container alone
                // decides how that is treated.
                var sessionId = httpRequest.Cookies.TryGetValue(SessionCookieName, out session) ? session.Value : null;
                if (!factory.permissionContainer.HasPermissionForOperation(sessionId, httpRequest, request))
                    throw new HttpError(HttpStatusCode.Forbidden, "403", "No permission for the operation");
            }

            public override object HandleException(IRequestContext requestContext, TRequest request, Exception ex)
            {
                var handler = factory.FindHandler(ex);
                return handler != null
                    ? handler.Handle(requestContext.Get<IHttpRequest>(), request, ex)
                    : base.HandleException(requestContext, request, ex);
            }
        }
    }
}
