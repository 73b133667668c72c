/*
 * Header states. XmlEnum makes XML serialization write the numbers 1 to 3 instead of the names.
 */
using System.Xml.Serialization;

namespace CentralaService.DcDeliveryComplaints.Entities
{
    public enum DeliveryComplaintHeaderStatus
    {
        [XmlEnum("1")]
        New = 1,

        [XmlEnum("2")]
        InProgress = 2,

        [XmlEnum("3")]
        Completed = 3,
    }
}
