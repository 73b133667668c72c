/*
 * Holds the VAT rate id of the non-taxable rate, for lookups such as
 * IVatRateService.GetVatRateById.
 */
namespace Market2Service.Database.Market2.Contract.VatRates
{
	public static class Market2VatRateIds
	{
		public static ulong NoTaxableVatRateId = 7;
	}
}
