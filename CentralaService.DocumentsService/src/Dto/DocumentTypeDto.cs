/*
 * Classifies a document by entity kind plus integer type and subtype.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class DocumentTypeDto
    {
        public EntityType EntityType { get; set; }

        public int Type { get; set; }

        public int Subtype { get; set; }
    }
}
