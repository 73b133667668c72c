/*
 * Exposes the anonymous HTTP endpoints for writing and reading delivery complaint statuses. Each
 * action first checks its own enabled flag from the documents configuration, then validates the
 * request, and only then hands it to the insert or read service. A disabled route or invalid input
 * therefore never reaches the database.
 */
using System;

using CentralaService.DcDeliveryComplaints.Statuses.RestService.Validators;
using CentralaService.DcDeliveryComplaints.Statuses.Services;
using CentralaService.Documents.Contract.Config;
using CoreService.Utils.Contract.Exceptions;

using Midetia.Server.AccessRights;

using ServiceStack.ServiceHost;
using CentralaService.DcDeliveryComplaints.Statuses.Dto;
using CentralaService.DcDeliveryComplaints.Exceptions;
using CoreService.Utils.Contract.Extensions;

namespace CentralaService.DcDeliveryComplaints.Statuses.RestService
{
    internal class DcDeliveryComplaintsRestService : IService
    {
        /// <summary>
        /// Route switches are taken from the configuration once, when this service is constructed.
        /// </summary>
        private readonly HttpRoutesConfig _routesConfig;
        private readonly IInsertStatusesService _insertStatusesService;
        private readonly IGetStatusesService _getStatusesService;

        public DcDeliveryComplaintsRestService(DocumentsConfig config,
                                               IInsertStatusesService insertStatusesService,
                                               IGetStatusesService getStatusesService)
        {
            _routesConfig = config.DcDeliveryComplaints.HttpRoutes;
            _insertStatusesService = insertStatusesService;
            _getStatusesService = getStatusesService;
        }

        [AllowAnonymousAccess]
        public void Post(InsertStatusesRequestDto request)
        {
            // A disabled route fails with a RuntimeException, unlike validation failures, which
            // raise HttpRuntimeException.
            if (!_routesConfig.StatusesWrite.Enabled)
            {
                throw new RuntimeException(DcDeliveryComplaintsErrors.DisabledRoute);
            }

            // Validator messages are wrapped in HttpRuntimeException with BadRequestEntity; the
            // read action uses BadRequestParameters for the same purpose.
            new InsertStatusesRequestDtoValidator().ValidateAndThrowGivenException(
                request,
                msg => new HttpRuntimeException(DcDeliveryComplaintsErrors.BadRequestEntity, msg));

            _insertStatusesService.InsertStatuses(request);
        }

        [AllowAnonymousAccess]
        public GetStatusesResponseDto Get(GetStatusesRequest request)
        {
            if (!_routesConfig.StatusesRead.Enabled)
            {
                throw new RuntimeException(DcDeliveryComplaintsErrors.DisabledRoute);
            }

            new GetStatusesRequestValidator().ValidateAndThrowGivenException(
                request,
                msg => new HttpRuntimeException(DcDeliveryComplaintsErrors.BadRequestParameters, msg));

            return _getStatusesService.GetStatuses(request);
        }
    }

    /// <summary>
    /// Query model for the read route, filled by ServiceStack from the GET request; all three
    /// values together select one document.
    /// </summary>
    internal class GetStatusesRequest
    {
        public string StoreShortName { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
    }
}
