/*
 * Inserts a batch of product ids into temporary database storage.
 */
namespace Market2Service.Database.Market2.Contract.TemporaryData
{
    public interface ITemporaryProductIdDao
    {
        void InsertProductId(ulong[] productIds);
    }
}
