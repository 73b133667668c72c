/*
 * Defines braced GUID strings that identify kinds of document-level information, such as delivery,
 * consumer contact and receipt data.
 */
namespace CommonService.Documents.Contract
{
    public static class DocumentInfoTypes
    {
        /// <summary>
        /// Being const, each value is compiled into the code that uses it, so changing one requires
        /// rebuilding that code.
        /// </summary>
        public const string DeliveryType = "{44323EAC-16A8-4480-B98D-9BC9135DEFB1}";
        public const string VehicleRegistrationNumber = "{C0F71EC3-2311-4796-8B33-106B444A67D9}";
        public const string PreferredPickupTime = "{46B93009-F68C-4ECF-AEAC-3BE0AEB9ABD3}";
        public const string ConsumerEmail           = "{7BDD9A12-D655-477A-BFCA-3C8EFF79CF00}";
        public const string ConsumerPhone           = "{4171B08B-0A0B-46E1-8AE8-2C36C75D8B86}";
        public const string ReceiptTin = "{5533C249-2213-418F-9AFE-75E8990F7719}";
        public const string InternetOrderStatus = "{35375971-D4C1-4BC4-8CBB-01CEF1A81E40}";
    }
}
