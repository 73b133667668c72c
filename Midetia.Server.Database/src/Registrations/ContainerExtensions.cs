/*
 * Autofac registration helpers that bind a component to the per-database objects chosen by a
 * target database type argument. Each helper registers the implementation type and adds parameter
 * rules. When a constructor parameter has a given exact type, the rule resolves that type's
 * variant closed over the target database instead. RegisterDatabaseService builds on
 * RegisterTransactionalService and so inherits its interception.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Extras.DynamicProxy2;
using Midetia.Server.Database.GenericDatabase;
using Midetia.Server.Database.Transactions;
using Spring.Data.NHibernate.Generic;
using Spring.Transaction;
using Spring.Transaction.Support;

namespace Midetia.Server.Database.Registrations
{
    public static class ContainerExtensions
    {
        public static IRegistrationBuilder<TDao, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterDao<TTargetDatabase, TDao>(this ContainerBuilder builder)
        {
            // The parameter-type checks are exact equality. A constructor parameter declared as a
            // subclass or another interface is not redirected and resolves normally.
            return builder.RegisterType<TDao>()
                .WithParameter((info, context) => info.ParameterType == typeof(HibernateTemplate),
                                (info, context) => context.Resolve<GenericHibernateTemplate<TTargetDatabase>>())
                .WithParameter((info, context) => info.ParameterType == typeof(INativeDbCommandFactory),
                                (info, context) => context.Resolve<INativeDbCommandFactory<TTargetDatabase>>());
        }

        public static IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterTransactionalService<TTargetDatabase, TServiceImplementation>(this ContainerBuilder containerBuilder)
            where TServiceImplementation : ITransactionalService
        {
            // Class interceptors proxy the concrete class, so only virtual members pass through
            // the interceptor registered as ITransactionInterceptor.
            return containerBuilder.RegisterType<TServiceImplementation>()
                .WithParameter((info, context) => info.ParameterType == typeof(IPlatformTransactionManager),
                               (info, context) => context.Resolve<GenericTransactionManager<TTargetDatabase>>())
                .EnableClassInterceptors()
                .InterceptedBy(typeof(ITransactionInterceptor));
        }

        public static IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterNoProxyTransactionalService<TTargetDatabase, TServiceImplementation>(this ContainerBuilder containerBuilder)
            where TServiceImplementation : ITransactionalService
        {
            // No proxy is created. The args object is resolved on each activation with a
            // TypedParameter that supplies the target database's transaction manager, so its
            // PlatformTransactionManager belongs to that database.
            return containerBuilder.RegisterType<TServiceImplementation>()
                .WithParameter((info, context) => info.ParameterType == typeof(INoProxyTransactionalServiceArgs),
                               (info, context) => context.Resolve<INoProxyTransactionalServiceArgs>(
                                    new TypedParameter(typeof(IPlatformTransactionManager),
                                        context.Resolve<GenericTransactionManager<TTargetDatabase>>())));
        }

       
        public static IRegistrationBuilder<TServiceImplementation, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            RegisterDatabaseService<TTargetDatabase, TServiceImplementation>(this ContainerBuilder containerBuilder)
            where TServiceImplementation : ITransactionalService
        {
            // Adds an IHibernateOperations rule on top of the transaction manager rule and the
            // interceptor from RegisterTransactionalService.
            return containerBuilder.RegisterTransactionalService<TTargetDatabase, TServiceImplementation>()
                .WithParameter((info, context) => info.ParameterType == typeof(IHibernateOperations),
                                (info, context) => context.Resolve<GenericHibernateTemplate<TTargetDatabase>>());
        }
    }
}
