/*
 * Header of a document: identity, number, type, contractor, dates, description, users and the
 * documents it refers to. The commit time goes through a string property because it is written as
 * round-trip text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace CentralaService.DocumentsService.Dto
{
    public class DocumentHeaderDto
    {
        /// <summary>
        /// Contractor, Users and ReferenceDocuments start non-null, so validator chains such as
        /// ReferenceDocuments items can be walked on a fresh instance.
        /// </summary>
        public DocumentHeaderDto()
        {
            Contractor = new CompanyDto();
            Users = new UsersDto();
            ReferenceDocuments = new List<ReferenceDocumentDto>();
        }

        public string Guid { get; set; }

        public string Number { get; set; }

        public string ReferenceNumber { get; set; }

        public DocumentTypeDto DocumentType { get; set; }

        public CompanyDto Contractor { get; set; }

        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// The XML element CommitTime is read and written only through this string, in the "o"
        /// round-trip format, which keeps the offset. If the element is absent, the setter never
        /// runs and CommitTime stays at its default. Text that DateTimeOffset.Parse cannot read
        /// throws during deserialization.
        /// </summary>
        [XmlElement("CommitTime")]
        public string CommitTimeForXml
        {
            get
            {
                return CommitTime.ToString("o", CultureInfo.InvariantCulture);
            }
            set
            {
                CommitTime = DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// XmlIgnore keeps the raw DateTimeOffset out of the XML, so the value is written once, via
        /// CommitTimeForXml.
        /// </summary>
        [XmlIgnore]
        public DateTimeOffset CommitTime { get; set; }

        public string Description { get; set; }

        public UsersDto Users { get; set; }

        [XmlArrayItem("Reference")]
        public List<ReferenceDocumentDto> ReferenceDocuments { get; set; }
    }
}
