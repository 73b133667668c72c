/*
 * Database entity for a payment method, identified by Guid, with full, short and printing names
 * plus free-form additional info.
 */
using Midetia.Server.Database;
using System;

namespace Market2Service.Database.Market2.Contract.Payments
{
	public class Payment : DatabaseEntity
	{
        public virtual string Guid { get; set; }

		public virtual String Name { get; set; }

        public virtual string ShortName { get; set; }

        public virtual string PrintingName { get; set; }

        public virtual string AdditionalInfo { get; set; }
    }
}
