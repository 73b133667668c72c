/*
 * Rules for one position, applied to every item in Positions; info entries and references get
 * their own child validators.
 */
using CentralaService.DocumentsService.Dto;
using FluentValidation;

namespace CentralaService.DocumentsService.RestService
{
    internal class PositionDtoValidator : AbstractValidator<PositionDto>
    {
        public PositionDtoValidator()
        {
            // NotEmpty on an int rejects only 0, so negative numbers pass.
            RuleFor(x => x.No).NotEmpty().WithName("Position No");
            RuleFor(x => x.Product.ArticleIndex).NotEmpty();
            RuleForEach(x => x.Infos).SetValidator(new InfoDtoValidator());
            RuleForEach(x => x.ReferencePositions).SetValidator(new ReferencePositionDtoValidator());
        }
    }
}
