/*
 * Checks that the database answers by asking the server for its current date with a raw command on
 * the session's connection. The date is returned as a DateTime.
 */
using System;
using NHibernate;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;
using NH = NHibernate;

namespace Midetia.Server.Database.LivenessCheck
{
    public class LivenessCheckDao : HibernateDaoSupport, ILivenessCheckDao
    {
        private readonly NH.Dialect.Dialect dialect;

        public LivenessCheckDao(HibernateTemplate hibernateTemplate)
        {
            // The dialect is read once here, at construction, so each check can pick its SQL.
            dialect = hibernateTemplate.GetDialect();
            HibernateTemplate = hibernateTemplate;
        }

        public DateTime CheckLiveness()
        {
            var time = HibernateTemplate.Execute(session =>
            {
                using (var command = session.Connection.CreateCommand())
                {
                    // Oracle dialects query the DUAL table, and all others use CURRENT_DATE. If
                    // the scalar returned is not a DateTime, the cast throws.
                    command.CommandText = dialect is NH.Dialect.Oracle8iDialect ? "SELECT SYSDATE FROM DUAL" : "SELECT CURRENT_DATE";
                    return (DateTime)command.ExecuteScalar();
                }
            });
            return time;
        }
    }
}
