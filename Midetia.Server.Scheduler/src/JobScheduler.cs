using Autofac;
using Midetia.Server.Configuration;
using Quartz;

namespace Midetia.Server.Scheduler
{
    public static class JobScheduler
    {
        /// <summary>
        /// Schedules TJob (identity: its full name) with the cron expression read from the
        /// configuration under the given key.
        /// </summary>
        public static void ScheduleCronJob<TJob>(string cronExprConfigurationKey, ILifetimeScope scope) where TJob : IJob
        {
            var cron = scope.Resolve<IConfiguration>().GetValue<string>(cronExprConfigurationKey);
            CronExpression.ValidateExpression(cron);
            var name = typeof(TJob).FullName;
            scope.Resolve<IScheduler>().ScheduleJob(
                JobBuilder.Create<TJob>().WithIdentity(name).Build(),
                TriggerBuilder.Create().WithIdentity(name).WithCronSchedule(cron).Build());
        }
    }
}
