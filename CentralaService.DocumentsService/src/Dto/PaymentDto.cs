/*
 * One payment of a document: a Guid, which PaymentDtoValidator requires, and a Decimal2 amount.
 */
using System.Xml.Serialization;
using CoreService.Utils.Contract.Xml;
using Midetia.Types;

namespace CentralaService.DocumentsService.Dto
{
    public class PaymentDto
    {
        public string Guid { get; set; }

        [XmlElement(Type = typeof(SerializableDecimal2))]
        public Decimal2 Value { get; set; }
    }
}
