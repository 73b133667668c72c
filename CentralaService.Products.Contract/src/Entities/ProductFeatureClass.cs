using Midetia.Server.Database;

namespace CentralaService.Products.Contract.Entities
{
    /// <summary>
    /// Feature classes can be looked up by Name through IProductsDao.
    /// </summary>
    public class ProductFeatureClass : DatabaseEntity
    {
        public virtual string Name { get; set; }
    }
}
