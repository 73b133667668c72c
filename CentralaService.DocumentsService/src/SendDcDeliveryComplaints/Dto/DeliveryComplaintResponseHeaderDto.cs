/*
 * Response header for a delivery complaint, holding the list of returned errors.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints.Dto
{
    public class DeliveryComplaintResponseHeaderDto
    {
        public DeliveryComplaintResponseHeaderDto()
        {
            Errors = new List<DeliveryComplaintErrorDto>();
        }

        /// <summary>
        /// XmlElement on a list writes each error as a repeated Error element directly under the
        /// header, with no wrapper.
        /// </summary>
        [XmlElement("Error")]
        public List<DeliveryComplaintErrorDto> Errors { get; set; }
    }
}
