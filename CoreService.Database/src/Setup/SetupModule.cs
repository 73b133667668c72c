/*
 * Registers the setup-tree services. The cache is one shared instance, the DAO gets the core
 * database's HibernateTemplate through RegisterDao, and SetupService is exposed only as ISetup.
 */
using Autofac;
using CoreService.Database.Contract.Setup;

namespace CoreService.Database.Setup
{
    public class SetupModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<SetupCache>()
                .As<ISetupCache>()
                .SingleInstance();
            builder.RegisterDao<SetupDao>()
                .As<ISetupDao>();
            builder.RegisterType<SetupKeyValueProcessor>()
                .As<ISetupKeyValueProcessor>();
            builder.RegisterType<SetupService>().As<ISetup>();
        }
    }
}
