/*
 * Requires each info entry's Guid to be non-empty; WithName labels it "Info Guid" in failure
 * messages.
 */
using CentralaService.DocumentsService.Dto;
using FluentValidation;

namespace CentralaService.DocumentsService.RestService
{
    internal class InfoDtoValidator : AbstractValidator<InfoDto>
    {
        public InfoDtoValidator()
        {
            RuleFor(x => x.Guid).NotEmpty().WithName("Info Guid");
        }
    }
}
