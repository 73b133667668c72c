/*
 * Service-level lookup of a single VAT rate by its id.
 */
namespace Market2Service.Database.Market2.Contract.VatRates
{
	public interface IVatRateService
	{
		VatRate GetVatRateById(ulong vatRateId);
	}
}
