/*
 * Root object posted to DocumentsRestService, written as a Transfer element. The constructor
 * pre-creates the transfer header and the document so validator chains do not meet null.
 */
using System.Xml.Serialization;
using CoreService.RestServices.Contract;

namespace CentralaService.DocumentsService.Dto
{
    [RestServicesUseXmlSerializer]
    [XmlRoot("Transfer")]
    public class DocumentTransferDto
    {
        public DocumentTransferDto()
        {
            Header = new TransferHeaderDto();
            Document = new DocumentDto();
        }

        public TransferHeaderDto Header { get; set; }

        public DocumentDto Document { get; set; }
    }
}
