using Autofac;
using CentralaService.PromotionRefundations.Dao;
using CentralaService.PromotionRefundations.Services;
using CommonService.PromotionRefundations.Contract;
using CoreService.Database;

namespace CentralaService.PromotionRefundations
{
    internal class PromotionRefundationModule : Module
    {
        /// <summary>
        /// One config class serves both the job's settings and the REST client's address. The
        /// importer is registered as itself because the scheduler resolves it by concrete type.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<PromotionRefundationConfig>().As<IPromotionRefundationConfig>().As<IPromotionRefundRestAddress>();
            builder.RegisterDao<PromotionRefundationDao>().As<IPromotionRefundationDao>();
            builder.RegisterDao<StoreFinancialRecordDao>().As<IStoreFinancialRecordDao>();
            builder.RegisterType<DataFromPerspectivImporter>();
        }
    }
}
