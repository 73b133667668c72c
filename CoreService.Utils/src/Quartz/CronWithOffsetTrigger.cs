/*
 * Builds Quartz cron triggers, optionally shifted by a fixed time offset. The builder parses the
 * cron text, stores an offset, and maps MisfireHandlingBehaviour to a Quartz misfire instruction.
 * Build returns a standard CronTriggerImpl when no offset is set, and a CronWithOffsetTrigger
 * otherwise. The offset trigger finds the cron time that follows the requested moment minus the
 * offset, then adds the offset back, so every fire time moves later by Offset.
 */
using System;
using CoreService.Utils.Contract.Quartz;
using global::Quartz;
using global::Quartz.Impl.Triggers;
using global::Quartz.Spi;

namespace CoreService.Utils.Quartz
{
    internal class CronWithOffsetScheduleBuilder : IScheduleBuilder
    {
        private readonly CronExpression _cronEx;
        private TimeSpan? _offset;
        private int _misfireInstruction;

        private CronWithOffsetScheduleBuilder(CronExpression cronEx)
        {
            _cronEx = cronEx;
        }

        public IMutableTrigger Build()
        {
            // A null offset falls back to the plain Quartz cron trigger, with no offset arithmetic
            // involved.
            if (_offset != null)
            {
                return new CronWithOffsetTrigger {CronExpression = _cronEx, Offset = _offset.Value, MisfireInstruction = _misfireInstruction};
            }

            return new CronTriggerImpl {CronExpression = _cronEx, MisfireInstruction = _misfireInstruction};
        }

        public static CronWithOffsetScheduleBuilder CronSchedule(string cron)
        {
            // The expression is parsed here, and the CronExpression constructor throws for invalid
            // text.
            var cronExpression = new CronExpression(cron);
            return new CronWithOffsetScheduleBuilder(cronExpression);
        }

        public CronWithOffsetScheduleBuilder WithOffset(TimeSpan? offset)
        {
            _offset = offset;
            return this;
        }

        public CronWithOffsetScheduleBuilder WithMisfireHandling(MisfireHandlingBehaviour misfireHandling)
        {
            // Each known enum value maps to one Quartz instruction. Any other value, including an
            // undefined cast, throws and leaves the earlier instruction unchanged.
            switch (misfireHandling)
            {
                case MisfireHandlingBehaviour.ReschedulingFireOnceNow:
                    _misfireInstruction = MisfireInstruction.CronTrigger.FireOnceNow;
                    break;
                case MisfireHandlingBehaviour.ReschedulingIgnoreMisfires:
                    _misfireInstruction = MisfireInstruction.IgnoreMisfirePolicy;
                    break;
                case MisfireHandlingBehaviour.NoRescheduling:
                    _misfireInstruction = MisfireInstruction.CronTrigger.DoNothing;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(misfireHandling), misfireHandling, null);
            }

            return this;
        }
    }

    internal class CronWithOffsetTrigger : CronTriggerImpl
    {
        /// <summary>
        /// Settable from outside but readable only inside; GetTimeAfterWithOffset uses it.
        /// </summary>
        public TimeSpan Offset { private get; set; }
        public override DateTimeOffset? GetFireTimeAfter(DateTimeOffset? afterTimeUtc)
        {
            // A null argument means the next fire time after the current UTC time.
            if (afterTimeUtc == null)
            {
                afterTimeUtc = SystemTime.UtcNow();
            }

            // Searches never begin before the start time. Moving one second back lets a fire time
            // exactly at StartTimeUtc qualify.
            if (StartTimeUtc > afterTimeUtc.Value)
            {
                afterTimeUtc = StartTimeUtc.AddSeconds(-1);
            }

            // At or past the end time there is no next fire time, and null ends the schedule.
            if (EndTimeUtc != null && afterTimeUtc.Value.CompareTo(EndTimeUtc.Value) >= 0)
            {
                return null;
            }

            var pot = GetTimeAfterWithOffset(afterTimeUtc.Value);

            if (EndTimeUtc != null && pot != null && pot.Value > EndTimeUtc.Value)
            {
                return null;
            }

            return pot;
        }

        private DateTimeOffset? GetTimeAfterWithOffset(DateTimeOffset afterTime)
        {
            // Example: an hourly cron at :00 with Offset 15m and afterTime 10:20. The search runs
            // from 10:05, the cron gives 11:00, and the result is 11:15. Only whole seconds of the
            // offset shift the search point, but the full offset, milliseconds included, is added
            // back. A null from GetTimeAfter stays null.
            var result = GetTimeAfter(afterTime - RoundOffMillisecond(Offset)) + Offset;
            // The result must be at least one second after afterTime. Otherwise this throws, with
            // the inputs in the message.
            if (result != null && result < afterTime + TimeSpan.FromSeconds(1))
            {
                throw new Exception($"{nameof(GetTimeAfterWithOffset)} failed to calculate correct future time. After Time: {afterTime:O} Result: {result:O} Cron: {CronExpressionString} Offset: {Offset:G}");
            }

            return result;
        }

        private static TimeSpan RoundOffMillisecond(TimeSpan time)
        {
            // Removes only the millisecond component, truncating toward zero. For example,
            // 1m2.345s becomes 1m2s, and -1.5s becomes -1s.
            return time.Subtract(TimeSpan.FromMilliseconds(time.Milliseconds));
        }
    }
}
