/*
 * Collects trigger keys and unschedules all of them together. The singleton registration gives one
 * shared list per T. A scheduler failure on one key is logged, and the remaining keys are still
 * processed.
 */
using System.Collections.Generic;

using Autofac;

using log4net;

using Quartz;

namespace CentralaService.ExtendedScheduler.Job
{
    public class TriggersContainer<T> : List<TriggerKey>
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TriggersContainer<>));

        public void UnscheduleAll(ILifetimeScope scope)
        {
            foreach (var key in this)
            {
                try
                {
                    ExtendedJobScheduler.Unschedule(key, scope);
                }
                catch (SchedulerException e)
                {
                    Logger.Error("Error during unscheduling job", e);
                }
            }
        }
    }
}
