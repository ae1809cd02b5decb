/*
 * Turns a time span, tick count, minute count or day count into a negative tick value exposed
 * through AsLong; the sign of the input is ignored.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{

    public class TimeSpanParameter : ILongValue
    {
        readonly long _value;

        public TimeSpanParameter(System.TimeSpan timeSpan)
        {
            // Negating the absolute value keeps the stored value zero or below; a tick count of
            // long.MinValue makes Math.Abs throw OverflowException.
            _value = -(System.Math.Abs(timeSpan.Ticks));
        }

        public TimeSpanParameter(long ticks)
        {
            _value = -(System.Math.Abs(ticks));
        }

        public long AsLong
        {
            get { return _value; }
        }
    }

    public class TimeSpanAndMinutesParameter : TimeSpanParameter
    {
        public TimeSpanAndMinutesParameter(System.TimeSpan timeSpan)
            : base(timeSpan){ }

        /// <summary>
        /// One minute is 600,000,000 ticks, so 2 or -2 minutes, or the string "2", is stored as
        /// -1,200,000,000.
        /// </summary>
        public TimeSpanAndMinutesParameter(long minutes)
            : base(minutes * 10 * 1000 * 1000 * 60){ }

        public TimeSpanAndMinutesParameter(string minutes)
            : base(long.Parse(minutes) * 10 * 1000 * 1000 * 60){ }
    }

    public class TimeSpanAndDaysParameter : TimeSpanParameter
    {
        public TimeSpanAndDaysParameter(System.TimeSpan timeSpan)
            : base(timeSpan){ }

        public TimeSpanAndDaysParameter(long days)
            : base(days * 10L * 1000L * 1000L * 60L * 60L * 24L){ }

        public TimeSpanAndDaysParameter(string days)
            : base(long.Parse(days) * 10L * 1000L * 1000L * 60L * 60L * 24L){ }
    }
}
