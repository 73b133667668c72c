/*
 * Database entity for a named VAT rate held as a Decimal2 value.
 */
using Midetia.Server.Database;
using Midetia.Types;

namespace CentralaService.Products.Contract.Entities
{
    public class VatRate : DatabaseEntity
    {
        public virtual Decimal2 Rate { get; set; }
        public virtual string Name { get; set; }
    }
}
