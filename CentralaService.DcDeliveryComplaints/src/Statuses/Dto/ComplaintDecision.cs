/*
 * Encodes the decision on a complaint. XML serialization writes Yes, No and NotReturned as the
 * text 1, 2 and 3.
 */
using System.Xml.Serialization;

namespace CentralaService.DcDeliveryComplaints.Statuses.Dto
{
    public enum ComplaintDecision
    {
        //1 - tak, 2 - nie, 3 - nie dostarczono do DC
        [XmlEnumAttribute("1")]
        Yes = 1,
        [XmlEnumAttribute("2")]
        No = 2,
        [XmlEnumAttribute("3")]
        NotReturned = 3
    }
}
