/*
 * Turns a time span into a closed interval ending at now. The sign of the span is ignored. For
 * example, both 2h and -2h with now = 12:00 give Begin 10:00 and End 12:00.
 */
using System;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
	public class RelativeDateTimeParameter : ITimeIntervalParameter
	{
		private readonly DateTime begin;
		private readonly DateTime end;

		public RelativeDateTimeParameter(TimeSpan timeSpan)
		{
			// Without an explicit now, the end of the interval is the current time in UTC.
			ResolveInterval(timeSpan, DateTime.Now.ToUniversalTime(), out begin, out end);
		}

		public RelativeDateTimeParameter(TimeSpan timeSpan, DateTime now)
		{
			ResolveInterval(timeSpan, now, out begin, out end);
		}

		#region ITimeIntervalParameter Members

		public DateTime Begin
		{
			get { return begin; }
		}

		public DateTime End
		{
			get { return end; }
		}

		#endregion


		#region Implementation

		private static void ResolveInterval(TimeSpan interval, DateTime now, out DateTime begin, out DateTime end)
		{
			end = now;
			// Duration() makes the span positive, so Begin never falls after End.
			begin = now.AddTicks(-interval.Duration().Ticks);
		}

		#endregion
	}
}
