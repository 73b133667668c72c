/*
 * Links a document to another one through that document's header and a reference kind; the
 * header's Guid must be non-empty.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class ReferenceDocumentDto
    {
        public ReferenceDocumentDto()
        {
            ReferenceDocumentHeader = new DocumentHeaderDto();
        }

        public DocumentHeaderDto ReferenceDocumentHeader { get; set; }

        public ReferenceDocumentType ReferenceType { get; set; }
    }
}
