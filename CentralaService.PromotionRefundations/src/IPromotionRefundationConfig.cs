/*
 * Settings for the refund import job: its cron schedule and thread count.
 */
namespace CentralaService.PromotionRefundations
{
    public interface IPromotionRefundationConfig
    {
        string Cron { get; }

        int DegreeOfParallelism { get; }
    }
}
