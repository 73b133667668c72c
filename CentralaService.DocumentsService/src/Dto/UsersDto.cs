/*
 * Creator and committer of a document, each pre-created so neither is null on a new instance.
 */
namespace CentralaService.DocumentsService.Dto
{
    public class UsersDto
    {
        public UsersDto()
        {
            Creator = new CompanyDto();
            Committer = new CompanyDto();
        }

        public CompanyDto Creator { get; set; }

        public CompanyDto Committer { get; set; }
    }
}
