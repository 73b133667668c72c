using Autofac;
using CentralaService.PromotionRefundations.Dao;
using CentralaService.PromotionRefundations.Services;
using CoreService.Database;

namespace CentralaService.PromotionRefundations
{
    internal class PromotionRefundationModule : Module
    {
        /// <summary>
        /// One config object serves both the job's settings and the REST client's address. The
        /// importer is registered as itself because the scheduler resolves it by concrete type.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<PromotionRefundationConfig>().As<IPromotionRefundationConfig>().As<CommonService.PromotionRefundations.Contract.IPromotionRefundRestAddress>();
            builder.RegisterDao<PromotionRefundationDao>().As<IPromotionRefundationDao>();
            builder.RegisterDao<StoreFinancialRecordDao>().As<IStoreFinancialRecordDao>();
            builder.RegisterType<DataFromPerspectivImporter>();
        }
    }
}
