/*
 * Exchange rate entity linking a Payment to a decimal Rate and a Date stored as a double.
 */
using Midetia.Server.Database;

namespace Market2Service.Database.Market2.Contract.Payments
{
    public class PaymentExchangeRate : DatabaseEntity
    {
        public virtual Payment Payment { get; set; }

        public virtual double Date { get; set; }

        public virtual decimal Rate { get; set; }
    }
}
