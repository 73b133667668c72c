/*
 * Database entity assigning a feature value of a feature class to a product, with a nullable OLE
 * timestamp; equality and hashing go by those four members, not by entity id.
 */
using Midetia.Server.Database;
using System;

namespace CentralaService.Products.Contract.Entities
{
    public class ProductFeature : DatabaseEntity
    {
        public virtual Product Product { get; set; }
        public virtual ProductFeatureClass ProductFeatureClass { get; set; }
        public virtual ProductFeatureValue ProductFeatureValue { get; set; }
        public virtual double? OleTimestamp { get; set; }

        public override bool Equals(object obj)
        {
            ProductFeature pf = obj as ProductFeature;
            if (pf == null)
            {
                return false;
            }

            if (this == pf)
            {
                return true;
            }

            // Each member uses its own Equals, so the Product part compares by ProductIndex.
            return Product.Equals(pf.Product) &&
                   ProductFeatureClass.Equals(pf.ProductFeatureClass) &&
                   ProductFeatureValue.Equals(pf.ProductFeatureValue) &&
                   OleTimestamp.Equals(pf.OleTimestamp);
        }

        public override int GetHashCode()
        {
            // Combines the four member hashes by multiplying by 397 and XOR-ing, over the same
            // members that Equals compares.
            return (((((Product.GetHashCode() * 397) ^ ProductFeatureClass.GetHashCode()) * 397) ^ ProductFeatureValue.GetHashCode()) * 397) ^ OleTimestamp.GetHashCode();
        }
    }

}
