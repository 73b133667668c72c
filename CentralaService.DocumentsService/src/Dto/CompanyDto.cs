/*
 * Holds one Guid string, used for contractor, creator and committer references.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class CompanyDto
    {
        public string Guid { get; set; }
    }
}
