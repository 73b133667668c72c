/*
 * NHibernate interceptor that also exposes a settable ISession property.
 */
using NHibernate;

namespace Midetia.Server.Database
{
    public interface ISessionAwareInterceptor : IInterceptor
    {
        ISession Session
        {
            get;
            set;
        }
    }
}
