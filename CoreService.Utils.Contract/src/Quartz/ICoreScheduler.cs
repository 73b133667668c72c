/*
 * Schedules ICoreTask types by cron expression; the generic extension turns a type argument into
 * the Type the scheduler takes and supplies parameters when none are given.
 */
using System;

namespace CoreService.Utils.Contract.Quartz
{
    public interface ICoreScheduler
    {
        /// <summary>
        /// Schedules the registered ICoreTask type jobType by a cron expression.
        /// </summary>
        TaskHandle ScheduleWithCron(Type jobType, string cron, ScheduleParams param);
    }

    public static class CoreSchedulerExtensions
    {
        public static TaskHandle ScheduleWithCron<TTask>(this ICoreScheduler scheduler, string cron, ScheduleParams param = null)
            where TTask : ICoreTask
        {
            // A null param becomes a new ScheduleParams, so the scheduler gets its defaults
            // (ReschedulingFireOnceNow, no extra registrations) instead of null.
            return scheduler.ScheduleWithCron(typeof(TTask), cron, param ?? new ScheduleParams());
        }
    }
}
