/*
 * Builds a time interval that ends at a given moment and reaches back by a span; both constructors
 * compute the bounds once through ResolveInterval, and Begin and End return them unchanged.
 */
using System;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
    /// <summary>
    /// Parameter for cmdlets for setting a time interval relative to current time.
    /// </summary>
    public class RelativeDateTimeParameter : ITimeIntervalParameter
    {
        public RelativeDateTimeParameter(TimeSpan timeSpan)
        {
            // The current time is converted to UTC here, while the other constructor uses the
            // supplied moment as is.
            ResolveInterval(timeSpan, DateTime.Now.ToUniversalTime(), out begin, out end);
        }

        public RelativeDateTimeParameter(TimeSpan timeSpan, DateTime now)
        {
            ResolveInterval(timeSpan, now, out begin, out end);
        }

        public DateTime Begin
        {
            get
            {
                return begin;
            }
        }

        public DateTime End
        {
            get
            {
                return end;
            }
        }

        private static void ResolveInterval(TimeSpan interval, DateTime now,
            out DateTime begin, out DateTime end)
        {
            end = now;
            // Duration() drops the sign, so a span of -2 hours with now at 12:00 still gives Begin
            // 10:00.
            begin = now.AddTicks(-interval.Duration().Ticks);
        }

        private readonly DateTime begin, end;
    }
}
