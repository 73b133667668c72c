/*
 * Registers the core services shared by the whole container: one event aggregator and one
 * application configuration.
 */
using Autofac;
using Midetia.Server.Configuration;
using Midetia.Server.EventsAggregation;

namespace Midetia.Server
{
    public class CoreModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<EventAggregator>().As<IEventAggregator>().SingleInstance();
            builder.RegisterType<AppConfiguration>().As<IConfiguration>().SingleInstance();
        }
    }
}
