using System;
using System.Xml;
using System.Xml.Serialization;

namespace SybeTixServer.Workflow.Configuration
{
	// Represents a schedule day.
	public class ScheduleDay
	{
		// Returns or sets the schedule day type.
		[XmlAttribute("type")]
		public ScheduleDayType Type;

		// Returns or sets the time this schedule is executed.
		[XmlIgnore]
		public TimeSpan Time;

		// Returns or sets the day in a month this schedule executed if
		// schedule type is number.
		[XmlAttribute("dayNumber")]
		public int DayNumber;

		// Returns or sets the weekday this schedule executed weekly if
		// schedule type is weekday.
		[XmlAttribute("weekDay")]
		public DayOfWeek WeekDay;

		// Returns or sets the weekday in month this schedule executed monthly if
		// schedule type is weekday.
		[XmlAttribute("weekDayInMonth")]
		public WeekDayInMonthEnum WeekDayInMonth;
		
		/// <summary>
		/// Time is serialized only through this string, as an XML duration, e.g. 9:30 becomes
		/// "PT9H30M". A malformed value throws.
		/// </summary>
		[XmlAttribute("time")]
		public string TimeString
		{
			get { return XmlConvert.ToString(Time); }
			set { Time = XmlConvert.ToTimeSpan(value); }
		}

		// Returns true if schedule are same
		public static bool IsEqual(ScheduleDay obj1, ScheduleDay obj2)
		{
			// Time is not compared. Both arguments must be non-null.
			return	obj1.Type == obj2.Type &&
					obj1.DayNumber == obj2.DayNumber &&
					obj1.WeekDay == obj2.WeekDay &&
					obj1.WeekDayInMonth == obj2.WeekDayInMonth;
		}
	}
}
