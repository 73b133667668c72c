/*
 * Exposes seasonal return periods over REST. GET turns the If-Modified-Since header into a
 * DateTime and lets the get service decide whether anything changed. PUT runs field validation,
 * then the overlap check for each article, and then hands the whole new set to the insert service
 * stamped with the current local time.
 */
using System;
using System.Net;
using CentralaService.DcDeliveryComplaints.Exceptions;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.RestService.Validators;
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Services;
using Midetia.Server.AccessRights;
using CoreService.Utils.Contract.Exceptions;
using CoreService.Utils.Contract.Extensions;
using ServiceStack.Common.Web;
using ServiceStack.ServiceHost;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.RestService
{
    /// <summary>
    /// Empty request type that routes GET calls to the Get method.
    /// </summary>
    internal class GetSeasonalReturnPeriodsRequest
    {
    }

    internal class DcSeasonalReturnPeriodsRestService : IService, IRequiresRequestContext
    {
        private readonly IGetSeasonalReturnPeriodsService _getSeasonalReturnPeriodsService;
        private readonly IInsertSeasonalReturnPeriodsService _insertSeasonalReturnPeriodsService;

        public DcSeasonalReturnPeriodsRestService(IGetSeasonalReturnPeriodsService getSeasonalReturnPeriodsService,
            IInsertSeasonalReturnPeriodsService insertSeasonalReturnPeriodsService)
        {
            _getSeasonalReturnPeriodsService = getSeasonalReturnPeriodsService;
            _insertSeasonalReturnPeriodsService = insertSeasonalReturnPeriodsService;
        }

        public IRequestContext RequestContext { get; set; }

        [AllowAnonymousAccess]
        public HttpResult Get(GetSeasonalReturnPeriodsRequest request)
        {
            var result = _getSeasonalReturnPeriodsService.GetSeasonalReturnPeriods(GetIfModifiedSinceDateTimeFromHeader());

            // A null result from the service means nothing changed since the header's time, and it
            // is answered as 304 with no body.
            if (result == null)
                return new HttpResult(null, HttpStatusCode.NotModified);
            
            return new HttpResult(result.Dto)
                {
                    LastModified = result.LastModified
                };
        }

        private DateTime? GetIfModifiedSinceDateTimeFromHeader()
        {
            // An absent header yields null, so the get service receives no cutoff. A header value
            // that cannot be parsed makes DateTime.Parse throw a FormatException.
            var ifModifiedSinceDateTime = RequestContext.GetHeader("If-Modified-Since");

            if (ifModifiedSinceDateTime == null)
                return null;

            return DateTime.Parse(ifModifiedSinceDateTime);
        }
        
        [AllowAnonymousAccess]
        public void Put(SeasonalReturnPeriodsDto request)
        {   
            // Validation has to come first, because the collision check keys a dictionary by
            // SupplierArticleCode and would fail on a null code, which NotEmpty rejects here.
            new InsertSeasonalReturnPeriodsRequestValidator().ValidateAndThrowGivenException(request,
                    msg => new HttpRuntimeException(DcDeliveryComplaintsErrors.BadRequestEntity, msg));
            
            DateCollisionChecker.CheckForPeriodCollisions(request.Products);

            _insertSeasonalReturnPeriodsService.InsertSeasonalReturnPeriods(DateTime.Now, request);
        }
    }
}
