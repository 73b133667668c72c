/*
 * Declares a contract exposing one read-only address string.
 */
using System;

namespace CommonService.PromotionRefundations.Contract
{
    public interface IPromotionRefundRestAddress
    {
        String Address { get; }
    }
}
