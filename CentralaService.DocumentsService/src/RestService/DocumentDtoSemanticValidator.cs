/*
 * Cross-checks a document after structural validation: each position's reference must name a
 * document listed among the reference documents.
 */
using System.Linq;
using CentralaService.DocumentsService.Dto;
using CentralaService.DocumentsService.Exceptions;
using CentralaService.DocumentsService.Utils;
using CoreService.Utils.Contract.Exceptions;

namespace CentralaService.DocumentsService.RestService
{
    public static class DocumentDtoSemanticValidator
    {
        public static void Validate(DocumentDto dto)
        {
            // The dictionary's keys are the reference document guids that DocumentDtoUtils
            // collects from the document.
            var refDictionary = DocumentDtoUtils.GetReferenceDocumentsDict(dto);
            var documentGuids = refDictionary.Keys;

            // Flattens all positions' reference guids and subtracts the known guids. Except yields
            // distinct values, compared case-sensitively. Example: positions referencing "A", "B",
            // "B" with known {"A"} give ["B"].
            var missingDocuments = dto.Positions
                .SelectMany(p => p.ReferencePositions)
                .Select(rp => rp.DocumentGuid)
                .Except(documentGuids)
                .ToList();

            // All missing guids are reported at once in a comma-separated message, such as "B, C".
            if (missingDocuments.Any())
                throw new HttpRuntimeException(DocumentsServiceErrors.MissingReferenceDocuments, string.Join(", ", missingDocuments));
        }
    }
}
