using System;
using Autofac;

namespace CoreService.Utils.Contract.Quartz
{
    public class ScheduleParams
    {
        /// <summary>
        /// Quartz group of the job and trigger; null means Quartz's default group.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Appended to the job name ("Type-Suffix") when one task type is scheduled more than once.
        /// </summary>
        public string TaskNameSuffix { get; set; }

        /// <summary>
        /// Shifts every cron fire time by this amount; null means plain cron.
        /// </summary>
        public TimeSpan? Offset { get; set; }

        public MisfireHandlingBehaviour MisfireHandling { get; set; } = MisfireHandlingBehaviour.ReschedulingFireOnceNow;

        /// <summary>
        /// Extra registrations of the lifetime scope each run gets.
        /// </summary>
        public Action<ContainerBuilder> ExtraRegistrations { get; set; } = _ => { };
    }

    public enum MisfireHandlingBehaviour
    {
        /// <summary>A missed firing runs once as soon as possible.</summary>
        ReschedulingFireOnceNow,
        /// <summary>Every missed firing runs.</summary>
        ReschedulingIgnoreMisfires,
        /// <summary>Missed firings are skipped.</summary>
        NoRescheduling
    }
}
