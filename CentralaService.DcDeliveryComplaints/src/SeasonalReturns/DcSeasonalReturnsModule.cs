/*
 * Registers the seasonal return periods feature with Autofac. PUT and GET on one route both go to
 * the periods rest service, the insert service is wrapped as transactional, and the read service,
 * the cache and two DAOs are bound to their interfaces.
 */
using Autofac;
using CentralaService.DcDeliveryComplaints.Db;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.RestService;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Services;
using CoreService.Database;
using Midetia.Server.ServiceStack.Registrations;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns
{
	internal class DcSeasonalReturnsModule : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			// PUT takes the periods DTO as its body and GET takes the request type, and both share
			// one path, so the two operations differ only by HTTP verb.
			builder.RegisterServiceStackRestOperationsFor<DcSeasonalReturnPeriodsRestService>()
				.Put<Dto.SeasonalReturnPeriodsDto>("/documents/v1/delivery-complaint/seasonal-return-periods");
			builder.RegisterServiceStackRestOperationsFor<DcSeasonalReturnPeriodsRestService>()
				.Get<GetSeasonalReturnPeriodsRequest>("/documents/v1/delivery-complaint/seasonal-return-periods");

			// services
			builder.RegisterType<InsertSeasonalReturnPeriodsService>()
				.EnableTransactionalService()
				.As<IInsertSeasonalReturnPeriodsService>();
			builder.RegisterType<GetSeasonalReturnPeriodsService>().As<IGetSeasonalReturnPeriodsService>();
			builder.RegisterType<ProductPeriodsCache>().As<IProductPeriodsCache>();
			builder.RegisterDao<SeasonalReturnPeriodDao>().As<ISeasonalReturnPeriodDao>();
			builder.RegisterDao<CsPropertyDao>().As<ICsPropertyDao>();
		}
	}
}
