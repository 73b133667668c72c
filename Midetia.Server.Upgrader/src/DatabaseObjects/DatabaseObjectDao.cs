/*
 * Reads and writes DatabaseObject records through the HibernateTemplate passed in; lookups match
 * the name exactly, and saving stamps a modification time first.
 */
using System;
using System.Collections.Generic;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace Midetia.Server.Upgrader.DatabaseObjects
{
    public class DatabaseObjectDao : HibernateDaoSupport, IDatabaseObjectDao
    {
        public DatabaseObjectDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        /// <summary>
        /// Returns every row with that name, so the list is empty when nothing matches.
        /// </summary>
        public IList<DatabaseObject> GetByName(string databaseObjectName)
        {
            return HibernateTemplate.ExecuteFind<DatabaseObject>(session => session.QueryOver<DatabaseObject>()
                                                               .Where(x => x.Name == databaseObjectName)
                                                               .List());
        }

        public void Save(DatabaseObject databaseObject)
        {
            // Uses local time and is set on every save, whether the entity is new or already
            // stored.
            databaseObject.ModificationDate = DateTime.Now;
            HibernateTemplate.SaveOrUpdate(databaseObject);
        }

    }
}
