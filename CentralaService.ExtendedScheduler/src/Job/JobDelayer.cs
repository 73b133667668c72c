/*
 * Turns each recurring firing into at most one delayed run of another job. When the delayer fires,
 * it asks the delay provider for a start time and schedules TDelayedJob once at that time, under
 * the type's short name. While the job it scheduled earlier still exists in the scheduler, a
 * firing does nothing, so runs do not pile up.
 */
using System;

using Quartz;

namespace CentralaService.ExtendedScheduler.Job
{
    public interface IJobDelayProvider
    {
        DateTimeOffset GetDelayedExecutionTime();
    }

    /// <summary>
    /// Quartz will not run two instances of this job detail at once, so firings of one delayer do
    /// not overlap while reading and replacing the static trigger.
    /// </summary>
    [DisallowConcurrentExecution]
    public class JobDelayer<TDelayedJob, TDelayProvider> : IJob
        where TDelayedJob : IJob
        where TDelayProvider : IJobDelayProvider
    {
        private readonly IScheduler Scheduler;
        private readonly TDelayProvider DelayProvider;

        /// <summary>
        /// Static, so it outlives the job instance of each firing; one per closed type.
        /// </summary>
        private static ITrigger Trigger;

        public JobDelayer(IScheduler scheduler, TDelayProvider delayProvider)
        {
            Scheduler = scheduler;
            DelayProvider = delayProvider;
        }

        public void Execute(IJobExecutionContext context)
        {
            // The one-shot trigger has no firings left once it has run, so Quartz drops the
            // non-durable job and this check lets the next run be scheduled.
            if (Trigger != null && Scheduler.CheckExists(Trigger.JobKey))
                return;

            var job = JobBuilder.Create<TDelayedJob>()
                .WithIdentity(typeof(TDelayedJob).Name)
                .Build();

            var delayed = DelayProvider.GetDelayedExecutionTime();
            Trigger = TriggerBuilder.Create()
                .WithIdentity(typeof (TDelayedJob).Name)
                .StartAt(delayed)
                .Build();

            Scheduler.ScheduleJob(job, Trigger);
        }
    }
}
