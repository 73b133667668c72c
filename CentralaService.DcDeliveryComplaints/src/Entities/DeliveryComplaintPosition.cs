/*
 * One numbered line of a delivery complaint, naming a supplier article, its status, free-text info
 * and the time it last changed.
 */
using Midetia.Server.Database;
using System;

namespace CentralaService.DcDeliveryComplaints.Entities
{
    public class DeliveryComplaintPosition : DatabaseEntity
    {
        public virtual int PositionNumber { get; set; }

        public virtual string SupplierArticleCode { get; set; }

        public virtual DeliveryComplaintPosStatus Status { get; set; }

        public virtual string Info { get; set; }

        public virtual DateTime ModificationTime { get; set; }
    }
}
