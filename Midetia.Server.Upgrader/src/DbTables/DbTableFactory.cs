/*
 * Creates DbTable instances for a given table name, all sharing the one HibernateTemplate supplied
 * at construction.
 */
using Spring.Data.NHibernate.Generic;

namespace Midetia.Server.Upgrader.DbTables
{
    public class DbTableFactory
    {
        private readonly HibernateTemplate hibernateTemplate;

        public DbTableFactory(HibernateTemplate hibernateTemplate)
        {
            this.hibernateTemplate = hibernateTemplate;
        }

        public DbTable Create(string tableName)
        {
            return new DbTable(hibernateTemplate, tableName);
        }
    }
}
