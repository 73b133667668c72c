/*
 * Spreads the start time of a delayed job by the home headquarters' company number, so different
 * numbers give different offsets. The number is read once, at construction. Each call adds the
 * number modulo the configured maximum in minutes, plus 0 to 59 random seconds.
 */
using System;

using CentralaService.Companies.Contract.Dao;

namespace CentralaService.ExtendedScheduler.Job
{
    public interface IJobDelayParameters
    {
        bool Enabled { get; }
        int MaxDelayInMinutes { get; }
    }

    public class JobDelayBasedOnCompanyNumber<TParametersProvider> : IJobDelayProvider
        where TParametersProvider: IJobDelayParameters
    {
        private readonly int InitValue;
        private readonly TParametersProvider Parameters;

        public JobDelayBasedOnCompanyNumber(TParametersProvider parameters, ICompaniesDao companyDao)
        {
            Parameters = parameters;
            // A missing company number counts as 0, which gives a zero-minute delay plus only the
            // random seconds.
            InitValue = companyDao.GetHomeHq().CompanyNumber ?? 0;
        }

        public DateTimeOffset GetDelayedExecutionTime()
        {
            var result = DateTimeOffset.UtcNow;

            if (!Parameters.Enabled) return result;

            // For company number 137 and a maximum of 60, the delay is 137 % 60 = 17 minutes. A
            // maximum of 0 makes the modulo throw DivideByZeroException.
            var delayInMinutes = InitValue % Parameters.MaxDelayInMinutes;
            result = result
                .AddMinutes(delayInMinutes)
                .AddSeconds(new Random().Next(60));

            return result;
        }
    }
}
