/*
 * Optional gross sale price and discount of a position, written through SerializableDecimal2; null
 * means the value was not supplied.
 */
using System.Xml.Serialization;
using CoreService.Utils.Contract.Xml;
using Midetia.Types;

namespace CentralaService.DocumentsService.Dto
{
    public class GrossSalePricingDto
    {
        [XmlElement(Type = typeof(SerializableDecimal2))]
        public Decimal2? Price { get; set; }

        [XmlElement(Type = typeof(SerializableDecimal2))]
        public Decimal2? DiscountValue { get; set; }
    }
}
