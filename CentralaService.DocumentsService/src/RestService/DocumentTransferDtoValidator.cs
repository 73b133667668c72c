/*
 * Structural rules for a posted transfer, checked before semantic validation; nested collections
 * are checked item by item with child validators.
 */
using CentralaService.DocumentsService.Dto;
using FluentValidation;

namespace CentralaService.DocumentsService.RestService
{
    internal class DocumentTransferDtoValidator : AbstractValidator<DocumentTransferDto>
    {
        public DocumentTransferDtoValidator()
        {
            // These chains assume Header, Source and Document.Header are non-null, which the DTO
            // constructors provide for new instances.
            RuleFor(x => x.Header.TransferGuid).NotEmpty();
            RuleFor(x => x.Header.Source.Guid).NotEmpty();

            RuleFor(x => x.Document.Header.Guid).NotEmpty();
            RuleFor(x => x.Document.Header.Number).NotEmpty();
            // NotEmpty on a reference type fails on null, so a missing DocumentType element is
            // rejected here.
            RuleFor(x => x.Document.Header.DocumentType).NotEmpty();
            // The When guard skips this rule when DocumentType is null; otherwise Type 0 is
            // rejected.
            RuleFor(x => x.Document.Header.DocumentType.Type).NotEmpty().When(x => x.Document.Header.DocumentType != null);
            // NotEmpty on a DateTime fails for default(DateTime), so a missing DocumentDate is
            // rejected.
            RuleFor(x => x.Document.Header.DocumentDate).NotEmpty();
            // Each list item is checked by its own validator, and its failures are reported
            // together with the rest.
            RuleForEach(x => x.Document.Header.ReferenceDocuments).SetValidator(new ReferenceDocumentDtoValidator());
            RuleForEach(x => x.Document.Payments).SetValidator(new PaymentDtoValidator());
            RuleForEach(x => x.Document.Infos).SetValidator(new InfoDtoValidator());
            RuleForEach(x => x.Document.Positions).SetValidator(new PositionDtoValidator());
        }
    }
}
