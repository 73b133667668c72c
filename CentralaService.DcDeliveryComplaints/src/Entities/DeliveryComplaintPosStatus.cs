/*
 * Lists the states of a delivery complaint position. XmlEnumAttribute makes XML serialization
 * write each state as its number, from 1 to 4, rather than its name.
 */
using System.Xml.Serialization;

namespace CentralaService.DcDeliveryComplaints.Entities
{
    public enum DeliveryComplaintPosStatus
    {
        [XmlEnumAttribute("1")]
        New = 1,
        [XmlEnumAttribute("2")]
        InProgress = 2,
        [XmlEnumAttribute("3")]
        Accepted =3,
        [XmlEnumAttribute("4")]
        Declined = 4
    }
}
