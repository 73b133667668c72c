/*
 * Requires each referenced document's header Guid to be non-empty; applied per item by
 * DocumentTransferDtoValidator.
 */
using CentralaService.DocumentsService.Dto;
using FluentValidation;

namespace CentralaService.DocumentsService.RestService
{
    internal class ReferenceDocumentDtoValidator : AbstractValidator<ReferenceDocumentDto>
    {
        public ReferenceDocumentDtoValidator()
        {
            RuleFor(x => x.ReferenceDocumentHeader.Guid).NotEmpty();
        }
    }
}
