/*
 * Turns a product index string into a product id. The first lookup loads the product through
 * IProductsDao, and the id is then kept in LazyCache's IAppCache under a key built from the index.
 */
using CentralaService.Products.Contract.Dao;
using CentralaService.Products.Contract.Services;
using CoreService.Utils.Contract.Exceptions;
using LazyCache;

namespace CentralaService.Products.Services
{
    internal class ProductIndexCache : IProductIndexCache
    {
        private readonly IProductsDao _dao;
        private readonly IAppCache _appCache;

        public ProductIndexCache(IProductsDao dao, IAppCache appCache)
        {
            _dao = dao;
            _appCache = appCache;
        }

        public ulong GetProductIdByIndex(string index)
        {
            // The class name prefix keeps these entries apart from other users of the shared
            // cache; for example, index A1 gives
            // CentralaService.Products.Services.ProductIndexCache-A1.
            var key = typeof(ProductIndexCache).FullName + "-" + index;
            return _appCache.GetOrAdd(key, () => DoGetProductId(index));
        }

        private ulong DoGetProductId(string index)
        {
            var product = _dao.GetReadOnlyProductByIndex(index);
            // An unknown index throws RuntimeException with the ProductIndexNotFound text and the
            // index, instead of returning an id.
            if (product == null)
                throw new RuntimeException(ProductsErrors.ProductIndexNotFound, index);
            return product.Id.Value;
        }
    }
}
