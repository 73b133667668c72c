/*
 * Contract for sending one delivery complaint DTO.
 */
using CentralaService.DocumentsService.SendDcDeliveryComplaints.Dto;

namespace CentralaService.DocumentsService.SendDcDeliveryComplaints.RestClient
{
    interface IDeliveryComplaintRestClient
    {
        void Send(DeliveryComplaintDto dto);
    }
}
