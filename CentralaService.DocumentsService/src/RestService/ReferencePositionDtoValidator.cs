/*
 * Rules for one position reference: the target document Guid must be non-empty and PositionNo must
 * be nonzero.
 */
using CentralaService.DocumentsService.Dto;
using FluentValidation;

namespace CentralaService.DocumentsService.RestService
{
    internal class ReferencePositionDtoValidator : AbstractValidator<ReferencePositionDto>
    {
        public ReferencePositionDtoValidator()
        {
            RuleFor(x => x.DocumentGuid).NotEmpty().WithName("ReferencePosition DocumentGuid");
            // NotEmpty on an int fails only for 0, so a missing PositionNo element is rejected.
            RuleFor(x => x.PositionNo).NotEmpty().WithName("ReferencePosition PositionNo");
        }
    }
}
