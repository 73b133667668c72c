/*
 * Declares an internal contract that takes an InsertStatusesRequestDto and returns nothing.
 */
using CentralaService.DcDeliveryComplaints.Statuses.Dto;

namespace CentralaService.DcDeliveryComplaints.Statuses.Services
{
    interface IInsertStatusesService
    {
        void InsertStatuses(InsertStatusesRequestDto request);
    }
}
