/*
 * Schedules an Autofac-registered job type on Quartz with a cron trigger. ScheduleWithCron first
 * validates the type and the cron text. It then names the job after the type, builds a job detail
 * whose Quartz class is always LifetimeScopeJob, and builds the trigger through
 * CronWithOffsetScheduleBuilder. The job and its trigger share one name and group. After
 * scheduling, the job's existence is confirmed, and a TaskHandle keyed by the trigger is returned.
 */
using System;
using Autofac;
using CoreService.Utils.Contract.Quartz;
using global::Quartz;

namespace CoreService.Utils.Quartz
{
    internal class CoreScheduler : ICoreScheduler
    {
        private readonly IComponentContext _componentContext;
        private readonly IScheduler _scheduler;

        public CoreScheduler(IComponentContext componentContext, IScheduler scheduler)
        {
            _componentContext = componentContext;
            _scheduler = scheduler;
        }

        public TaskHandle ScheduleWithCron(Type jobType, string cron, ScheduleParams param)
        {
            // Both checks run before anything is built, so an unregistered type or a bad
            // expression throws InvalidOperationException and nothing reaches the scheduler.
            CheckJobTypeIsRegistered(jobType);
            CheckCronExpressionIsValid(cron);

            var jobName = GetJobName(jobType, param);

            var job = GetJobDetail(jobName, jobType, param);
            var trigger = GetTrigger(cron, param, jobName);

            _scheduler.ScheduleJob(job, trigger);

            // Confirms that the scheduler holds the job after ScheduleJob. If it does not, the
            // caller gets an exception instead of a handle.
            if (!_scheduler.CheckExists(job.Key))
            {
                throw new InvalidOperationException($"Job {jobType.FullName} cannot be registered");
            }

            return new TaskHandle(_scheduler, trigger.Key);
        }

        private void CheckJobTypeIsRegistered(Type jobType)
        {
            if (!_componentContext.IsRegistered(jobType))
            {
                throw new InvalidOperationException($"Job [{jobType.FullName}] is not registered in Autofac");
            }
        }

        private static void CheckCronExpressionIsValid(string cron)
        {
            if (!CronExpression.IsValidExpression(cron))
            {
                throw new InvalidOperationException($"Expression [{cron}] is not valid cron expression");
            }
        }

        private static IJobDetail GetJobDetail(string jobName, Type jobType, ScheduleParams param)
        {
            // The real job type is not the Quartz job class. It travels in the JobDataMap,
            // together with the extra registrations callback, and LifetimeScopeJob resolves it
            // when the trigger fires.
            var jobDetail = JobBuilder.Create<LifetimeScopeJob>()
                .WithIdentity(JobKey.Create(jobName, param.GroupName))
                .Build();

            jobDetail.JobDataMap[JobParameters.CoreTaskType] = jobType;
            jobDetail.JobDataMap[JobParameters.ExtraRegistrations] = param.ExtraRegistrations;
            return jobDetail;
        }

        private static ITrigger GetTrigger(string cron, ScheduleParams param, string jobName)
        {
            var schedule = CronWithOffsetScheduleBuilder.CronSchedule(cron)
                .WithOffset(param.Offset)
                .WithMisfireHandling(param.MisfireHandling);

            // The trigger key reuses the job name and group, so within a group each job name has
            // one trigger.
            var trigger = TriggerBuilder.Create()
                .WithIdentity(new TriggerKey(jobName, param.GroupName))
                .StartNow()
                .WithSchedule(schedule)
                .Build();

            return trigger;
        }

        private static string GetJobName(Type jobType, ScheduleParams param)
        {
            var jobName = jobType.FullName;

            // For type Jobs.Sync with suffix eu the name is Jobs.Sync-eu. A null or empty suffix
            // leaves the bare full name, so scheduling one type twice in one group needs different
            // suffixes to get distinct keys.
            if (!string.IsNullOrEmpty(param.TaskNameSuffix))
            {
                return $"{jobName}-{param.TaskNameSuffix}";
            }

            return jobName;
        }
    }
}
