/*
 * Two delivery kinds; Dry is the default value.
 */
namespace CentralaService.DocumentsService.SendDcDeliveryComplaints
{
    enum DeliveryType
    {
        Dry,
        Fresh
    }
}
