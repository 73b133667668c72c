/*
 * XML root of the reply to a complaint request. Header is created in the constructor, so it is not
 * null even when the reply has no Header element.
 */
using System.Xml.Serialization;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints.Dto
{
	[XmlRoot("MT_complaintCreateRes", Namespace = "urn:example:hurt:sd:complaints")]
	public class DeliveryComplaintResponseDto
	{
		public DeliveryComplaintResponseDto()
		{
			Header = new DeliveryComplaintResponseHeaderDto();
		}

		[XmlElement(Namespace = "")]
		public DeliveryComplaintResponseHeaderDto Header { get; set; }
	}
}
