/*
 * Registers in an Autofac container the NHibernate and Spring.NET services for one database:
 * session factory, DB provider, transaction manager, both templates and the templates provider.
 * Each is a generic closed over TConnectionStringProvider and resolves its dependencies through
 * that same closed type, so two calls with different provider types give two separate sets that
 * never mix. The session factory and DB provider are single instances; the rest are made anew per
 * dependency. TConfigurationProvider and TDbMetadata are resolved but not registered here, so the
 * container must already hold them.
 */
using System.Collections.Generic;
using Autofac;
using FluentNHibernate.Conventions;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.Mappings;
using NHibernate;
using Spring.Data.Common;
using Spring.Data.NHibernate;
using Spring.Data.NHibernate.Generic;
using Spring.Transaction.Support;

namespace Midetia.Server.Database.GenericDatabase
{
    public static class GenericDatabaseRegistration
    {
        /// <summary>
        /// Single-provider overload: wraps the provider in a one-element array and forwards to the
        /// overload below.
        /// </summary>
        public static void RegisterTargetDatabase<TConfigurationProvider, TDbMetadata, TConnectionStringProvider>(
            this ContainerBuilder builder,
            IMappingsProvider mappingsProvider, 
            IEnumerable<IConvention> conventions = null)
            where TConfigurationProvider : IConfigurationProvider
            where TDbMetadata : IDbMetadata
            where TConnectionStringProvider : IConnectionStringProvider
        {
            builder.RegisterTargetDatabase<TConfigurationProvider, TDbMetadata, TConnectionStringProvider>(new[] { mappingsProvider }, conventions);
        }

        public static void RegisterTargetDatabase<TConfigurationProvider, TDbMetadata, TConnectionStringProvider>(
            this ContainerBuilder builder, 
            IEnumerable<IMappingsProvider> mappingsProviders,
            IEnumerable<IConvention> conventions = null)
            where TConfigurationProvider : IConfigurationProvider
            where TDbMetadata : IDbMetadata
            where TConnectionStringProvider : IConnectionStringProvider
        {
            // The connection string provider is resolved by its concrete type, so the session
            // factory and the DB provider get this database's provider. The registration is per
            // dependency, so each of them gets its own instance.
            builder.RegisterType<TConnectionStringProvider>().AsSelf();

            // Constructor parameters are matched by declared type, so the interface-typed
            // parameters get this database's concrete types. The mapping providers are the
            // enumerable captured from this call.
            var factoryRegistrationBuilder = builder.RegisterType<GenericSessionFactory<TConnectionStringProvider>>()
                .WithParameter((info, context) => info.ParameterType == typeof(IConnectionStringProvider), (info, context) => context.Resolve<TConnectionStringProvider>())
                .WithParameter((info, context) => info.ParameterType == typeof(IConfigurationProvider), (info, context) => context.Resolve<TConfigurationProvider>())
                .WithParameter((info, context) => info.ParameterType == typeof(IEnumerable<IMappingsProvider>), (info, context) => mappingsProviders)
                .AsSelf()
                .SingleInstance();
            // The registration builder is changed in place, so this parameter still applies after
            // SingleInstance. With null conventions the parameter is left to Autofac's normal
            // constructor resolution.
            if (conventions != null)
            {
                factoryRegistrationBuilder.WithParameter((info, context) => info.ParameterType == typeof(IEnumerable<IConvention>), (info, context) => conventions);
            }

            // The connection string is set once, on activation. Since this is a single instance,
            // later changes in the provider's result do not reach it.
            builder.RegisterType<GenericDbProvider<TConnectionStringProvider>>()
                .WithParameter((info, context) => info.ParameterType == typeof(IDbMetadata), (info, context) => context.Resolve<TDbMetadata>())
                .OnActivating(activationArgs =>
                {
                    var dbProvider = activationArgs.Instance;
                    var connectionStringProvider = activationArgs.Context.Resolve<TConnectionStringProvider>();
                    dbProvider.ConnectionString = connectionStringProvider.GetConnectionString();
                })
                .AsSelf()
                .SingleInstance();

            // Takes the session factory by its closed type, not plain ISessionFactory, so it binds
            // to this database. OnActivating sets DbProvider to this database's DB provider rather
            // than leaving it to property autowiring.
            builder.RegisterType<GenericTransactionManager<TConnectionStringProvider>>()
                .WithParameter((info, context) => info.ParameterType == typeof(ISessionFactory), (info, context) => context.Resolve<GenericSessionFactory<TConnectionStringProvider>>())
                .PropertiesAutowired()
                .OnActivating(activationArgs =>
                {
                    var transactionManager = activationArgs.Instance;
                    transactionManager.DbProvider = activationArgs.Context.Resolve<GenericDbProvider<TConnectionStringProvider>>();
                })
                .AsSelf();

            // Each Spring base type the constructor asks for is matched to this database's closed
            // subclass.
            builder.RegisterType<GenericDatabaseTemplatesProvider<TConnectionStringProvider>>()
                .WithParameter((info, context) => info.ParameterType == typeof(HibernateTransactionManager), (info, context) => context.Resolve<GenericTransactionManager<TConnectionStringProvider>>())
                .WithParameter((info, context) => info.ParameterType == typeof(HibernateTemplate), (info, context) => context.Resolve<GenericHibernateTemplate<TConnectionStringProvider>>())
                .WithParameter((info, context) => info.ParameterType == typeof(TransactionTemplate), (info, context) => context.Resolve<GenericTransactionTemplate<TConnectionStringProvider>>())
                .AsSelf();

            // Lambdas give each template this database's session factory or transaction manager;
            // every resolution builds a new template.
            builder.Register(c => new GenericHibernateTemplate<TConnectionStringProvider>(c.Resolve<GenericSessionFactory<TConnectionStringProvider>>()))
                .AsSelf();

            builder.Register(c => new GenericTransactionTemplate<TConnectionStringProvider>(c.Resolve<GenericTransactionManager<TConnectionStringProvider>>()))
                .AsSelf();
        }
    }
}
