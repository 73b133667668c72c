/*
 * Declares one refunds query filtered by modification time and store number.
 */
using System;

namespace CommonService.PromotionRefundations.Contract.Rest
{
    public interface IRefundationRestClient
    {
        RefundsDto QueryRefunds(DateTime lastModificationTime, String storeNumber);
    }
}
