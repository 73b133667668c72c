/*
 * Complaint header for one store's document, holding its status, last modification time and
 * positions. The members are virtual so NHibernate can proxy the entity for lazy loading.
 */
using System;
using System.Collections.Generic;
using Midetia.Server.Database;

namespace CentralaService.DcDeliveryComplaints.Entities
{
    public class DeliveryComplaint : DatabaseEntity
    {
        public virtual string StoreShortName { get; set; }

        public virtual string DocumentNumber { get; set; }

        public virtual DateTime DocumentDate { get; set; }

        public virtual DeliveryComplaintHeaderStatus Status { get; set; }

        public virtual DateTime ModificationTime { get; set; }

        public virtual IList<DeliveryComplaintPosition> Positions { get; set; }
    }
}
