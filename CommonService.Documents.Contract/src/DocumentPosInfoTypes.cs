/*
 * Defines four braced GUID string constants, shaped like those in DocumentInfoTypes, naming
 * further information kinds such as an external line number or user remarks.
 */
namespace CommonService.Documents.Contract
{
    public static class DocumentPosInfoTypes
    {
        public const string SapIndex = "{D8617F7D-6AE6-4D5F-B5BA-ADFE38939424}";
        public const string DeliveryImportExternalLineNumber   = "{56A930DA-4018-4D81-AC96-CBA1EDA23051}";
        public const string DcDeliveryComplaintUserRemarks = "{02ED94D4-B8CB-4878-9AF8-20D484CD817D}";
        public const string FakturomatReceiptPositionNumber = "{E2A0D435-9E31-45F3-80B6-A33AD7E8E9CB}";
    }
}
