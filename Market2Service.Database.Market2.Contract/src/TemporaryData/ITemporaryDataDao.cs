/*
 * Inserts a batch of strings into temporary database storage.
 */
namespace Market2Service.Database.Market2.Contract.TemporaryData
{
    public interface ITemporaryDataDao
    {
        void InsertStringData(string[] stringData);
    }
}
