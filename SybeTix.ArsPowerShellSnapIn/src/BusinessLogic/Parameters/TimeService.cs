/*
 * Returns the current local time, not UTC as RelativeDateTimeParameter's default is.
 */
using System;


namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
	public class TimeService : ITimeService
	{
		#region ITimeService Members

		public DateTime GetCurrent()
		{
			return DateTime.Now;
		}

		#endregion
	}
}
