/*
 * Autofac module that registers the transactions module, the default configuration provider and
 * the liveness-check and entity DAOs, with both DAOs as single shared instances.
 */
using Autofac;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.LivenessCheck;
using Midetia.Server.Database.Transactions;

namespace Midetia.Server.Database
{
    public class DatabaseModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterModule<TransactionsModule>();
            // Registered as its concrete class only, so it must be resolved as
            // DefaultConfigurationProvider rather than through an interface.
            builder.RegisterType<DefaultConfigurationProvider>();
            builder.RegisterType<LivenessCheckDao>().As<ILivenessCheckDao>().SingleInstance();
            builder.RegisterType<EntityDao>().As<IEntityDao>().SingleInstance();
        }
    }
}
