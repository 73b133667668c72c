/*
 * Contract for complaint storage: lookups by store and document number with or without a row lock,
 * a listing by date, and insert-or-update saving.
 */
using System;
using System.Collections.Generic;
using CentralaService.DcDeliveryComplaints.Entities;

namespace CentralaService.DcDeliveryComplaints.Db
{
    internal interface IDeliveryComplaintDao
    {
        DeliveryComplaint Get(string storeShortName, string documentNumber);
        DeliveryComplaint GetWithLock(string storeShortName, string documentNumber);
        IList<DeliveryComplaint> GetForDate(DateTime date);
        void SaveOrUpdate(DeliveryComplaint complaint);
    }
}
