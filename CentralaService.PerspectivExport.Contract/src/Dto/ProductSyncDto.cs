/*
 * Plain bodies for a product-master REST service. ProductSyncDto carries a product with its
 * measure units and PLU codes, and PostProductGroupDto carries a product group. Rootobject reads
 * the service's error reply. None has logic, so the wire names and casing come from the serializer
 * that sends or reads them.
 */
using System.Collections.Generic;

namespace CentralaService.PerspectivExport.Contract.Dto
{
    /// <summary>
    /// A product as PUT to v1/products/{index}.
    /// </summary>
    public class ProductSyncDto
    {
        public string Index { get; set; }

        public bool IsActive { get; set; }

        public string Name { get; set; }

        public string Pkwiu { get; set; }

        public string VatRate { get; set; }

        public string LabelMeasureUnitShortName { get; set; }

        public string SaleMeasureUnitShortName { get; set; }

        public string ShortName { get; set; }

        /// <summary>
        /// Free-form name-to-value pairs; the keys are not fixed by this type.
        /// </summary>
        public IDictionary<string, string> Features { get; set; }

        public List<MeasureUnit> MeasureUnits { get; set; }

        public List<PluCode> PluCodes { get; set; }
    }

    public class MeasureUnit
    {
        public string ShortName { get; set; }

        /// <summary>
        /// A decimal factor for this unit; the shown code does not say which way it converts.
        /// </summary>
        public decimal ConversionRate { get; set; }
    }

    public class PluCode
    {
        public string Code { get; set; }

        /// <summary>
        /// Refers to a unit by short name only; nothing here checks that the name appears in
        /// MeasureUnits.
        /// </summary>
        public string MeasureUnitShortName { get; set; }
    }

    /// <summary>
    /// A product group as POSTed to v1/product-hierarchy/{domain}/{group}.
    /// </summary>
    public class PostProductGroupDto
    {
        public string GroupIndex { get; set; }

        public string GroupName { get; set; }

        public string Guid { get; set; }
    }

    /// <summary>
    /// The error body of the product-master service: {"ResponseStatus":{"ErrorCode":..,"Message":..}}.
    /// </summary>
    public class Rootobject
    {
        public ErrorStatus ResponseStatus { get; set; }

        /// <summary>
        /// Nested so the error body maps as an object inside ResponseStatus, holding an error code
        /// and a message.
        /// </summary>
        public class ErrorStatus
        {
            public string ErrorCode { get; set; }

            public string Message { get; set; }
        }
    }
}
