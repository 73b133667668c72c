using Castle.DynamicProxy;

namespace Midetia.Server.Database.Transactions
{
    /// <summary>
    /// The interceptor that runs [Transaction] methods of class-intercepted services in a transaction.
    /// </summary>
    public interface ITransactionInterceptor : IInterceptor
    {
    }
}
