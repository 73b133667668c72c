// Stand-in for ServiceStack v3 (not served by NuGet): ServiceStack.WebHost.Endpoints (IAppHost,
// IPlugin, EndpointHost, EndpointHostConfig, AppHostBase and the HttpListener host
// AppHostHttpListenerBase), written from the project's callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Funq;
using ServiceStack.ServiceHost;
using ServiceStack.WebHost.Endpoints.Extensions;

namespace ServiceStack.WebHost.Endpoints
{
    public delegate void HandleUncaughtExceptionDelegate(IHttpRequest httpReq, IHttpResponse httpRes, string operationName, Exception ex);

    public delegate object HandleServiceExceptionDelegate(IHttpRequest httpReq, object request, Exception ex);

    public interface IPlugin
    {
        void Register(IAppHost appHost);
    }

    public interface IAppHost
    {
        IContentTypeFilter ContentTypeFilters { get; }

        /// <summary>Used by ServiceRunner.HandleException for exceptions thrown by services.</summary>
        HandleServiceExceptionDelegate ServiceExceptionHandler { get; set; }

        EndpointHostConfig Config { get; }

        void Register<T>(T instance);
    }

    public class EndpointHostConfig
    {
        /// <summary>Error bodies carry stack traces when true.</summary>
        public bool DebugMode { get; set; }
    }

    public static class EndpointHost
    {
        private static readonly EndpointHostConfig config = new EndpointHostConfig();

        public static EndpointHostConfig Config
        {
            get { return config; }
        }

        public static bool DebugMode
        {
            get { return Config.DebugMode; }
        }

        /// <summary>Filters of the last host created (used by WriteToResponse).</summary>
        internal static ContentTypeFilter ContentTypeFilter = new ContentTypeFilter();
    }

    /// <summary>
    /// Host core: Init runs Configure and the plugins; operations are the Get/Post/Put/Delete/
    /// Patch/Any(TRequest) methods of the IService classes of the given assemblies, reached through
    /// Routes. Service classes are built by Funq (a registration of their own, or their widest
    /// constructor with each parameter from the container and so from Container.Adapter).
    /// </summary>
    public abstract class AppHostBase : IAppHost
    {
        /// <summary>
        /// Only these method names become operations in this stub, so a service's Head or Options
        /// method is never routed. ServiceStack also dispatches those two verbs to services.
        /// </summary>
        private static readonly string[] Verbs = { "GET", "POST", "PUT", "DELETE", "PATCH", "ANY" };
        private readonly Assembly[] assembliesWithServices;
        private readonly ServiceRoutes routes = new ServiceRoutes();
        private readonly ContentTypeFilter contentTypeFilters = new ContentTypeFilter();
        private readonly Dictionary<Type, Dictionary<string, KeyValuePair<Type, MethodInfo>>> operations =
            new Dictionary<Type, Dictionary<string, KeyValuePair<Type, MethodInfo>>>();
        private readonly ConcurrentDictionary<string, IServiceRunner> runners = new ConcurrentDictionary<string, IServiceRunner>();

        /// <summary>
        /// The serviceName argument is ignored in this stub. ServiceStack keeps it as the host's
        /// service name, for example on its metadata pages.
        /// </summary>
        protected AppHostBase(string serviceName, params Assembly[] assembliesWithServices)
        {
            this.assembliesWithServices = assembliesWithServices ?? new Assembly[0];
            Container = new Container();
            Plugins = new List<IPlugin>();
            PreRequestFilters = new List<Action<IHttpRequest, IHttpResponse>>();
            RequestFilters = new List<Action<IHttpRequest, IHttpResponse, object>>();
            EndpointHost.ContentTypeFilter = contentTypeFilters;
        }

        public Container Container { get; private set; }

        public IServiceRoutes Routes { get { return routes; } }

        public IContentTypeFilter ContentTypeFilters { get { return contentTypeFilters; } }

        public List<IPlugin> Plugins { get; private set; }

        /// <summary>Run for every request before routing; a filter that closes the response ends the request.</summary>
        public List<Action<IHttpRequest, IHttpResponse>> PreRequestFilters { get; private set; }

        /// <summary>Run after the request DTO is bound, before the service; a filter that closes the response ends the request.</summary>
        public List<Action<IHttpRequest, IHttpResponse, object>> RequestFilters { get; private set; }

        /// <summary>Errors no service runner turned into a response (binding, filters, HandleException rethrowing).</summary>
        public HandleUncaughtExceptionDelegate ExceptionHandler { get; set; }

        public HandleServiceExceptionDelegate ServiceExceptionHandler { get; set; }

        public EndpointHostConfig Config { get { return EndpointHost.Config; } }

        public abstract void Configure(Container container);

        public virtual void Init()
        {
            foreach (var serviceType in assembliesWithServices.Distinct().SelectMany(LoadableTypes))
                if (typeof(IService).IsAssignableFrom(serviceType) && serviceType.IsClass && !serviceType.IsAbstract && !serviceType.ContainsGenericParameters)
                    RegisterService(serviceType);
            Configure(Container);
            foreach (var plugin in Plugins.ToList())
                plugin.Register(this);
        }

        public void Register<T>(T instance)
        {
            Container.Register(instance);
        }

        /// <summary>Hook for a runner of one operation; called once per operation, on its first request.</summary>
        public virtual IServiceRunner<TRequest> CreateServiceRunner<TRequest>(ActionContext actionContext)
        {
            return new ServiceRunner<TRequest>(this, actionContext);
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }

        private void RegisterService(Type serviceType)
        {
            foreach (var method in serviceType.GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                var verb = method.Name.ToUpperInvariant();
                var parameters = method.GetParameters();
                if (!Verbs.Contains(verb) || parameters.Length != 1 || method.ContainsGenericParameters)
                    continue;
                Dictionary<string, KeyValuePair<Type, MethodInfo>> byVerb;
                if (!operations.TryGetValue(parameters[0].ParameterType, out byVerb))
                    operations[parameters[0].ParameterType] = byVerb = new Dictionary<string, KeyValuePair<Type, MethodInfo>>();
                byVerb[verb] = new KeyValuePair<Type, MethodInfo>(serviceType, method);
            }
        }

        /// <summary>The whole pipeline for one request; the response is closed at the end.</summary>
        internal void ProcessRequest(ListenerRequest httpReq, ListenerResponse httpRes)
        {
            var watch = Stopwatch.StartNew();
            try
            {
                foreach (var filter in PreRequestFilters)
                {
                    filter(httpReq, httpRes);
                    if (httpRes.IsClosed)
                        return;
                }

                Dictionary<string, string> pathVariables;
                var restPath = routes.Match(httpReq.HttpMethod, httpReq.PathInfo, out pathVariables);
                if (restPath == null)
                {
                    httpRes.StatusCode = (int)HttpStatusCode.NotFound;
                    httpRes.ContentType = "text/plain";
                    httpRes.Write(string.Format("Handler for Request not found: \n\nRequest.HttpMethod: {0}\nRequest.PathInfo: {1}\n", httpReq.HttpMethod, httpReq.PathInfo));
                    return;
                }

                httpReq.OperationName = restPath.RequestType.Name;
                httpReq.ResponseContentType = ContentNegotiation.ResponseContentType(httpReq, contentTypeFilters);
                var requestDto = RequestBinder.Bind(httpReq, restPath.RequestType, pathVariables, contentTypeFilters);
                foreach (var filter in RequestFilters)
                {
                    filter(httpReq, httpRes, requestDto);
                    if (httpRes.IsClosed)
                        return;
                }

                var requestContext = new HttpRequestContext(httpReq, httpRes);
                var response = Execute(httpReq.HttpMethod.ToUpperInvariant(), requestDto, requestContext);
                httpRes.WriteToResponse(httpReq, response);

                object logger;
                if (Container.TryGetRegistered(typeof(IRequestLogger), out logger) && logger != null)
                    ((IRequestLogger)logger).Log(requestContext, requestDto, response, watch.Elapsed);
            }
            catch (Exception ex)
            {
                if (ExceptionHandler != null)
                {
                    ExceptionHandler(httpReq, httpRes, httpReq.OperationName, ex);
                }
                else if (!httpRes.IsClosed)
                {
                    httpRes.StatusCode = ex.ToStatusCode();
                    httpRes.WriteToResponse(httpReq, ErrorResponses.From(ex));
                }
            }
            finally
            {
                if (!httpRes.IsClosed)
                    httpRes.Close();
            }
        }

        private object Execute(string verb, object requestDto, IRequestContext requestContext)
        {
            var requestType = requestDto.GetType();
            Dictionary<string, KeyValuePair<Type, MethodInfo>> byVerb;
            KeyValuePair<Type, MethodInfo> operation;
            if (!operations.TryGetValue(requestType, out byVerb) || !(byVerb.TryGetValue(verb, out operation) || byVerb.TryGetValue("ANY", out operation)))
                throw new NotImplementedException(string.Format("Could not find method named {0}({1}) or Any({1}) on any service", verb, requestType.Name));

            var actionId = verb + " " + requestType.FullName;
            var runner = runners.GetOrAdd(actionId, id => CreateRunner(requestType, operation.Value));
            var service = Container.CreateAutoWired(operation.Key);
            var requiresContext = service as IRequiresRequestContext;
            if (requiresContext != null)
                requiresContext.RequestContext = requestContext;
            return runner.Process(requestContext, service, requestDto);
        }

        private IServiceRunner CreateRunner(Type requestType, MethodInfo method)
        {
            var actionContext = new ActionContext
            {
                ServiceAction = (instance, request) =>
                {
                    try
                    {
                        return method.Invoke(instance, new[] { request });
                    }
                    catch (TargetInvocationException ex)
                    {
                        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                        throw;
                    }
                }
            };
            return (IServiceRunner)CreateServiceRunnerMethod.MakeGenericMethod(requestType).Invoke(this, new object[] { actionContext });
        }

        private static readonly MethodInfo CreateServiceRunnerMethod = typeof(AppHostBase).GetMethod("CreateServiceRunner");
    }

    /// <summary>
    /// Serves the host with System.Net.HttpListener: Start(urlBase) listens (e.g. "http://*:8089/"),
    /// requests run on the thread pool, at most MaxConcurrentRequests at a time; a request that
    /// waits longer than ConcurrencyWaitTimeout for its turn is answered 503.
    /// </summary>
    public abstract class AppHostHttpListenerBase : AppHostBase, IDisposable
    {
        private HttpListener listener;
        private SemaphoreSlim slots;
        private string basePath = "/";

        protected AppHostHttpListenerBase(string serviceName, params Assembly[] assembliesWithServices)
            : base(serviceName, assembliesWithServices)
        {
            MaxConcurrentRequests = 100;
            ConcurrencyWaitTimeout = TimeSpan.FromSeconds(50);
        }

        public int MaxConcurrentRequests { get; set; }

        public TimeSpan ConcurrencyWaitTimeout { get; set; }

        public virtual void Start(string urlBase)
        {
            if (!urlBase.EndsWith("/"))
                urlBase += "/";
            var parseable = urlBase.Replace("://*", "://localhost").Replace("://+", "://localhost");
            basePath = new Uri(parseable).AbsolutePath;
            slots = new SemaphoreSlim(Math.Max(1, MaxConcurrentRequests));
            listener = new HttpListener();
            listener.Prefixes.Add(urlBase);
            listener.Start();
            var acceptor = new Thread(Listen) { IsBackground = true, Name = "HttpListener " + urlBase };
            acceptor.Start(listener);
        }

        public virtual void Stop()
        {
            var current = listener;
            listener = null;
            if (current != null && current.IsListening)
            {
                current.Stop();
                current.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Listen(object state)
        {
            var current = (HttpListener)state;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    if (!current.IsListening)
                        return;
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var gate = slots;
            if (!gate.Wait(ConcurrencyWaitTimeout))
            {
                context.Response.StatusCode = (int)HttpStatusCode.ServiceUnavailable;
                context.Response.Close();
                return;
            }
            try
            {
                ProcessRequest(new ListenerRequest(context.Request, basePath), new ListenerResponse(context.Response));
            }
            catch (Exception)
            {
                // The client went away while the response was written; nothing is left to answer.
            }
            finally
            {
                gate.Release();
            }
        }
    }
}
