/*
 * Checks each product period of a PUT body on its own: the article code must be non-empty, and the
 * begin day must not fall after the end day.
 */
using CentralaService.DcDeliveryComplaints.SeasonalReturns.Dto;
using FluentValidation;

namespace CentralaService.DcDeliveryComplaints.SeasonalReturns.RestService.Validators
{
    internal class InsertSeasonalReturnPeriodsRequestValidator : AbstractValidator<SeasonalReturnPeriodsDto>
    {
        public InsertSeasonalReturnPeriodsRequestValidator()
        {
            RuleForEach(x => x.Products).SetValidator(new ProductPeriodDtoValidator());
        }
    }

    internal class ProductPeriodDtoValidator : AbstractValidator<ProductPeriodDto>
    {
        public ProductPeriodDtoValidator()
        {
            RuleFor(x => x.SupplierArticleCode).NotEmpty();

            RuleFor(x => x.BeginDate)
                .Must((x, date) => date.Date <= x.EndDate.Date)
                .WithMessage("The end date can't precede the begin date for a given product.");
        }
    }
}
