/*
 * One line of a document: product, units, VAT rate, pricing, quantity, extra info entries and
 * links to positions in other documents.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using CoreService.Utils.Contract.Xml;
using Midetia.Types;

namespace CentralaService.DocumentsService.Dto
{
    public class PositionDto
    {
        /// <summary>
        /// Nested objects and lists start non-null, so rules such as Product.ArticleIndex in
        /// PositionDtoValidator do not hit null on a fresh instance.
        /// </summary>
        public PositionDto()
        {
            Product = new ProductDto();
            GrossSalePricing = new GrossSalePricingDto();
            NetPurchasePricing = new NetPurchasePricingDto();
            Infos = new List<InfoDto>();
            ReferencePositions = new List<ReferencePositionDto>();
        }

        /// <summary>
        /// PositionDtoValidator rejects 0 here, so a position sent without No fails validation.
        /// </summary>
        public int No { get; set; }

        public ProductDto Product { get; set; }

        public ulong MeasureUnitId { get; set; }

        /// <summary>
        /// Purchase unit and its capacity are optional; null means the position gives no purchase
        /// unit.
        /// </summary>
        public ulong? PurchaseMeasureUnitId { get; set; }

        [XmlElement(Type = typeof(SerializableDecimal3))]
        public Decimal3? PurchaseMeasureUnitCapacity { get; set; }

        public ulong VatRateId { get; set; }

        public GrossSalePricingDto GrossSalePricing { get; set; }

        public NetPurchasePricingDto NetPurchasePricing { get; set; }

        /// <summary>
        /// Quantity is not nullable, so a missing element leaves the Decimal3 default.
        /// </summary>
        [XmlElement(Type = typeof(SerializableDecimal3))]
        public Decimal3 Quantity { get; set; }

        public int? StockChangeFactor { get; set; }

        [XmlArrayItem("Info")]
        public List<InfoDto> Infos { get; set; }

        /// <summary>
        /// Every DocumentGuid in these references must appear among the header's reference
        /// documents, or DocumentDtoSemanticValidator rejects the whole transfer.
        /// </summary>
        [XmlArrayItem("ReferencePosition")]
        public List<ReferencePositionDto> ReferencePositions { get; set; }
    }
}
