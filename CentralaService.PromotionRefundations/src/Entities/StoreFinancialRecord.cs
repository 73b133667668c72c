/*
 * Row of the store financial table. Its three properties together form the composite key, so
 * equality and hashing are built from exactly those three values.
 */
using System;

namespace CentralaService.PromotionRefundations.Entities
{
    public class StoreFinancialRecord
    {
        public virtual int StoreNumber { get; set; }
        public virtual DateTime Date { get; set; }
        public virtual string GroupIndex { get; set; }

        /// <summary>
        /// Two records are equal only when the store number, date and group index all match, which
        /// is what NHibernate needs to tell rows apart by a composite id.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as StoreFinancialRecord;
            return other != null &&
                StoreNumber == other.StoreNumber &&
                Date == other.Date &&
                GroupIndex == other.GroupIndex;
        }

        public override int GetHashCode()
        {
            var hashCode = 69422708;
            hashCode = hashCode * -1521134295 + StoreNumber.GetHashCode();
            hashCode = hashCode * -1521134295 + Date.GetHashCode();
            hashCode = hashCode * -1521134295 + GroupIndex.GetHashCode();
            return hashCode;
        }
    }
}
