/*
 * Declares an internal cache contract that returns, as a list, the DeliveryComplaint entities for
 * a given document date.
 */
using CentralaService.DcDeliveryComplaints.Entities;
using System;
using System.Collections.Generic;

namespace CentralaService.DcDeliveryComplaints.Statuses.Services
{
    interface IDeliveryComplaintsCache
    {
        IList<DeliveryComplaint> GetComplaintsForDate(DateTime documentDate);
    }
}
