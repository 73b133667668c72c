/*
 * Root of the seasonal periods XML body, where each item appears as a ProductPeriod element
 * directly under SeasonalReturnPeriods.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CoreService.RestServices.Contract;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto
{
    [RestServicesUseXmlSerializer]
    [XmlRoot("SeasonalReturnPeriods")]
    public class SeasonalReturnPeriodsDto
    {
        public SeasonalReturnPeriodsDto()
        {
            // Starts empty, so a body with no ProductPeriod elements yields an empty list rather
            // than null.
            Products = new List<ProductPeriodDto>();
        }

        [XmlElement("ProductPeriod")]
        public List<ProductPeriodDto> Products { get; set; }
    }
}
