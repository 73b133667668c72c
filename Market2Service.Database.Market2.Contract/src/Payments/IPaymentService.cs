/*
 * Service access to payments by id and to the native payment, with or without a given date.
 */
using System;

namespace Market2Service.Database.Market2.Contract.Payments
{
    public interface IPaymentService
    {
        Payment GetById(ulong id);

        Payment GetNativePayment(DateTime dateTime);

        Payment GetNativePayment();
    }
}
