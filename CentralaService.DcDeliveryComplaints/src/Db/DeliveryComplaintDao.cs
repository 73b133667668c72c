/*
 * Loads delivery complaints by store and document number or by document date, always fetching
 * their positions in the same query, and saves them. The locking lookup lets a caller read a
 * complaint and change it without another transaction writing it in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralaService.DcDeliveryComplaints.Entities;
using NHibernate.Linq;
using Spring.Data.NHibernate.Generic;
using Spring.Data.NHibernate.Generic.Support;

namespace CentralaService.DcDeliveryComplaints.Db
{
    internal class DeliveryComplaintDao : HibernateDaoSupport, IDeliveryComplaintDao
    {
        public DeliveryComplaintDao(HibernateTemplate hibernateTemplate)
        {
            HibernateTemplate = hibernateTemplate;
        }

        public DeliveryComplaint Get(string storeShortName, string documentNumber)
        {
            // SingleOrDefault returns null when no complaint matches, and throws when the store
            // and number pair matches more than one header.
            return HibernateTemplate.Execute(session =>
                session.Query<DeliveryComplaint>()
                    .Where(x => x.StoreShortName == storeShortName && x.DocumentNumber == documentNumber)
                    .Fetch(x => x.Positions)
                    .SingleOrDefault());
        }

        public DeliveryComplaint GetWithLock(string storeShortName, string documentNumber)
        {
            // Lock().Upgrade takes a row lock for update that waits for other lock holders, unlike
            // the no-wait lock used for settings rows.
            return HibernateTemplate.Execute(session =>
                session.QueryOver<DeliveryComplaint>().Lock().Upgrade
                    .Where(x => x.StoreShortName == storeShortName && x.DocumentNumber == documentNumber)
                    .Fetch(x => x.Positions).Eager
                    .SingleOrDefault());
        }

        public IList<DeliveryComplaint> GetForDate(DateTime date)
        {
            // Equality is on the full DateTime, so a date with a time part only matches rows
            // stored with that exact time.
            return HibernateTemplate.Execute(session =>
                session.Query<DeliveryComplaint>()
                    .Where(x => x.DocumentDate == date)
                    .Fetch(x => x.Positions)
                    .ToList());
        }

        public void SaveOrUpdate(DeliveryComplaint complaint)
        {
            // Inserts a new complaint or updates a persisted one, and the mapping's cascade
            // carries the change to its positions.
            HibernateTemplate.SaveOrUpdate(complaint);
        }
    }
}
