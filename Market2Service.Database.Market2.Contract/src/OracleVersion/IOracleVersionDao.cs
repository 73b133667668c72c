/*
 * Reports whether the Oracle database in use supports XMLType with UTF-8 content.
 */
namespace Market2Service.Database.Market2.Contract.OracleVersion
{
    public interface IOracleVersionDao
    {
        bool SupportsXmlTypeWithUft8();
    }
}
