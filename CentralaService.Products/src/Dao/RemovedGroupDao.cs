/*
 * Reads removed-group records through the injected template's NHibernate session, filtered by
 * their modification time.
 */
using System;
using System.Collections.Generic;
using CentralaService.Products.Contract.Dao;
using CentralaService.Products.Contract.Entities;
using NHibernate.Criterion;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.Products.Dao
{
    public class RemovedGroupDao : HibernateDaoSupport, IRemovedGroupDao
    {
        public RemovedGroupDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        /// <summary>
        /// The comparison is strictly greater than, so a record stamped exactly at timeStamp is not
        /// returned.
        /// </summary>
        public IEnumerable<RemovedGroup> GetRemovedGroupsAfterTime(DateTime timeStamp)
        {
            return Session.QueryOver<RemovedGroup>().Where(rg => rg.ModificationTime > timeStamp).List();
        }
    }
}
