/*
 * Wires the delivery complaint statuses feature into Autofac: two ServiceStack routes served by
 * DcDeliveryComplaintsRestService, the insert and read services, the per-day cache and the DAO.
 */
using CentralaService.DcDeliveryComplaints.Db;
using CentralaService.DcDeliveryComplaints.Statuses.RestService;
using CentralaService.DcDeliveryComplaints.Statuses.Services;
using Autofac;

using CoreService.Database;

using Midetia.Server.ServiceStack.Registrations;

namespace CentralaService.DcDeliveryComplaints.Statuses
{
    internal class DcDeliveryComplaintsStatusesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // POST writes statuses from an InsertStatusesRequestDto, while the GET route takes a
            // GetStatusesRequest and serves reads.
            builder.RegisterServiceStackRestOperationsFor<DcDeliveryComplaintsRestService>()
                   .Post<Dto.InsertStatusesRequestDto>("/documents/v1/delivery-complaint/statuses");
            builder.RegisterServiceStackRestOperationsFor<DcDeliveryComplaintsRestService>()
                   .Get<RestService.GetStatusesRequest>("/documents/v1/delivery-complaint/statuses/read");

            // EnableTransactionalService is applied only to the insert service, the one class here
            // whose method is marked [Transaction].
            builder.RegisterType<InsertStatusesService>()
                   .EnableTransactionalService()
                   .As<IInsertStatusesService>();

            builder.RegisterType<GetStatusesService>()
                   .As<IGetStatusesService>();

            // No lifetime is given, so Autofac's default makes a new cache object per dependency;
            // cached lists survive because they are kept in the injected IAppCache.
            builder.RegisterType<DeliveryComplaintsCache>()
                   .As<IDeliveryComplaintsCache>();

            builder.RegisterDao<DeliveryComplaintDao>()
                   .As<IDeliveryComplaintDao>();
        }
    }
}
