/*
 * Rejects a status query unless the store short name, document number and date are all set and the
 * date carries no time of day.
 */
using System;
using FluentValidation;

namespace CentralaService.DcDeliveryComplaints.Statuses.RestService.Validators
{
    internal class GetStatusesRequestValidator : AbstractValidator<GetStatusesRequest>
    {
        public GetStatusesRequestValidator()
        {
            RuleFor(x => x.StoreShortName).NotEmpty();
            RuleFor(x => x.DocumentNumber).NotEmpty();
            RuleFor(x => x.DocumentDate).NotEmpty();
            // A date at midnight passes, while one at 14:30 fails with this message.
            RuleFor(x => x.DocumentDate).Must(date => date.TimeOfDay == TimeSpan.Zero).WithMessage("{PropertyName} shouldn't have time of day");
        }
    }
}
