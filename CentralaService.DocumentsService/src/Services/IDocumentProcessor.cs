/*
 * A transfer handler: CanProcess tests a transfer, Process handles it, and IsEnabled reports
 * whether the handler is active.
 */
using CentralaService.DocumentsService.Dto;

namespace CentralaService.DocumentsService.Services
{
    interface IDocumentProcessor
    {
        bool IsEnabled { get; }

        void Process(DocumentTransferDto transferDto);

        bool CanProcess(DocumentTransferDto transferDto);
    }
}
