/*
 * Promotion code configuration keyed by Guid, holding its Definition as a string.
 */
using System;

namespace Market2Service.Database.Market2.Contract.PromotionCodes
{
    public class PromotionCodeConfig
    {
        public virtual string Guid { get; set; }

        public virtual string Definition { get; set; }
    }
}
