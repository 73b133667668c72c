/*
 * Autofac registration helpers that bind DAOs, the Oracle target database and transactional
 * services to one database's NHibernate and Spring infrastructure. Each database is identified by
 * a connection-string provider type, and CoreDatabasePropertiesProvider stands for the core
 * database. RegisterDao and EnableTransactionalService fill constructor parameters of type
 * HibernateTemplate, TransactionTemplate or IPlatformTransactionManager with generic templates or
 * managers keyed by that provider type. Transactional services also get Castle class interceptors
 * routed to ITransactionInterceptor, so only their virtual members can be intercepted.
 */
using System.Collections.Generic;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Extras.DynamicProxy2;
using FluentNHibernate.Conventions;
using Midetia.Server.Database.Config;
using Midetia.Server.Database.GenericDatabase;
using Midetia.Server.Database.Mappings;
using Midetia.Server.Database.Oracle;
using Midetia.Server.Database.Oracle.Config;
using Midetia.Server.Database.Transactions;
using Spring.Data.NHibernate.Generic;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace CoreService.Database
{
    public static class CoreDatabaseContainerExtensions
    {
        /// <summary>
        /// The predicates compare the exact parameter type, so a constructor parameter declared as
        /// a subtype or another interface is not matched by these rules.
        /// </summary>
        public static IRegistrationBuilder<TDao, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterDao<TDao>(this ContainerBuilder builder)
        {
            return builder.RegisterType<TDao>()
                .WithParameter(
                    (info, context) => info.ParameterType == typeof(HibernateTemplate),
                    (info, context) => context.Resolve<GenericHibernateTemplate<CoreDatabasePropertiesProvider>>())
                .WithParameter(
                    (info, context) => info.ParameterType == typeof(TransactionTemplate),
                    (info, context) => context.Resolve<GenericTransactionTemplate<CoreDatabasePropertiesProvider>>());
        }

        public static void RegisterDatabase<TConnectionStringProvider>(this ContainerBuilder builder, IMappingsProvider mappingProvider) where TConnectionStringProvider : IConnectionStringProvider
        {
            // Wraps the single provider in a one-element array and delegates to the enumerable
            // overload.
            builder.RegisterDatabase<TConnectionStringProvider>(new[] { mappingProvider });
        }

        public static void RegisterDatabase<TConnectionStringProvider>(this ContainerBuilder builder, IEnumerable<IMappingsProvider> mappingProviders) where TConnectionStringProvider : IConnectionStringProvider
        {
            // A typed null is passed as the Fluent NHibernate conventions argument.
            var defaultFluentConventions = null as IEnumerable<IConvention>;
            // Oracle is the target database, with its configuration provider wrapped so the built
            // configuration has hbm2ddl.keywords set to none; TConnectionStringProvider decides
            // where the connection string comes from.
            GenericDatabaseRegistration.RegisterTargetDatabase<HbmDisablingConfigurationProviderWrapper<OracleConfigurationProvider>, OracleMetadata, TConnectionStringProvider>(builder, mappingProviders, defaultFluentConventions);
        }

        /// <summary>
        /// Uses the core database's transaction manager; call the overload with two type parameters to
        /// bind a service to another database.
        /// </summary>
        public static IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle> EnableTransactionalService<TServiceImplementation>(this IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle> registrationBuilder)
            where TServiceImplementation : ITransactionalService
        {
            return EnableTransactionalService<CoreDatabasePropertiesProvider, TServiceImplementation>(registrationBuilder);
        }

        /// <summary>
        /// TTargetDatabase selects which GenericTransactionManager fills an
        /// IPlatformTransactionManager constructor parameter; it is the same key type the templates
        /// use, such as CoreDatabasePropertiesProvider.
        /// </summary>
        public static IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle> EnableTransactionalService<TTargetDatabase, TServiceImplementation>(this IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle> registrationBuilder) where TServiceImplementation : ITransactionalService
        {
            return registrationBuilder
                .WithParameter(
                    (info, context) => info.ParameterType == typeof(IPlatformTransactionManager),
                    (info, context) => context.Resolve<GenericTransactionManager<TTargetDatabase>>())
                .EnableClassInterceptors()
                .InterceptedBy(typeof(ITransactionInterceptor));
        }

        /// <summary>
        /// Shorthand for RegisterType followed by the core-database EnableTransactionalService; the
        /// returned builder can still take As&lt;&gt; or lifetime settings.
        /// </summary>
        public static IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle> RegisterTransactionalService<TServiceImplementation>(this ContainerBuilder containerBuilder)
            where TServiceImplementation : ITransactionalService
        {
            return containerBuilder.RegisterType<TServiceImplementation>().EnableTransactionalService();
        }
    }
}
