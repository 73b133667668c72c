/*
 * Reads and updates settings rows keyed by guid. The locking read holds its row lock until the
 * surrounding transaction ends, so a locked read and the update that follows it belong in one
 * transaction.
 */
using CentralaService.DcDeliveryComplaints.Entities;
using NHibernate;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.DcDeliveryComplaints.Db
{
    internal interface ICsPropertyDao
    {   
        string GetProperty(string guid);
        string GetPropertyWithLock(string guid);
        void UpdateProperty(string guid, string value);
    }

    internal class CsPropertyDao : HibernateDaoSupport, ICsPropertyDao
    {
        public CsPropertyDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public string GetProperty(string guid)
        {
            return HibernateTemplate.Get<CsProperty>(guid).Value;
        }

        public string GetPropertyWithLock(string guid)
        {
            // UpgradeNoWait fails at once, instead of waiting, when another transaction already
            // holds the lock on this row.
            return HibernateTemplate.Get<CsProperty>(guid, LockMode.UpgradeNoWait).Value;
        }

        public void UpdateProperty(string guid, string value)
        {
            HibernateTemplate.Execute<object>(session =>
            {
                // Load issues no query by itself. Setting Value loads the row, and it throws if no
                // row has this guid.
                var property = session.Load<CsProperty>(guid);
                property.Value = value;
                session.Update(property);

                return null;
            });
        }
    }
}
