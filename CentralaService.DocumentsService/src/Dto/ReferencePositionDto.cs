/*
 * Points at a position number inside another document, which is identified by Guid.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class ReferencePositionDto
    {
        public string DocumentGuid { get; set; }

        public int PositionNo { get; set; }

        public ReferencePositionType ReferenceType { get; set; }
    }
}
