/*
 * Database entity for one promotion refund. Product, store, promotion GUID and sale date identify
 * it; the refund value and modification time are the fields rewritten when the same refund is
 * imported again.
 */
using System;
using CentralaService.Companies.Contract.Entities;
using CentralaService.Products.Contract.Entities;
using Midetia.Types;
using Midetia.Server.Database;

namespace CentralaService.PromotionRefundations.Entities
{
    public class PromotionRefundation : DatabaseEntity
    {
        /// <summary>
        /// Holds only ProductIndex when built from a REST record, and only Id once the DAO has
        /// resolved it.
        /// </summary>
        public virtual Product Product { get; set; }
        public virtual Company Store { get; set; }
        public virtual string PromotionGuid { get; set; }
        public virtual DateTime SaleDate { get; set; }
        public virtual Decimal2 RefundValue { get; set; }
        public virtual DateTime ModificationTime { get; set; }
    }
}
