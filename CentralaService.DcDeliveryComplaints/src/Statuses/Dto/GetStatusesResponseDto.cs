/*
 * Shapes the XML reply to a status query. It has a Statuses root with the store short name and one
 * Document holding its number, header status and positions, and each position carries its number,
 * article code, status and info.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CoreService.RestServices.Contract;

namespace CentralaService.DcDeliveryComplaints.Statuses.Dto
{
	[RestServicesUseXmlSerializer]
	[XmlRoot("Statuses")]
	public class GetStatusesResponseDto
	{
		public string StoreShortName { get; set; }
		public GetStatusesDocumentDto Document { get; set; }
	}

	public class GetStatusesDocumentDto
	{
		public string Number { get; set; }
		public Entities.DeliveryComplaintHeaderStatus Status { get; set; }
		/// <summary>
		/// Each list entry is written as a Position element.
		/// </summary>
		[XmlArrayItem("Position")]
		public List<GetStatusesPositionDto> Positions { get; set; }
	}

	public class GetStatusesPositionDto
    {
	    public int No { get; set; }
        public string SupplierArticleCode { get; set; }
        public Entities.DeliveryComplaintPosStatus Status { get; set; }
        public string Info { get; set; }
    }
}
