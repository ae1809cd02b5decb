using System;

namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// Days of the week a weekly schedule runs on, one bit per day.
	/// </summary>
	[Flags]
	public enum ArsWeekDayEnum
	{
		Undefined = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
		All = 127
	}
}
