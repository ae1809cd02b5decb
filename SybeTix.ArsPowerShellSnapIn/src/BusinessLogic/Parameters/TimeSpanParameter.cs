/*
 * Holds a duration as a tick count that is always zero or negative, exposed through
 * ILongValue.AsLong. The subclasses let the duration be given either as a TimeSpan or as a whole
 * number of minutes or days.
 */
using System;

using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    public class TimeSpanParameter : ILongValue
    {
        private readonly long _value;

        public TimeSpanParameter(TimeSpan timeSpan)
        {
            // The sign is forced negative, so +10 minutes and -10 minutes both store
            // -6,000,000,000 ticks; Math.Abs throws OverflowException for long.MinValue.
            _value = -Math.Abs(timeSpan.Ticks);
        }

        public TimeSpanParameter(long ticks)
        {
            _value = -Math.Abs(ticks);
        }

        public long AsLong
        {
            get { return _value; }
        }
    }

    public class TimeSpanAndMinutesParameter : TimeSpanParameter
    {
        public TimeSpanAndMinutesParameter(TimeSpan timeSpan) : base(timeSpan)
        {
        }

        /// <summary>
        /// Minutes are turned into ticks before the base call: 5 becomes 5 × 600,000,000 =
        /// 3,000,000,000 ticks, stored as -3,000,000,000.
        /// </summary>
        public TimeSpanAndMinutesParameter(long minutes) : base(minutes * TimeSpan.TicksPerMinute)
        {
        }
    }

    public class TimeSpanAndDaysParameter : TimeSpanParameter
    {
        public TimeSpanAndDaysParameter(TimeSpan timeSpan) : base(timeSpan)
        {
        }

        public TimeSpanAndDaysParameter(long days) : base(days * TimeSpan.TicksPerDay)
        {
        }
    }
}
