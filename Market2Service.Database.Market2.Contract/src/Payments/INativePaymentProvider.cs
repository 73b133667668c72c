/*
 * Supplies the native Payment that applies on a given date.
 */
using System;

namespace Market2Service.Database.Market2.Contract.Payments
{
    public interface INativePaymentProvider
    {
        Payment GetNativePayment(DateTime date);
    }
}
