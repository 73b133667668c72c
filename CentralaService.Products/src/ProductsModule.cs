/*
 * Registers the products DAOs and the product index cache with Autofac.
 */
using Autofac;
using CentralaService.Products.Contract.Dao;
using CentralaService.Products.Contract.Services;
using CentralaService.Products.Dao;
using CentralaService.Products.Services;
using CoreService.Database;

namespace CentralaService.Products
{
    public class ProductsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterDao<ProductsDao>().As<IProductsDao>().SingleInstance();

            // This registration uses Autofac's default lifetime, so each resolution builds a new
            // ProductIndexCache, unlike the single-instance DAOs. Cached ids persist in the
            // injected IAppCache, not in the instance.
            builder.RegisterType<ProductIndexCache>()
                .As<IProductIndexCache>();


            builder.RegisterDao<PluDao>().As<IPluDao>().SingleInstance();

            builder.RegisterDao<RemovedGroupDao>().As<IRemovedGroupDao>().SingleInstance();
        }
    }
}
