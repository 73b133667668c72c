/*
 * Database entity for one string value within a feature class, with a nullable OLE timestamp.
 */
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public  class ProductFeatureValue : DatabaseEntity
    {
        public virtual ProductFeatureClass ProductFeatureClass { get; set; }
        public virtual string Value { get; set; }
        public virtual double? OleTimestamp { get; set; }
    }
}
