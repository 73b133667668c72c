/*
 * Transfer metadata: transfer Guid, sender, export time and Market2Version. The export time is
 * written as text through a string property.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace CentralaService.DocumentsService.Dto
{
    public class TransferHeaderDto
    {
        public TransferHeaderDto()
        {
            Source = new TransferSourceDto();
        }

        public string TransferGuid { get; set; }

        public TransferSourceDto Source { get; set; }

        /// <summary>
        /// The XML element ExportTime maps to this string in "o" round-trip format, keeping the
        /// offset. A missing element leaves ExportTime at its default, and unparsable text throws
        /// during deserialization.
        /// </summary>
        [XmlElement("ExportTime")]
        public string ExportTimeForXml
        {
            get
            {
                return ExportTime.ToString("o", CultureInfo.InvariantCulture);
            }
            set
            {
                ExportTime = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// XmlIgnore keeps this out of the XML, so the time is written only through
        /// ExportTimeForXml.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset ExportTime { get; set; }

        public string Market2Version { get; set; }
    }
}
