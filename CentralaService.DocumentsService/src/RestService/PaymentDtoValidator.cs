/*
 * Requires each payment's Guid to be non-empty; WithName labels it "Payment Guid" in failure
 * messages.
 */
using CentralaService.DocumentsService.Dto;
using FluentValidation;

namespace CentralaService.DocumentsService.RestService
{
    internal class PaymentDtoValidator : AbstractValidator<PaymentDto>
    {
        public PaymentDtoValidator()
        {
            RuleFor(x => x.Guid).NotEmpty().WithName("Payment Guid");
        }
    }
}
