/*
 * Lists complaint statuses, numbered 1 to 6. XmlEnumAttribute makes XML serialization write each
 * status as its number, so renaming a member leaves the XML unchanged, while renumbering one
 * changes it.
 */
using System.Xml.Serialization;

namespace CentralaService.DcDeliveryComplaints.Statuses.Dto
{
    public enum ComplaintStatus
    {
        [XmlEnumAttribute("1")]
        New = 1,
        [XmlEnumAttribute("2")]
        Received = 2,
        [XmlEnumAttribute("3")]
        TransferredToDistributionCenter = 3,
        [XmlEnumAttribute("4")]
        ComplaintAccepted = 4,
        [XmlEnumAttribute("5")]
        Finished = 5,
        [XmlEnumAttribute("6")]
        Editing = 6
    }
}
