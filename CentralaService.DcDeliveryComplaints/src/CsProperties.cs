/*
 * Holds one fixed GUID string, a shared constant named for last import time.
 */
namespace CentralaService.DcDeliveryComplaints
{
    public class CsProperties
    {
        public const string LastImportTimeGuid = "{D31B7FCA-D7EB-4ACB-BEFA-4671AF90974C}";
    }
}
