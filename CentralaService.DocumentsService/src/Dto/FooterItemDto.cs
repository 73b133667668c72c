/*
 * Totals for one VAT rate id. Each amount is a Decimal2 that XmlSerializer writes through
 * SerializableDecimal2, set by XmlElement's Type.
 */
using System.Xml.Serialization;
using CoreService.Utils.Contract.Xml;
using Midetia.Types;

namespace CentralaService.DocumentsService.Dto
{
    public class FooterItemDto
    {
        public ulong VatRateId { get; set; }

        /// <summary>
        /// This Type mapping is needed on each Decimal2 property; without it, that amount is not
        /// written as SerializableDecimal2.
        /// </summary>
        [XmlElement(Type = typeof(SerializableDecimal2))]
        public Decimal2 NetPurchaseValue { get; set; }

        [XmlElement(Type = typeof(SerializableDecimal2))]
        public Decimal2 GrossPurchaseValue { get; set; }

        [XmlElement(Type = typeof(SerializableDecimal2))]
        public Decimal2 NetSaleValue { get; set; }

        [XmlElement(Type = typeof(SerializableDecimal2))]
        public Decimal2 GrossSaleValue { get; set; }
    }
}
