/*
 * Records a deleted product feature by product id and feature class id with a nullable OLE
 * timestamp, comparing and hashing by those three values.
 */
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public class ProductFeatureDeleted : DatabaseEntity
    {
        public virtual ulong ProductId { get; set; }
        public virtual ulong ProductFeatureClassId { get; set; }
        public virtual double? OleTimestamp { get; set; }

        public override bool Equals(object obj)
        {
            ProductFeatureDeleted pfd = obj as ProductFeatureDeleted;
            if (pfd == null)
            {
                return false;
            }

            if (this == pfd)
            {
                return true;
            }

            return ProductId == pfd.ProductId &&
                   ProductFeatureClassId == pfd.ProductFeatureClassId &&
                   OleTimestamp.Equals(pfd.OleTimestamp);
        }

        public override int GetHashCode()
        {
            // Example: ProductId 1, class id 2 and no timestamp give (1*397)^2 = 399, then 399*397
            // = 158403, XOR 0 for the empty timestamp = 158403.
            return (((ProductId.GetHashCode() * 397) ^ ProductFeatureClassId.GetHashCode()) * 397) ^ OleTimestamp.GetHashCode();
        }
    }
}
