/*
 * Data access for Payment entities by id, by Guid, as the native payment for a date, or all at
 * once.
 */
using System;
using System.Collections.Generic;

namespace Market2Service.Database.Market2.Contract.Payments
{
    public interface IPaymentDao
	{
        Payment GetById(ulong id);

        Payment GetByGuid(string guid);

        Payment GetNativePayment(DateTime dateTime);

        IList<Payment> GetAllPayments();
	}
}
