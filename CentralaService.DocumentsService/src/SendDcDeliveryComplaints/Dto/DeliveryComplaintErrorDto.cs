/*
 * One error entry, a code plus a description, in a delivery complaint response.
 */
namespace CentralaService.DocumentsService.SendDcDeliveryComplaints.Dto
{
    public class DeliveryComplaintErrorDto
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
