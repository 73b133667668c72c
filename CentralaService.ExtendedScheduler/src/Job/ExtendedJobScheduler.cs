/*
 * Schedules Quartz jobs that are resolved through Autofac on cron triggers, and removes them again
 * by trigger key. ScheduleWithCronExpression checks the expression and the registration first. It
 * then builds a job and a trigger that both carry the job type's full name and schedules them
 * through the scope's IScheduler. It returns the trigger key, which a caller can later pass to
 * Unschedule. ScheduleCronJob instead reads its expression from configuration through
 * JobScheduler.
 */
using System;

using Autofac;

using Midetia.Server.Scheduler;

using Quartz;

namespace CentralaService.ExtendedScheduler.Job
{
    public static class ExtendedJobScheduler
    {
        private class IgnoreMisfireScheduler : CronScheduleBuilder
        {
            public IgnoreMisfireScheduler(string cronExpression) :
                base(new CronExpression(cronExpression))
            {
                // Misfires are ignored: a missed firing is not skipped but run as soon as the
                // scheduler can, so several missed runs are replayed in quick succession.
                this.WithMisfireHandlingInstructionIgnoreMisfires();
            }
        }

        public static TriggerKey ScheduleWithCronExpression<TJob>(string cronExpr, ILifetimeScope scope)
            where TJob : IJob
        {
            if (!CronExpression.IsValidExpression(cronExpr))
                throw new InvalidOperationException($"Expression [{cronExpr}] is not valid cron expression");

            // Checked before anything is scheduled, so an unregistered job type fails here rather
            // than leaving an entry in the scheduler.
            if (!scope.IsRegistered<TJob>())
                throw new InvalidOperationException($"Job [{typeof(TJob).Name}] is not registered in Autofac");

            var job = JobBuilder.Create<TJob>()
                .WithIdentity(typeof(TJob).FullName)
                .Build();

            // Job and trigger share the type's full name, so a second call for the same TJob
            // collides with the existing keys and Quartz rejects the duplicate.
            var trigger = TriggerBuilder.Create()
                .WithIdentity(typeof(TJob).FullName)
                .StartNow()
                .WithSchedule(new IgnoreMisfireScheduler(cronExpr))
                .Build();

            var scheduler = scope.Resolve<IScheduler>();
            scheduler.ScheduleJob(job, trigger);

            // The existence check runs after ScheduleJob and confirms that the job is now stored
            // under its key.
            if (!scheduler.CheckExists(job.Key))
                throw new InvalidOperationException($"Job {typeof(TJob).Name} cannot be registered");

            return trigger.Key;
        }

        public static void ScheduleCronJob<TJob>(string cronExprConfigurationKey, ILifetimeScope scope)
            where TJob: IJob
        {
            JobScheduler.ScheduleCronJob<TJob>(cronExprConfigurationKey, scope);
        }

        public static void Unschedule(TriggerKey key, ILifetimeScope scope)
        {
            var scheduler = scope.Resolve<IScheduler>();
            scheduler.UnscheduleJob(key);
        }
    }    
}
