/*
 * Describes the XML Document in which a status update arrives. It holds the receiver, complaint
 * number, date, header status and positions, and each position has a line number, article code,
 * status, optional decision and info.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using CoreService.RestServices.Contract;

namespace CentralaService.DcDeliveryComplaints.Statuses.Dto
{
	[RestServicesUseXmlSerializer]
    [XmlRoot("Document")]
    public class InsertStatusesRequestDto
    {
        public InsertStatusesRequestDto()
        {
	        // Starts Positions as an empty list, so code reading it does not meet null before any
	        // Position element is read.
	        Positions = new List<InsertStatusesPositionDto>();
        }

		public string Receiver { get; set; }

        public string ComplaintNumber { get; set; }

        /// <summary>
        /// The date travels as eight digits, year then month then day, while code uses
        /// DocumentDate. Parsing yields midnight of that day, and text in any other form makes
        /// ParseExact throw.
        /// </summary>
        [XmlElement("DocumentDate")]
        public string DocumentDateForXml
        {
            get { return DocumentDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }
            set { DocumentDate = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture); }
        }

        [XmlIgnore]
        public DateTime DocumentDate { get; set; }

        public ComplaintStatus ComplaintStatus { get; set; }

        [XmlArrayItem("Position")]
        public List<InsertStatusesPositionDto> Positions { get; set; }
    }
    
    public class InsertStatusesPositionDto
    {
        public int LineNumber { get; set; }

        public string SupplierArticleCode { get; set; }

        public ComplaintStatus ComplaintStatus { get; set; }

        public ComplaintDecision? ComplaintDecision { get; set; }

        public string ComplaintInfo { get; set; }
    }
}
