/*
 * Named key/value entry identified by a Guid, used on documents and positions.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class InfoDto
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
