/*
 * Validates an incoming status update. Header fields must be set, each position passes its own
 * validator, and no two positions may share a line number. A position needs a nonzero line number,
 * an article code and a status, and it needs a decision only when its status is Finished.
 */
using System.Linq;
using CentralaService.DcDeliveryComplaints.Statuses.Dto;
using FluentValidation;

namespace CentralaService.DcDeliveryComplaints.Statuses.RestService.Validators
{
    internal class InsertStatusesRequestDtoValidator : AbstractValidator<InsertStatusesRequestDto>
    {
        public InsertStatusesRequestDtoValidator()
        {
            RuleFor(x => x.Receiver).NotEmpty();
            RuleFor(x => x.ComplaintNumber).NotEmpty();
            RuleFor(x => x.DocumentDate).NotEmpty();
            // NotEmpty on an enum rejects its default value.
            RuleFor(x => x.ComplaintStatus).NotEmpty();
            RuleForEach(x => x.Positions).SetValidator(new InsertStatusesPositionDtoValidator());
            // Each position is counted against the whole list, so with line numbers 1, 2, 2 both
            // positions numbered 2 fail, giving two errors.
            RuleForEach(x => x.Positions)
                .Must((x, posDto) => x.Positions.Count(otherPosDto => otherPosDto.LineNumber == posDto.LineNumber) == 1).WithMessage("Duplicated position with LineNumber {0}", (x, posDto) => posDto.LineNumber);
        }
    }

    internal class InsertStatusesPositionDtoValidator : AbstractValidator<InsertStatusesPositionDto>
    {
        public InsertStatusesPositionDtoValidator()
        {
            RuleFor(x => x.LineNumber).NotEmpty();
            RuleFor(x => x.SupplierArticleCode).NotEmpty();
            RuleFor(x => x.ComplaintStatus).NotEmpty();
            // {0} is filled with the numeric value of Finished, not its name.
            RuleFor(x => x.ComplaintDecision).NotEmpty().When(x => x.ComplaintStatus == ComplaintStatus.Finished).WithMessage("{PropertyName} is required when ComplaintStatus is {0}", (int)ComplaintStatus.Finished);
        }
    }
}
