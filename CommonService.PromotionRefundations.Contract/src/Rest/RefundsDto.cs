/*
 * Plain data holders for a refunds query result: one wrapper class holding a list of refund
 * records.
 */
using System;
using System.Collections.Generic;

namespace CommonService.PromotionRefundations.Contract.Rest
{
    public class RefundDto
    {
        /// <summary>
        /// Dates, times and identifiers are kept as strings; only the refund value is numeric.
        /// </summary>
        public String SaleDate { get; set; }
        public String ProductIndex { get; set; }
        public String PromotionGuid { get; set; }
        public Double RefundValue { get; set; }
        public String ModificationTime { get; set; }
    }

    public class RefundsDto
    {
        public List<RefundDto> Refunds { get; set; }
    }
}
