using Midetia.Server.Database;
using Midetia.Types;
using System;

namespace Market2Service.Database.Market2.Contract.VatRates
{
	public class VatRate : DatabaseEntity
	{
		/// <summary>
		/// Decimal2 comes from Midetia.Types; its precision and scale are set there, not here.
		/// </summary>
		public virtual Decimal2 Rate { get; set; }

		public virtual String Name { get; set; }
	}
}
