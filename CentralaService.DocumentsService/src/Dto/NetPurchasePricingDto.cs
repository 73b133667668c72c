/*
 * Optional net purchase prices of a position, before and after discount. They are Decimal4 values
 * written through SerializableDecimal4; null means absent.
 */
using System.Xml.Serialization;
using CoreService.Utils.Contract.Xml;
using Midetia.Types;

namespace CentralaService.DocumentsService.Dto
{
    public class NetPurchasePricingDto
    {
        [XmlElement(Type = typeof(SerializableDecimal4))]
        public Decimal4? PriceBeforeDiscount { get; set; }

        [XmlElement(Type = typeof(SerializableDecimal4))]
        public Decimal4? Price { get; set; }
    }
}
