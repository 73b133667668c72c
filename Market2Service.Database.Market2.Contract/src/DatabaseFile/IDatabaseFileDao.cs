/*
 * Reads and saves database file content as a string, addressed by DatabaseFileType or by a raw
 * Guid.
 */
namespace Market2Service.Database.Market2.Contract.DatabaseFile
{
    public interface IDatabaseFileDao
    {
        string Get(DatabaseFileType type);

        string Get(string guid);

        string GetWithLockNowait(DatabaseFileType type);

        void Save(DatabaseFileType type, string content);
    }
}
