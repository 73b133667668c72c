namespace Midetia.Server.Database
{
    /// <summary>
    /// NHibernate interceptor that is handed the session it is attached to.
    /// </summary>
    public interface ISessionAwareInterceptor : NHibernate.IInterceptor
    {
        NHibernate.ISession Session
        {
            get;
            set;
        }
    }
}
