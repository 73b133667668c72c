/*
 * Guid strings of specific payment types, in the same string form that Payment.Guid holds and
 * IPaymentDao.GetByGuid takes.
 */
namespace Market2Service.Database.Market2.Contract.Payments
{
    public static class PaymentTypes
    {
        // Płatność kartą
        public const string CardPayment = "{1331A55B-CE07-4243-8110-8DEA1C481DC2}";

        // Przelew
        public const string MoneyTransfer = "{B0F8FDEA-C223-4CC8-A84A-18E25A762779}";
    }
}
