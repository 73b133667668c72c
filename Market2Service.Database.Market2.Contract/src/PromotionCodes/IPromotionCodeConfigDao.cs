/*
 * Saves or updates promotion code configurations and fetches one by its Guid.
 */
namespace Market2Service.Database.Market2.Contract.PromotionCodes
{
    public interface IPromotionCodeConfigDao
    {
        void SaveOrUpdate(PromotionCodeConfig promotionCodeConfig);

        PromotionCodeConfig GetConfigByGuid(string guid);
    }
}
