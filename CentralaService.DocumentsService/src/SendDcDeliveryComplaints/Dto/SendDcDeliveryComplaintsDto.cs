/*
 * Shape of the complaint request for XmlSerializer. A root in a fixed namespace holds a control
 * record and a header, and the header holds the positions. Child elements are written in the empty
 * namespace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using CoreService.Utils.Contract.Xml;
using Midetia.Types;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints.Dto
{
	[XmlRoot("MT_complaintCreateReq", Namespace = "urn:example:hurt:sd:complaints")]
	public class DeliveryComplaintDto
	{
		[XmlElement("Control_record", Namespace = "")]
		public ControlRecordDto ControlRecord { get; set; }

		[XmlElement(Namespace = "")]
		public DeliveryComplaintHeaderDto Header { get; set; }
	}

	public class ControlRecordDto
	{
		[XmlElement("Sender_ID")]
		public string SenderId { get; set; }
	}

	public class DeliveryComplaintHeaderDto
	{
		public string ComplaintNumber { get; set; }
		public string SalesOrganization { get; set; }

		/// <summary>
		/// The date is written as eight digits in invariant culture: year, then month, then day.
		/// Reading parses that same format and throws on any other.
		/// </summary>
		[XmlElement("DocumentDate")]
		public string DocumentDateForXml
		{
			get { return DocumentDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
			set { DocumentDate = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture); }
		}

		[XmlIgnore]
		public DateTime DocumentDate { get; set; }

		public string Receiver { get; set; }
		public int ComplaintType { get; set; }

		/// <summary>
		/// Each position is a repeated Position element directly under Header, with no wrapping
		/// list element.
		/// </summary>
		[XmlElement("Position")]
		public List<DeliveryComplaintPositionDto> Positions { get; set; }
	}

	public class DeliveryComplaintPositionDto
	{
		public int LineNumber { get; set; }
		public string ArticleCode { get; set; }

		[XmlElement(Type = typeof(SerializableDecimal3))]
		public Decimal3 Quantity { get; set; }
		public string ComplaintReason { get; set; }
		public string InvoiceNumber { get; set; }
		public int? InvoicePosition { get; set; }
		/// <summary>
		/// By XmlSerializer's ShouldSerialize convention, a null InvoicePosition leaves the element
		/// out instead of writing an empty one.
		/// </summary>
		public bool ShouldSerializeInvoicePosition()
		{
			return InvoicePosition != null;
		}
		public string Remarks { get; set; }
	}
}
