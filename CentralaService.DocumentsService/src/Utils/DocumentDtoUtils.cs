/*
 * Indexes a document's reference headers by their Guid; when several references share a Guid, the
 * first one in list order is kept.
 */
using System.Collections.Generic;
using System.Linq;
using CentralaService.DocumentsService.Dto;

namespace CentralaService.DocumentsService.Utils
{
    static class DocumentDtoUtils
    {
        public static IDictionary<string, DocumentHeaderDto> GetReferenceDocumentsDict(DocumentDto dto)
        {
            return dto.Header.ReferenceDocuments
                .ToLookup(r => r.ReferenceDocumentHeader.Guid, r => r.ReferenceDocumentHeader)
                .ToDictionary(g => g.Key, g => g.First());
        }
    }
}
