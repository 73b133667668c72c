/*
 * Reads the NHibernate SQL dialect of a Spring HibernateTemplate by running a callback that asks
 * the session's factory.
 */
using NHibernate.Dialect;
using Spring.Data.NHibernate.Generic;

namespace Midetia.Server.Database
{
    public static class HibernateTemplateExtensions
    {
        public static Dialect GetDialect(this HibernateTemplate hibernateTemplate)
        {
            return hibernateTemplate.Execute(del => del.GetSessionImplementation().Factory.Dialect);
        }
    }
}
