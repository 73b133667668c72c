/*
 * DocumentsRestService calls this with a transfer after validation passes.
 */
using CentralaService.DocumentsService.Dto;

namespace CentralaService.DocumentsService.Services
{
    interface IDocumentsService
    {
        void ProcessDocument(DocumentTransferDto transferDto);
    }
}
