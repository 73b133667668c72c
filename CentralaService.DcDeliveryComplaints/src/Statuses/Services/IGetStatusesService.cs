/*
 * Declares an internal contract that turns a GetStatusesRequest from the RestService namespace
 * into a GetStatusesResponseDto.
 */
using CentralaService.DcDeliveryComplaints.Statuses.Dto;
using CentralaService.DcDeliveryComplaints.Statuses.RestService;

namespace CentralaService.DcDeliveryComplaints.Statuses.Services
{
    interface IGetStatusesService
    {
        GetStatusesResponseDto GetStatuses(GetStatusesRequest request);
    }
}
