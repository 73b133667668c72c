/*
 * XML body of a transferred document: one header plus payment, info, position and footer lists,
 * each list written as a wrapper element holding named items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CentralaService.DocumentsService.Dto
{
    public class DocumentDto
    {
        /// <summary>
        /// Every member is created up front, so a new document never has a null header or null
        /// lists, and the nested validator rules and SelectMany calls can walk them without null
        /// checks.
        /// </summary>
        public DocumentDto()
        {
            Header = new DocumentHeaderDto();
            Payments = new List<PaymentDto>();
            Infos = new List<InfoDto>();
            Positions = new List<PositionDto>();
            Footer = new List<FooterItemDto>();
        }

        public DocumentHeaderDto Header { get; set; }

        /// <summary>
        /// With XmlArrayItem, the list is written as &lt;Payments&gt; holding repeated
        /// &lt;Payment&gt; elements; the other lists follow the same pattern.
        /// </summary>
        [XmlArrayItem("Payment")]
        public List<PaymentDto> Payments { get; set; }

        [XmlArrayItem("Info")]
        public List<InfoDto> Infos { get; set; }

        [XmlArrayItem("Position")]
        public List<PositionDto> Positions { get; set; }

        [XmlArrayItem("FooterItem")]
        public List<FooterItemDto> Footer { get; set; }
    }
}
