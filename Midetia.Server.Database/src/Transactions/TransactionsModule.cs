/*
 * Registers the transaction interceptor, exception handler aggregator, default synchronization
 * strategy and argument bundle against their interfaces, each made per dependency.
 */
using Autofac;

namespace Midetia.Server.Database.Transactions
{
    internal class TransactionsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<TransactionInterceptor>().As<ITransactionInterceptor>();
            builder.RegisterType<TransactionExceptionHandlerAggregator>().As<ITransactionExceptionHandlerAggregator>();
            builder.RegisterType<DefaultSynchronizationStrategy>().As<ITransactionSynchronizationStrategy>();
            builder.RegisterType<NoProxyTransactionalServiceArgs>().As<INoProxyTransactionalServiceArgs>();
        }
    }
}
