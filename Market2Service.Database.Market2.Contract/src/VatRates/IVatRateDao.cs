/*
 * Data access for VAT rates, fetched by id or all together.
 */
using System.Collections.Generic;

namespace Market2Service.Database.Market2.Contract.VatRates
{
	public interface IVatRateDao
	{
		VatRate GetVatRateById(ulong id);

		IEnumerable<VatRate> GetAllVatRates();
	}
}
