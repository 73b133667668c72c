using System;
using System.Linq;
using FluentValidation;

namespace CoreService.Utils.Contract.Extensions
{
    public static class ValidatorExtensions
    {
        /// <summary>
        /// Validates instance and, when invalid, throws the exception built from the error
        /// messages joined on one line with "; ".
        /// </summary>
        public static void ValidateAndThrowGivenException<T>(this IValidator<T> validator, T instance, Func<string, Exception> exceptionFactory)
        {
            var result = validator.Validate(instance);
            if (!result.IsValid)
            {
                throw exceptionFactory(string.Join("; ", result.Errors.Select(e => e.ErrorMessage)));
            }
        }
    }
}
