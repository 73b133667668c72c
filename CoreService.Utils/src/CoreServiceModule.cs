/*
 * Autofac module that registers this library's services. Only the cache and the environment
 * expander are single instances. The other registrations use Autofac's default of a new instance
 * per dependency.
 */
using Autofac;
using CoreService.Utils.Config;
using CoreService.Utils.Contract;
using CoreService.Utils.Contract.Config;
using CoreService.Utils.Contract.DateTimeTools;
using CoreService.Utils.Contract.Quartz;
using CoreService.Utils.Contract.RestClient;
using CoreService.Utils.DateTimeTools;
using CoreService.Utils.Quartz;
using CoreService.Utils.RestClient;
using LazyCache;

namespace CoreService.Utils
{
    public class CoreServiceModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // One CachingService instance is shared by every consumer of IAppCache.
            builder.Register(x => new CachingService())
                .As<IAppCache>()
                .SingleInstance();

            builder.RegisterType<RestSharp.RestClient>()
                .As<RestSharp.IRestClient>();

            builder.RegisterType<EnvironmentVariablesExpander>()
                .As<IVariableTypeExpander>()
                .SingleInstance();

            // ConfigVariablesExpander is registered as its own type. Autofac passes every
            // IVariableTypeExpander registration as its IEnumerable constructor argument, which
            // here includes the environment expander.
            builder.RegisterType<ConfigVariablesExpander>();

            // Registered as its concrete type, so it can be resolved by that type without an
            // interface.
            builder.RegisterType<LifetimeScopeJob>();
            builder.RegisterType<CoreScheduler>()
                .As<ICoreScheduler>();

            builder.RegisterType<RestResponseDtoParser>()
                .As<IRestResponseDtoParser>();

            builder.RegisterType<SystemDateTime>()
                .As<ICurrentDateTime>();

            builder.RegisterType<GuidService>()
                .As<IGuidService>();
        }
    }
}
