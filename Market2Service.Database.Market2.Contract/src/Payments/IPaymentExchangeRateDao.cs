/*
 * Reads the list of current payment exchange rates.
 */
using System.Collections.Generic;

namespace Market2Service.Database.Market2.Contract.Payments
{
    public interface IPaymentExchangeRateDao
    {
        IList<PaymentExchangeRate> GetCurrentPaymentExchangeRates();
    }
}
