using System;
using System.Xml.Serialization;

namespace SybeTixServer.Common.Services.Configuration
{
	/// <summary>
	/// When a scheduled workflow runs: one of the hourly, daily, weekly or monthly recurrences,
	/// and the month and day arithmetic of monthly schedules: which months a schedule selects
	/// (ArsMonthEnum flags) and which day of a month its days rule gives.
	/// </summary>
	public class ArsSchedule
	{
		[XmlElement("Hourly")]
		public ArsHourlySchedule Hourly { get; set; }

		[XmlElement("Daily")]
		public ArsDailySchedule Daily { get; set; }

		[XmlElement("Weekly")]
		public ArsWeeklySchedule Weekly { get; set; }

		[XmlElement("Monthly")]
		public ArsMonthlySchedule Monthly { get; set; }

		// Get the datetime of this month.
		public static int GetDayInThisMonthByScheduleDay(DateTime date, ArsMonthlyScheduleDays scheduleDay)
		{
			int day = 0;

			// Specific day of this schedule
			if (scheduleDay.WeekDayInMonth >= ArsMonthWeekNumberEnum.First && scheduleDay.WeekDayInMonth <= ArsMonthWeekNumberEnum.Fourth)
			{
				// First day of this month
				var firstOfMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0, DateTimeKind.Utc);

				// Days from the 1st to the first matching weekday, 0 to 6. A month starting on
				// Wednesday with Monday wanted gives 1 - 3 = -2, then 5. So the first Monday is
				// the 6th and the fourth is the 27th.
				int weekDayOffset = (int)scheduleDay.WeekDay - (int)firstOfMonth.DayOfWeek;

				if (weekDayOffset < 0)
					weekDayOffset = 7 + weekDayOffset;

				// First target day of this month
				var targetDate = firstOfMonth.AddDays(weekDayOffset);

				// n-th target day of this month
				targetDate = targetDate.AddDays(7 * ((int)scheduleDay.WeekDayInMonth - 1));

				// The week offset is the enum value minus one, so First must map to 1. A fourth
				// occurrence falls on the 28th at most, so it never spills into the next month.
				day = targetDate.Day;
			}
			else if (scheduleDay.WeekDayInMonth == ArsMonthWeekNumberEnum.Last)
			{
				// First day of this month
				var firstOfMonth = new DateTime(date.Year, date.Month, 1, 0, 0, 0, DateTimeKind.Utc);
	
				// First day of next month
				var lastOfMonth = firstOfMonth.AddMonths(1);

				// Last day of current month
				lastOfMonth = lastOfMonth.AddDays(-1);

				// Steps back 0 to 6 days from the last day. A 30-day month ending on Friday with
				// Monday wanted gives 1 - 5 = -4, the 26th. Saturday gives 1, which becomes -6,
				// the 24th.
				int weekDayOffset = (int)scheduleDay.WeekDay - (int)lastOfMonth.DayOfWeek;

				if (weekDayOffset > 0)
					weekDayOffset = weekDayOffset - 7;

				day = lastOfMonth.AddDays(weekDayOffset).Day;
			}

			return day;
		}

		// Is it possible this date occurs in current month.
		public static bool IsCurrentMonth(DateTime date, ArsMonthEnum monthNumbers)
		{
			if ((int)monthNumbers == 0)
				return false;

			int month = 1;
			month <<= (date.Month - 1);

			if (((int)monthNumbers & month) != 0)
				return true;
			else
				return false;
		}

		// Get next month from current month
		public static int GetNextMonth(int currentMonth, ArsMonthEnum monthNumbers, out bool nextYear)
		{
			nextYear = false;

			if ((int)monthNumbers == 0)
				return 0;

			// We should add this for proper calculation.
			int month = 1;
			month <<= (currentMonth - 1);

			// Get next month of current month in database, month always stored in int, e.g. January--1, February--2, ...
			int nextMonth = month;		
			
			for (int i = currentMonth + 1; i <= 12; i++)
			{
				nextMonth <<= 1;

				if ((nextMonth & (int)monthNumbers) != 0)
					return i;
			}

			nextYear = true;
			// After the wrap, the scan restarts at January's bit and stops before currentMonth.
			nextMonth = 1;

			// [int]month is from 1 to 12, e.g. January--1, February--2, ...
			for (int i = 1; i < currentMonth; i++)
			{
				if ((nextMonth & (int)monthNumbers) != 0)
					return i;
				else
					nextMonth <<= 1;
			}

			return 0;
		}

        // Get previous month from current month
        public static int GetPreviousMonth(int currentMonth, ArsMonthEnum monthNumbers, out bool previousYear)
        {
            previousYear = false;

            if ((int)monthNumbers == 0)
                return 0;

            // We should add this for proper calculation.
            int month = 1;
            month <<= (currentMonth - 1);

            // Get previous month of current month in database, month always stored in int, e.g. January--1, February--2, ...
            int previousMonth = month;       

            for (int i = currentMonth - 1; i >= 1; i--)
            {
                previousMonth >>= 1;

                if ((previousMonth & (int)monthNumbers) != 0)
                    return i;
            }

            previousYear = true;
            // December's bit (1 << 11). The wrap scan runs from December down to the month after
            // currentMonth.
            previousMonth = (int)ArsMonthEnum.December;

            // [int]month is from 1 to 12, e.g. January--1, February--2, ...
            for (int i = 12; i > currentMonth; i--)
            {
                if ((previousMonth & (int)monthNumbers) != 0)
                    return i;
                else
                    previousMonth >>= 1;
            }

            return 0;
        }
	}
}
