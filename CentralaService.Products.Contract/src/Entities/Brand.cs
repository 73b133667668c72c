/*
 * Database entity naming a product brand, referenced from Product.Brand.
 */
using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    public class Brand : DatabaseEntity
    {
        public virtual string Name { get; set; }
    }
}
