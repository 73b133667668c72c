using global::Quartz;

namespace CoreService.Utils.Contract.Quartz
{
    /// <summary>
    /// Handle of a scheduled task's trigger.
    /// </summary>
    public class TaskHandle
    {
        private readonly IScheduler _scheduler;
        private readonly TriggerKey _triggerKey;

        public TaskHandle(IScheduler scheduler, TriggerKey triggerKey)
        {
            _scheduler = scheduler;
            _triggerKey = triggerKey;
        }

        /// <summary>
        /// Removes the trigger, and with it the (non-durable) job.
        /// </summary>
        public void Unschedule()
        {
            _scheduler.UnscheduleJob(_triggerKey);
        }
    }
}
